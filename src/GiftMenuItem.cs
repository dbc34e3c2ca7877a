/*
 * Reveals giftSprite on this Image: Turn starts a countdown of the delay given to SetTurnDelay,
 * and when it ends Update swaps the sprite at native size and plays the open sound if UIAudio
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftMenuItem : MonoBehaviour {
    public Sprite giftSprite;
    private bool hasTurned;
    private float turnDelay;
    private UIAudio audio;

	// Use this for initialization
	void Start () {
		GameObject man = GameObject.Find("UIAudio");
		if(man) {
			audio = man.GetComponent<UIAudio>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(hasTurned) {
			turnDelay -= Time.deltaTime;
			if(turnDelay <= 0) {
				Image img = gameObject.GetComponent<Image>();
				img.sprite = giftSprite;
				img.SetNativeSize();
				
				hasTurned = false;
				
				if(audio) {
					audio.PlayOpenIngr();
				}
			}
		}
	}
	
	public void Turn() {
		hasTurned = true;
	}
	
	public void SetTurnDelay(float t) {
		turnDelay = t;
	}
}
