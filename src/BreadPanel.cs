/*
 * Builds a panel of gift cards below a top package image. Setup must run before SetupContent,
 * because SetupContent adds each spawned GiftMenuItem to the list that Setup creates. TurnCards
 * then turns every stored card, and Reset destroys the cards, clears the list and hides the panel.
 * Start lifts the package by 1.5 times the MainScene BgSprite offset, and ReadjustSize scales the
 * package from the canvas height.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BreadPanel : MonoBehaviour
{
    public Image topPackage;
    public GameObject bread;
    public GameObject theButton;

    ArrayList giftItems;

    bool turnCards;

    // Use this for initialization
    void Start()
    {
        GameObject mainScene = GameObject.Find("MainScene");
        if (mainScene)
        {
            BgSprite bgSprite = mainScene.GetComponent<BgSprite>();

            float pixelHeight = bgSprite.heightDelta * 25f;

            Vector3 pos = topPackage.transform.localPosition;
            // The offset is heightDelta times 25, then scaled by 1.5, so a heightDelta of 2 raises
            // the package 75 units.
            pos.y = topPackage.transform.localPosition.y + pixelHeight * 1.5f;

            topPackage.transform.localPosition = pos;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Setup()
    {
        if (giftItems == null)
        {
            giftItems = new ArrayList();
        }
    }

    public void SetPackageIcon(string iconname)
    {
        GameObject originalIcon = Resources.Load(iconname) as GameObject;
        topPackage.sprite = originalIcon.GetComponent<SpriteRenderer>().sprite;
    }

    public void SetupBread(float packY, float breadY, float buttonY)
    {
        Vector3 posb = bread.transform.localPosition;
        posb.y = breadY;
        bread.transform.localPosition = posb;

        Vector3 posn = theButton.transform.localPosition;
        posn.y = buttonY;
        theButton.transform.localPosition = posn;

    }

    public void ReadjustSize(bool adjust)
    {
        if (adjust)
        {
            RectTransform canv = GameObject.Find("Canvas").GetComponent<RectTransform>();
            // Re-adjust size
            float rectarea = canv.rect.height;

            // do calculation here
            float closestHeight = 1136f;
            // The scale is the 1136 reference height over the canvas height, rounded to one
            // decimal. A 960-high canvas gives 1.183, which rounds to 1.2.
            float scaleVal = closestHeight / rectarea;
            // Round to nearest 0.1
            scaleVal = Mathf.Round(scaleVal * 10f) / 10f;

            // Prevent odd values
            float thres = 2f;
            // A canvas within 2 units of 1136 would otherwise get a scale of 1.0. It gets 1.5
            // instead, the same scale used when adjust is false.
            if (rectarea >= closestHeight - thres &&
                rectarea <= closestHeight + thres)
            {
                scaleVal = 1.5f;
            }

            topPackage.transform.localScale = new Vector3(scaleVal, scaleVal, 1f);

        }
        else
        {
            topPackage.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        }
    }

    /// <summary>
    /// Lays the sprites out in rows of four, 120 units apart starting at x -180, with each row 120
    /// units lower. soleItem only moves the first row's start to x 0.
    /// </summary>
    public void SetupContent(ArrayList content, float breadHeight, bool soleItem = false)
    {
        float turnDelay = 0.25f;

        float posX = -180f;
        float posY = 50f;

        if(soleItem)
        {
            posX = 0f;
        }

        // Scale image
        float tw = bread.GetComponent<RectTransform>().rect.width;
        bread.GetComponent<RectTransform>().sizeDelta = new Vector2(tw, breadHeight);

        // The first row sits 250 units below the bread's vertical middle, so a bread height of 600
        // gives y 50.
        posY = breadHeight * 0.5f - 250f;
        // Create gift items
        for (int i = 1; i < content.Count + 1; i++)
        {
            Vector3 pos = new Vector3(posX, posY, 0f);
            Sprite itemSprite = content[i - 1] as Sprite;

            GameObject giftMenuItemObj = Instantiate(Resources.Load("GiftMenuItem"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            GiftMenuItem gmi = giftMenuItemObj.GetComponent<GiftMenuItem>();
            gmi.giftSprite = itemSprite;
            gmi.SetTurnDelay(turnDelay);

            // Cards turn one after another, with delays of 0.25, 0.33, 0.41 and so on.
            turnDelay += 0.08f;

            giftItems.Add(gmi);
            giftMenuItemObj.transform.parent = bread.transform;

            RectTransform rectTrans = giftMenuItemObj.GetComponent<RectTransform>();
            rectTrans.anchoredPosition = pos;
            rectTrans.localScale = new Vector3(1f,1f,1f);

            posX += 120f;
            // After every fourth item, the next one starts a new row at the left.
            if (i % 4 == 0)
            {
                posX = -180f;
                posY -= 120f;
            }
        }
    }



    public void TurnCards()
    {
        foreach (GiftMenuItem sp in giftItems)
        {
            sp.Turn();
        }
    }

    public void Reset()
    {
        if (giftItems != null)
        {
            for (int i = 0; i < giftItems.Count; i++)
            {
                GiftMenuItem gmi = giftItems[i] as GiftMenuItem;
                Destroy(gmi.gameObject);
            }

            giftItems.Clear();
        }

        // Only the spawned items are destroyed. The list object is kept, so Setup does not
        // recreate it.
        gameObject.SetActive(false);
    }
}
