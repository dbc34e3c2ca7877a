/*
 * Fills one row of the food catalog: the food's sprite, its level text and one ingredient slot per
 * secret it requires, with spare slots hidden. Whether the food is unlocked comes from the
 * AnimalManager found by object name in Awake, and is passed to every slot. Clicking an unlocked
 * row saves its foodid as "firstfoodindex" and tells the parent menu. Upgrade raises the level,
 * saves all foods, plays a sound when a UIAudio object exists and refreshes the rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodDisplay : MonoBehaviour {

    public IngrManager ingrMgr;
    public Sprite sp1;
    public Sprite sp2;
    public FoodCatalogMenu parentMenu;
    public FoodInfo food;

    public Image background;
    public Image foodImage;
    public Text txtLevel;
    // Fixed slots: the first secrets.Length are used, the rest hidden.
    public MenuIngrDisplay[] ingrDisplays;

    AnimalManager animalMgr;

    void Awake()
    {
        animalMgr = GameObject.Find("AnimalManager").GetComponent<AnimalManager>();
    }

    public void SetupInfo(FoodInfo info)
    {
        food = info;
        foodImage.sprite = info.prefab.GetComponent<SpriteRenderer>().sprite;
        UpdateLevel();

        bool unlocked = GetIsUnlocked();
        for (int i = 0; i < ingrDisplays.Length; i++)
        {
            if (i < food.secrets.Length)
            {
                SecretRequire secret = food.secrets[i];
                ingrDisplays[i].gameObject.SetActive(true);
                ingrDisplays[i].parentDisplay = this;
                ingrDisplays[i].SetInfo(secret, ingrMgr.GetSecret(secret.item), unlocked);
            }
            else
            {
                ingrDisplays[i].gameObject.SetActive(false);
            }
        }
    }

    void UpdateLevel()
    {
        txtLevel.text = "Lv " + food.level + "/" + food.maxLevel;
    }

    public void SetSelected(bool b)
    {
        background.sprite = b ? sp2 : sp1;
    }

    public void ClickSelect()
    {
        if (GetIsUnlocked())
        {
            PlayerPrefs.SetInt("firstfoodindex", food.foodid);
            parentMenu.UpdateSelected(food.foodid);
        }
    }

    public void UpdateIngrAmount()
    {
        bool unlocked = GetIsUnlocked();
        for (int i = 0; i < food.secrets.Length && i < ingrDisplays.Length; i++)
        {
            ingrDisplays[i].UpdateAmountDisplay(unlocked);
        }
    }

    public bool GetIsUnlocked()
    {
        // foodid is used as a position in the manager's food list, so the answer belongs to this
        // food only while ids match list order.
        return animalMgr.GetIsUnlocked(food.foodid);
    }

    public bool IsMaxedUp()
    {
        return food.level >= food.maxLevel;
    }

    public void Upgrade()
    {
        food.level++;
        // Saved at once, so the new level survives a restart.
        animalMgr.Save();

        GameObject uiAu = GameObject.Find("UIAudio");
        if (uiAu)
        {
            uiAu.GetComponent<UIAudio>().PlayUpdateAnimal();
        }

        UpdateLevel();
        // The next food may unlock, so every row is refreshed.
        parentMenu.UpdateIngrCount();
    }
}
