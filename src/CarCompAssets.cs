using UnityEngine;

/// <summary>
/// Stats of one vehicle part. PlayerData adds each stat of its five equipped parts to its own base
/// value.
/// </summary>
[CreateAssetMenu(fileName = "New CarComp", menuName = "CarComp/New CarComp")]
public class CarCompAssets : ScriptableObject
{

    /// <summary>
    /// Slot a part fills. AllComp comes after the five slots and is not one of them.
    /// </summary>
    public enum CompType : byte
    {
        Fly,// 飞行组件
        Tail,// 尾部组件
        Body,// 身体组件
        Head,// 头部组件
        Foot,// 足部组件
        AllComp,
    }

    public int id;

    // name
    public string title;

    // 车辆名
    public string carName;


    public GameObject prefab;

    // 动力
    public double flyForce;

    // 移速
    public double runSpeed;

    // 攻击
    public double atk;

    // 防御
    public double def;
    // 消耗
    public double decOli;
    // 油量
    public double oliMax;
    // 物品上限
    public int itemMax;

    // 生命
    public double lifeMax;

    public int level = 1;

    // 类型
    public CompType type;

    //要求钱
    public int coin;

}
