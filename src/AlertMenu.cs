/*
 * Shows an alert panel whose title, message and optional icon are filled in by callers, and slides
 * it in and out by playing Animator states on the same object. When a MainScene object exists at
 * Start, the board is raised to match its BgSprite offset, and DoneMoveOut deactivates the whole
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertMenu : MonoBehaviour {

    public Text txtTitle;
    public Text txtMessage;
    public Image img;

    public GameObject board;

    Animator transAnimator;

	// Use this for initialization
    void Awake()
    {
        transAnimator = GetComponent<Animator>();
    }

	void Start () 
    {
        GameObject mainScene = GameObject.Find("MainScene");
        if(mainScene)
        {
            BgSprite bgSprite = mainScene.GetComponent<BgSprite>();
            Vector3 pos = board.transform.localPosition;

            // heightDelta is scaled by 25 into local units, so a delta of 2 lifts the board 50
            // units; z is forced to 1.
            float pixelHeight = bgSprite.heightDelta * 25f;
            board.transform.localPosition = new Vector3(pos.x, pixelHeight + pos.y, 1f);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Setup(string title, string msg)
    {
        txtTitle.text = title;
        txtMessage.text = msg;
    }

    public void PressOK()
    {
        MoveOut();
    }

    public void SetImageIcon(Sprite spr)
    {
        img.sprite = spr;
        img.gameObject.SetActive(true);
        img.SetNativeSize();
    }

    public void MoveIn()
    {
        transAnimator.Play("uislidein");
    }

    public void MoveOut()
    {
        transAnimator.Play("uislideout");
    }

    public void DoneMoveIn()
    {
    }

    public void DoneMoveOut()
    {
        gameObject.SetActive(false);
    }
}
