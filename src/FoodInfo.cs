/*
 * Per-food settings and progress; AnimalManager saves level and completeCnt.
 */
using UnityEngine;

[System.Serializable]
public class FoodInfo
{
    public int foodid;
    public GameObject prefab;
    public int level = 1;
    public int maxLevel;
    public SecretRequire[] secrets;
    public int completeCnt;
}
