/*
 * Displays a combo count as animated text, hidden until ShowCombo and hidden again by HideCombo.
 */
using UnityEngine;

public class ComboControl : MonoBehaviour {

	public TextMesh txtCombo;

	private Animator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		gameObject.SetActive (false);

		MeshRenderer render = txtCombo.GetComponent<MeshRenderer> ();
		render.sortingOrder = 5;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetComboCount(int count)
	{
		txtCombo.text =""+ count;
	}

	public void ShowCombo()
	{
		gameObject.SetActive (true);
		// Normalized time 0 restarts the clip from its beginning on every call.
		animator.Play ("combol1", -1, 0.0f);
	}

	public void HideCombo()
	{
		gameObject.SetActive (false);
	}
}
