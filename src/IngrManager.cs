/*
 * Holds the secret ingredients with their saved amounts and draws random ingredients. Amounts load
 * in Awake and save under "secret" plus the item sprite's name, so those names must differ. Normal
 * ingredients are drawn evenly. A secret is drawn by first choosing a rarity from three weights,
 * then a secret of that rarity, falling back to any drawable one. The pack methods add one to each
 * drawn secret's amount and save.
 */
using System;
using System.Collections;
using UnityEngine;

public class IngrManager : MonoBehaviour {

    // Rarity 1 common, 2 rare, 3 special; 10 is never shown or drawn.
    public SecretIngredient[] secrets;
    // The normal ingredients animals want.
    public Sprite[] ingredients;

    private System.Random rand = new System.Random(Guid.NewGuid().GetHashCode());

    void Awake()
    {
        foreach (SecretIngredient secret in secrets)
        {
            string key = "secret" + secret.item.name;
            if (PlayerPrefs.HasKey(key))
            {
                secret.currAmount = PlayerPrefs.GetInt(key);
            }
        }
    }

    public void Save()
    {
        foreach (SecretIngredient secret in secrets)
        {
            PlayerPrefs.SetInt("secret" + secret.item.name, secret.currAmount);
        }
    }

    public SecretIngredient GetSecret(Sprite sp)
    {
        foreach (SecretIngredient secret in secrets)
        {
            // Compared by sprite name, not by reference; the first match wins, and an unknown name
            // gives null.
            if (String.Compare(secret.item.name, sp.name) == 0)
            {
                return secret;
            }
        }
        return null;
    }

    public void IncrIngr(Sprite sp, int n)
    {
        SecretIngredient secret = GetSecret(sp);
        if (secret != null)
        {
            secret.AddAmount(n);
        }
    }

    public Sprite GetNextIngr()
    {
        return ingredients[rand.Next(ingredients.Length)];
    }

    int DrawRarity(int w1, int w2, int w3)
    {
        // With weights 70, 25 and 5, an r of 0-69 gives 1, 70-94 gives 2 and 95-99 gives 3.
        // All-zero weights give 3, since Next(0) returns 0.
        int r = rand.Next(w1 + w2 + w3);
        if (r < w1)
        {
            return 1;
        }
        if (r < w1 + w2)
        {
            return 2;
        }
        return 3;
    }

    // A random secret of that rarity not in taken; any drawable one when that rarity has none left.
    SecretIngredient DrawSecret(int rarity, ArrayList taken)
    {
        ArrayList pool = new ArrayList();
        foreach (SecretIngredient secret in secrets)
        {
            if (secret.rarity == rarity && !taken.Contains(secret))
            {
                pool.Add(secret);
            }
        }
        if (pool.Count == 0)
        {
            foreach (SecretIngredient secret in secrets)
            {
                // Rarity 10 stays out even here.
                if (secret.rarity != 10 && !taken.Contains(secret))
                {
                    pool.Add(secret);
                }
            }
        }
        if (pool.Count == 0)
        {
            return null;
        }
        return (SecretIngredient)pool[rand.Next(pool.Count)];
    }

    public Sprite GetNextRankedIngr(int w1, int w2, int w3)
    {
        // Nothing is taken, so repeats are possible. At least one secret must have a rarity other
        // than 10, or reading item throws.
        return DrawSecret(DrawRarity(w1, w2, w3), new ArrayList()).item;
    }

    ArrayList GenPack(int count, int w1, int w2, int w3, bool unique)
    {
        ArrayList pack = new ArrayList();
        ArrayList taken = new ArrayList();
        for (int i = 0; i < count; i++)
        {
            SecretIngredient secret = DrawSecret(DrawRarity(w1, w2, w3), taken);
            if (secret == null)
            {
                // Ends early when unique draws run out: a count of 5 with three drawable secrets
                // gives a pack of three.
                break;
            }
            if (unique)
            {
                taken.Add(secret);
            }
            secret.AddAmount(1);
            pack.Add(secret.item);
        }
        // Saved once after all draws, even for an empty pack.
        Save();
        return pack;
    }

    public ArrayList GenRankedPack(int count, int w1, int w2, int w3)
    {
        return GenPack(count, w1, w2, w3, false);
    }

    public ArrayList GenFirstRankedPack(int count, int w1, int w2, int w3)
    {
        // No secret twice in the first pack.
        return GenPack(count, w1, w2, w3, true);
    }

    public ArrayList GenSpPack(int count)
    {
        return GenPack(count, 0, 0, 1, false);
    }
}
