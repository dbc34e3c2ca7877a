/*
 * Shows one ingredient's sprite and count, drawing it with grayMat when the count is zero. The
 * held ingredient reference lets Recount reread currAmount later.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngrMenuItem : MonoBehaviour {
    public Image img;
    public Text amount;
    public Material grayMat;

    SecretIngredient secret;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void SetIngredient(SecretIngredient ingr)
    {
        secret = ingr;
        SetAmount(secret.currAmount);
        SetIngrImage(secret.item);

        // Only applies grey here and never clears it. Recount's SetDisplayColor restores the
        // default material when the count is above zero.
        if (secret.currAmount == 0)
            img.material = grayMat;
    }

    void SetDisplayColor()
    {
        if (secret.currAmount == 0)
            img.material = grayMat;
        else
            img.material = null;
    }

    public void SetAmount(int amt)
    {
        amount.text = amt.ToString();
    }

    public void SetIngrImage(Sprite sprite)
    {
        img.sprite = sprite;
        // Resizes the image to the sprite's pixel size, so the entry's size follows each sprite.
        img.SetNativeSize();
    }

    public void Recount()
    {
        amount.text = secret.currAmount.ToString();
        SetDisplayColor();
    }
}
