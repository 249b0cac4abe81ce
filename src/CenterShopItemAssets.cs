/*
 * Asset-menu data for a shop entry: id, title, info text, sprite and gold-coin amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New CenterItem",menuName = "CenterItem/New CenterItem")]
public class CenterShopItemAssets : ScriptableObject
{
    public int id;
    public string title;

    public string info;
    public Sprite sprite;
    public int goldCoin;
}
