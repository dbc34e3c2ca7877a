/*
 * Serializable record of an ingredient sprite, its rarity, an experience amount and a stored count
 * that AddAmount changes and clamps at 0.
 */
using UnityEngine;

[System.Serializable]
public class SecretIngredient
{
    public Sprite item;
    [SerializeField]
    public int currAmount;
    public int rarity;
    public int expAmount = 10;

    void Start()
    {

    }

    void Update()
    {

    }

    public void AddAmount(int amt)
    {
        currAmount += amt;

        if(currAmount < 0)
        {
            currAmount = 0;
        }
    }

    public int GetAmount()
    {
        return currAmount;
    }
}
