using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Builds the ground below y = 0 in groups of rows; each group is saved as "Maps_mapto" + index.
/// </summary>
public class MapManger : MonoBehaviour
{
    public static MapManger Instance;
    public Tilemap tilemap;
    // 宽度
    public int width = 40;
    // 每组行数
    public int groupRows = 10;
    public int groupCount = 5;
    // 每多少格一个矿石
    public int oreOneIn = 10;

    public List<MapItemAssets> maps = new List<MapItemAssets>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int g = 0; g < groupCount; g++)
        {
            MapItemAssets map = JsonUtil.instance.Load<MapItemAssets>("Maps_mapto" + g) ?? CreateMap(g);
            maps.Add(map);
            for (int i = 0; i < map.tileItems.Count; i++)
            {
                Vector3Int cell = new Vector3Int(i % width, -1 - g * groupRows - i / width, 0);
                // Each cell has its own tile, since the tile holds the cell's life.
                TileItem tile = ScriptableObject.CreateInstance<TileItem>();
                tile.itemAssets = map.tileItems[i];
                tile.oreId = tile.itemAssets.oreId;
                tile.CreateOre();
                // Cells dug out (life 0) stay empty.
                if (tile.itemAssets.life != 0)
                {
                    tile.ore.transform.position = cell;
                    tilemap.SetTile(cell, tile);
                }
            }
        }
    }

    MapItemAssets CreateMap(int groupIndex)
    {
        MapItemAssets map = new MapItemAssets();
        map.groupIndex = groupIndex;
        for (int i = 0; i < width * groupRows; i++)
        {
            ItemAssets item = new ItemAssets();
            if (Random.Range(0, oreOneIn) == 0)
            {
                item.oreId = Random.Range(1, OreData.Instance.ores.Count + 1);
            }
            map.tileItems.Add(item);
        }
        map.SaveAsset();
        return map;
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            maps.ForEach(map => map.SaveAsset());
        }
    }
}
