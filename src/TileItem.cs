/*
 * A Tile that shows an ore. CreateOre fetches the ore object from OreData by oreId and, while
 * itemAssets.life is still -1, copies its OreController life. It removes the ore when that life is
 * 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;


[System.Serializable]
public class TileItem : Tile
{
    // 显示的物品
    public GameObject ore;

    public int oreId;

    public ItemAssets itemAssets;

    public double life = -1;

    public void CreateOre()
    {
        ore = OreData.Instance.GetSpriteById(oreId);
        if (itemAssets.life == -1)
        {
            OreController ct = ore.GetComponent<OreController>();

            itemAssets.life = ct.Life;
        }
        if (itemAssets.life == 0)
        {
            //摧毁
            OreData.Instance.Remove(ore);
        }
    }


}
