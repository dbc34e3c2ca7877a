/*
 * Button for one required ingredient on a food display. It shows the ingredient's amount, greys
 * out and disables at zero, and spends one unit to upgrade the parent food.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuIngrDisplay : MonoBehaviour {
    public Text txtAmount;
    public Image imgIngr;

    SecretRequire secReq;
    SecretIngredient ingredient;
    Button button;

    public FoodDisplay parentDisplay;
    public Material hsvMat;
    // Use this for initialization
    void Start () {
	    
	}

    public void SetInfo(SecretRequire secret, SecretIngredient ingr, bool active)
    {
        // SetInfo caches the button and ingredient, so it must run before UpdateAmountDisplay or
        // Upgrade.
        button = gameObject.GetComponent<Button>();

        ingredient = ingr;
        secReq = secret;

        // The icon comes from the requirement, while the amount comes from the ingredient.
        imgIngr.sprite = secReq.item;

        UpdateAmountDisplay(active);
    }

    public void UpdateAmountDisplay(bool isActiveFood)
    {
        int amt = ingredient.GetAmount();

        txtAmount.text = amt.ToString();

        bool isEnabled = false;

        if (amt > 0)
        {
            txtAmount.gameObject.SetActive(true);
            imgIngr.material = null;

            // Interactable only when some of the ingredient is held and this food is the active
            // one.
            if (isActiveFood)
                isEnabled = true;
        }
        else
        {
            txtAmount.gameObject.SetActive(false);
            imgIngr.material = hsvMat;
        }

        button.interactable = isEnabled;
    }

    public void Upgrade()
    {
        // All three checks must pass, or nothing is spent.
        if (parentDisplay.GetIsUnlocked() == true && parentDisplay.IsMaxedUp() == false && ingredient != null)
        {
            IngrManager ingrmgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
         
            // decrease the amount of this ingredient
            ingredient.AddAmount(-1);

            // The reduced amount is saved before the parent display applies the upgrade.
            ingrmgr.Save();
            parentDisplay.Upgrade();
        }
    }
	// Update is called once per frame
	void Update () {
	    
	}
}
