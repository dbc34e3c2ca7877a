/*
 * Holds the power-up sprites and converts between a sprite and its index in the array.
 */
using System;
using UnityEngine;

public class PowerUpMgr : MonoBehaviour
{
    public Sprite[] powerup;
    System.Random rand = new System.Random();

    // Use this for initialization
    void Start()
    {      
    }

    // Update is called once per frame
    void Update()
    {
    }

    public Sprite GetRandomPowerup()
    {
        // Returns 0 to 5, so the array needs at least six sprites, and only the first six are ever
        // drawn.
        int index = rand.Next(6);
        return powerup[index];
    }

    public Sprite GetPowerUpAt(int index)
    {
        return powerup[index];
    }

    public int GetPowerIndex(Sprite sp)
    {
        for (int i = 0; i < powerup.Length; i++)
        {
            // Matches by sprite name, and the first match wins. It returns -1 when no name
            // matches.
            if (String.Compare(powerup[i].name, sp.name) == 0)
                return i;
        }
        return -1;
    }
}
