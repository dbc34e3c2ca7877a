/*
 * Serializable pairing of an item sprite with a required amount.
 */
using UnityEngine;

[System.Serializable]
public class SecretRequire {

    public Sprite item;
    public int requirement;
}
