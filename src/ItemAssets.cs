/*
 * Serializable pairing of an ore id with a life value, defaulting to -1.
 */
using UnityEngine;

[System.Serializable]
public class ItemAssets
{
    public int oreId;
    public double life = -1;
}
