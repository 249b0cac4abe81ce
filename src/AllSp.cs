/*
 * Keeps a scene-wide list of center shop item assets and returns the first entry whose id matches,
 * or null when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllSp : MonoBehaviour
{
    public List<CenterShopItemAssets> carCompAssets = new List<CenterShopItemAssets>();
    /// <summary>
    /// Assigned in Awake, so lookups need this object to have woken first; if a later instance
    /// wakes, it overwrites the reference.
    /// </summary>
    public static AllSp Instance;
    private void Awake()
    {
        Instance = this;
    }
    public CenterShopItemAssets GetById(int id)
    {
        for(int i = 0; i<carCompAssets.Count; i++)
        {
            if (carCompAssets[i].id == id)
            {
                return carCompAssets[i];
            }
        }
        return null;
    }
}
