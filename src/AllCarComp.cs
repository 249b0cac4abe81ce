/*
 * Keeps a scene-wide list of car component assets and returns the first entry whose id matches the
 * requested id, or null when no entry matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllCarComp : MonoBehaviour
{
    public List<CarCompAssets> carCompAssets = new List<CarCompAssets>();
    /// <summary>
    /// Assigned in Awake, so any caller must run after this object has woken; if a second copy
    /// wakes later, it replaces this one.
    /// </summary>
    public static AllCarComp Instance;
    private void Awake()
    {
        Instance = this;
    }
    public CarCompAssets GetCarComp(int id)
    {
        for(int i = 0; i < carCompAssets.Count; i++)
        {
            if (carCompAssets[i].id == id)
            {
                return carCompAssets[i];
            }
        }
        return null;
    }
}
