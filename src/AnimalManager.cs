/*
 * Keeps each food's level and completion count in PlayerPrefs and makes food and monster objects
 * from prefabs. Awake replaces the serialized values with saved ones where keys exist, and Save
 * writes both back under keys built from foodid. Foods unlock as a chain: each opens once the one
 * before it in the list reaches its max level, and GetRandNextAnimal picks evenly among the open
 * ones.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimalManager : MonoBehaviour {

    public FoodInfo[] foodList;
    // Monster prefabs by level: [0] is level 1.
    public GameObject[] monsters;

    private System.Random rand = new System.Random(Guid.NewGuid().GetHashCode());

    void Awake()
    {
        foreach (FoodInfo food in foodList)
        {
            if (PlayerPrefs.HasKey("foodlevel" + food.foodid))
            {
                food.level = PlayerPrefs.GetInt("foodlevel" + food.foodid);
            }
            if (PlayerPrefs.HasKey("foodcomplete" + food.foodid))
            {
                food.completeCnt = PlayerPrefs.GetInt("foodcomplete" + food.foodid);
            }
        }
    }

    public void Save()
    {
        foreach (FoodInfo food in foodList)
        {
            PlayerPrefs.SetInt("foodlevel" + food.foodid, food.level);
            PlayerPrefs.SetInt("foodcomplete" + food.foodid, food.completeCnt);
        }
    }

    // A food is unlocked when it is the first, or the one before it is maxed up.
    public bool GetIsUnlocked(int index)
    {
        if (index <= 0)
        {
            return true;
        }
        FoodInfo prev = foodList[index - 1];
        return prev.level >= prev.maxLevel;
    }

    public FoodProxy GetAnimalAt(int index)
    {
        FoodInfo food = foodList[index];
        // The FoodInfo is passed by reference, so progress the proxy records lands in foodList and
        // is written by the next Save.
        GameObject obj = (GameObject)Instantiate(food.prefab, new Vector3(0, 0, 0), Quaternion.identity);
        FoodProxy proxy = obj.GetComponent<FoodProxy>();
        proxy.SetFoodInfo(food);
        return proxy;
    }

    public FoodProxy GetRandNextAnimal()
    {
        ArrayList unlocked = new ArrayList();
        for (int i = 0; i < foodList.Length; i++)
        {
            if (GetIsUnlocked(i))
            {
                unlocked.Add(i);
            }
        }
        return GetAnimalAt((int)unlocked[rand.Next(unlocked.Count)]);
    }

    public FoodMonster GetMonster(int level)
    {
        // Levels count from 1 and are clamped: with four prefabs, level 0 uses [0] and level 9
        // uses [3].
        int index = level - 1;
        if (index >= monsters.Length)
        {
            index = monsters.Length - 1;
        }
        if (index < 0)
        {
            index = 0;
        }

        GameObject obj = (GameObject)Instantiate(monsters[index], new Vector3(0, 0, 0), Quaternion.identity);
        return obj.GetComponent<FoodMonster>();
    }
}
