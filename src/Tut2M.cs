/*
 * Scales a tutorial display for the camera's visible width against a reference of 640 and shifts
 * it up by the background delta. It fills the messages for tutorial 1 or 2 when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tut2M : MonoBehaviour
{
	public GameObject display;
	public Text msg1;
	public Text msg2;
	public Text msg3;
	
	// Use this for initialization
	void Start()
	{
		// Visible world width of the orthographic camera. For example, size 5 on a 640x1136 screen
		// gives height 10, width about 5.63, deltaX about 0.0088 and scale about 1.136.
		float height = Camera.main.orthographicSize * 2;
		float width = height / Screen.height * Screen.width;
		
		float origWidth = 640;
		
		float deltaX = width/origWidth;
		
		float scale = 0.01f/deltaX;
		
		BgSprite bgSprite = GameObject.Find("MainScene").GetComponent<BgSprite>();
		
		Vector3 pos = display.transform.localPosition;
		
		display.transform.localScale = new Vector3(scale, scale, 1);
		// Same vertical shift as the spin wheel: 25 units per unit of heightDelta, with z set to
		// 1.
		float delta = bgSprite.heightDelta * 25;
		display.transform.localPosition = new Vector3(pos.x, delta + pos.y, 1);
	}
	
	public void LocalizeTut1()
	{
		msg1.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut1.Msg1");
		msg2.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut1.Msg2");
		msg3.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut1.Msg3");
	}
	
	/// <summary>
	/// Leaves msg3 unchanged.
	/// </summary>
	public void LocalizeTut2()
	{
		msg1.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut2.Msg1");
		msg2.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut2.Msg2");
	}
}
