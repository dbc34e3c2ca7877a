/*
 * Fits a tutorial display made for a canvas 1136 high to the real canvas height, then fills its
 * two localized messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tut2 : MonoBehaviour
{
	public GameObject display;
	public Text msg1;
	public Text msg2;
	
	// Use this for initialization
	void Start()
	{
		RectTransform canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
		
		float resHeight = 1136;
		
		float currentHeight = canvas.rect.height;
		// For example, a canvas height of 960 gives diff 176, so the display sits at y 88 and is
		// scaled by 960/1136, about 0.845.
		float diff = resHeight - currentHeight;
		
		Vector3 pos = display.transform.localPosition;
		display.transform.localPosition = new Vector3(pos.x, diff*0.5f, 1);
		
		float scale = currentHeight/resHeight;
		display.transform.localScale = new Vector3(scale, scale, 1);
		
		Localize();
	}
	
	void Localize()
	{
		msg1.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut2.Msg1");
		msg2.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tut2.Msg2");
	}
}
