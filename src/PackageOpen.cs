using UnityEngine;

public class PackageOpen : MonoBehaviour {
	public GameObject contentPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Called at the end of the open animation: it hides the parent and reveals the content panel.
	/// </summary>
	public void DoneOpenPackage() {
		gameObject.transform.parent.gameObject.SetActive(false);
		
		contentPanel.SetActive(true);
	}
}
