/*
 * Counts a Text upward toward a target amount and can pulse it with the "txtgold" animation; Start
 * and Stop disable the Animator and restore unit scale so the pulse leaves no changed size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldAmountUI : MonoBehaviour {
	private Animator animator;
	
	public float incrPeriod = 1f;
	private int targetAmount;
	private float currAmount;

	// Use this for initialization
	void Awake () {
		animator = GetComponent<Animator>();
	}
	
	void Start () {
		animator.enabled = false;
		transform.localScale = new Vector3(1, 1, 1);
	}
	
	// Update is called once per frame
	void Update () {
		if((int)currAmount < targetAmount) {
			// incrPeriod is added per second, so with 1 the shown value rises by one each second.
			currAmount += incrPeriod * Time.deltaTime;
			if(currAmount >= targetAmount) {
				currAmount = targetAmount;
			}
			
			Text txt = GetComponent<Text>();
			txt.text = ((int)currAmount).ToString();
		}
	}
	
	public void Play() {
		animator.enabled = true;
		animator.Play("txtgold");
	}
	
	public void Stop() {
		animator.enabled = false;
		transform.localScale = new Vector3(1, 1, 1);
	}

	public void SetTargetAmount(int amt) {
		this.targetAmount = amt;
	}
	
	public void Reset() {
		this.currAmount = 0;
		this.targetAmount = 0;
	}
}
