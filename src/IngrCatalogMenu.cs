/*
 * Builds a scrolling grid of ingredient entries from the ingredient manager's list, adding one
 * entry per frame while a loading object is shown. Load starts the build on its first call; later
 * calls only refresh the counts on entries already built. LoadCatalog sizes the panel, places
 * entries four to a row, and sets loadingComplete when it ends; Update then hides the loading
 * object. itemList holds every spawned entry so that Reset can destroy them and RecountAmount can
 * refresh them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngrCatalogMenu : MonoBehaviour {
    public RectTransform scrollPanel;

    /// <summary>
    /// Found by object name in Awake, so the scene needs an object called IngredientManager that
    /// carries an IngrManager.
    /// </summary>
    IngrManager ingrMgr;
    ArrayList itemList;

    public GameObject loading;
    /// <summary>
    /// Set by LoadCatalog and cleared by Update, so the loading object is hidden one frame after
    /// the build ends.
    /// </summary>
    private bool loadingComplete = false;
    /// <summary>
    /// Set as soon as the build starts, not when it ends.
    /// </summary>
    private bool loaded = false;
     
	// Use this for initialization
	void Awake () {
        if (itemList == null)
        {
            ingrMgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
            itemList = new ArrayList();
        }
	}

    void OnEnable()
    {
        // Leaving the view stops LoadCatalog; coming back builds the grid again from the start.
        if (loading.activeSelf && !loadingComplete)
        {
            // Destroys any entries left by the stopped run before building again, so entries are
            // not duplicated.
            Reset();
            StartCoroutine(LoadCatalog());
        }
    }

    private void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
	    if (loadingComplete)
        {
            loading.SetActive(false);
            loadingComplete = false;
        }
	}

    private IEnumerator LoadCatalog()
    {
        RectTransform cavtrans = GameObject.Find("Canvas").GetComponent<RectTransform>();
        float height = cavtrans.rect.height;

        // Layout is worked out against a 1136-unit-tall canvas. At height 1136 the trail is 60,
        // the length is 1260, and the first row sits at y 540. At height 1000 the trail is 196 and
        // the length is 1396.
        float refheight = 1136;
        float hdelta = refheight - height;

        float trail = 60 + hdelta;

        float totalLength = 300 + 300 + 600;
        totalLength += trail;

        float posx = -180;
        float posy = totalLength * 0.5f - 90;

        scrollPanel.sizeDelta = new Vector2(500, totalLength);

        yield return new WaitForSeconds(0.3f);

        // Counts only the entries actually placed, so a skipped ingredient leaves no gap in the
        // grid.
        int count = 0;
 
        for (int i = 0; i < ingrMgr.secrets.Length; i++)
        {
            SecretIngredient singredient = ingrMgr.secrets[i];

            // Ingredients with rarity 10 are left out of the catalog.
            if (singredient.rarity != 10)
            {
                GameObject ingredientItem = GameObject.Instantiate(Resources.Load("IngrMenuItem"), new Vector3(0f, 420f, 0f), Quaternion.identity) as GameObject;

                ingredientItem.transform.SetParent(scrollPanel.transform);
                ingredientItem.transform.localPosition = new Vector3(posx, posy, 0f);
                ingredientItem.transform.localScale = new Vector3(1, 1, 1);

                ingredientItem.GetComponent<IngrMenuItem>().SetIngredient(singredient);

                itemList.Add(ingredientItem);

                // Columns fall at x -180, -60, 60 and 180. After the fourth entry (count 3), x
                // goes back to -180 and y drops 120.
                if ((count + 1) % 4 == 0)
                {
                    posx = -180;
                    posy -= 120;
                }
                else
                {
                    posx += 120;
                }

                count += 1;
                // Yields once per placed entry, spreading the instantiation over frames.
                yield return null;
            }
        }

        loadingComplete = true;
    }

    public void Load()
    {
        // A call made while the build is still running recounts only the entries placed so far.
        if (loaded)
            RecountAmount();
        else
        {
            loading.SetActive(true);
            StartCoroutine(LoadCatalog());
            loaded = true;
        }
    }

    /// <summary>
    /// Synchronous layout that places every ingredient, with no rarity filter, starting at y 820.
    /// Rows are stepped by the array index i.
    /// </summary>
    private void SetupIngrCatalog()
    {
        float posx = -180;
        float posy = 820;
 
        for (int i = 0; i < ingrMgr.secrets.Length; i++)
        {
            SecretIngredient singredient = ingrMgr.secrets[i];
            GameObject ingredientItem = GameObject.Instantiate(Resources.Load("IngrMenuItem"), new Vector3(0f, 420f, 0f), Quaternion.identity) as GameObject;

            ingredientItem.transform.SetParent(scrollPanel.transform);
            
            ingredientItem.transform.localPosition = new Vector3(posx, posy, 0f);
            ingredientItem.transform.localScale = new Vector3(1, 1, 1);

            ingredientItem.GetComponent<IngrMenuItem>().SetIngredient(singredient);

            itemList.Add(ingredientItem);
 
            if ((i + 1) % 4 == 0)
            {
                posx = -180;
                posy -= 120;
            }
            else
            {
                posx += 120;
            }
        }
    }
 
    public void Reset()
    {
        if (itemList != null)
        {
            // Does not touch loaded or loadingComplete.
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject menuItem = itemList[i] as GameObject;
                Destroy(menuItem);
            }
            itemList.Clear();
        }
    }

    public void RecountAmount()
    {
        if (itemList != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject menuItem = itemList[i] as GameObject;
                // recount the amount.

                menuItem.GetComponent<IngrMenuItem>().Recount();
            }
        }
    }
 }
