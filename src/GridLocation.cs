/*
 * A grid position and whether something occupies it.
 */
using UnityEngine;

[System.Serializable]
public class GridLocation
{
    public Vector2 pos;
    public bool occupied;
}
