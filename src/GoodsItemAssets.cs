using UnityEngine;

/// <summary>
/// One kind of ore; ids start at 1 (OreData reads ores[id - 1]).
/// </summary>
[CreateAssetMenu(fileName = "New Goods", menuName = "Goods/New Goods")]
public class GoodsItemAssets : ScriptableObject
{
    public int id;
    public Sprite sprite;
    // 挖掘所需
    public int life;
}
