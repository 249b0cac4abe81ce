/*
 * Serializable player save state: position as a string, resources, owned ores, items and car
 * components, plus the ids of the five equipped components. Init first calls UpdateData to turn
 * those ids into CarCompAssets through AllCarComp.Instance. It then rebuilds PlayerCarComp in
 * head, fly, tail, body, foot order, and fills carComp from those five only when that list is
 * empty. Each Get* method adds the player's own base value to the sum of one stat over
 * PlayerCarComp, so equipment counts only once Init has built that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
public class PlayerData
{
    //坐标
    public string space = "(20.0, 1.0, 0.0)";
    // 传送
    public List<ChuanSongData> chuanSongData = new List<ChuanSongData>();

    // 生命
    public double life = 240;
    // 生命上限
    public double lifeMax = 100;

    // 油量
    public double oli = 200;
    // 油量上限
    public double oliMax = 100;
    // 物品上限
    public int itemMax = 20;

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

    //金币
    public int coin = 500;

    public int maxDeep;

    public int goldCoin;

    // 矿石
    public List<PlayerOreData> ores = new List<PlayerOreData>();
    // 汽车组建
    public List<PlayerCarCompData> carComp = new List<PlayerCarCompData>();

    // 魔法道具
    public List<PlayerSpData> sps = new List<PlayerSpData>();

    
    //头
    public int headCompId = 13;
    //飞行
    public int flyCompId = 6;
    //尾
    public int tailCompId = 18;
    //身体
    public int bodyCompId = 1;
    //足部
    public int footCompId = 9;

    
    /// <summary>
    /// The resolved assets and the list below are left out of serialization, so only the ids above
    /// are saved; after loading, they must be rebuilt through Init or UpdateData.
    /// </summary>
    [NonSerialized]
    public CarCompAssets headComp;
    [NonSerialized]
    public CarCompAssets flyComp;
    [NonSerialized]
    public CarCompAssets tailComp;
    [NonSerialized]
    public CarCompAssets bodyComp;
    [NonSerialized]
    public CarCompAssets footComp;

    [NonSerialized]
    public List<CarCompAssets> PlayerCarComp = new List<CarCompAssets>();

    public void Init()
    {
        UpdateData();
        
        // Clearing first lets Init run again without duplicate entries, which would otherwise
        // double every Get* sum.
        PlayerCarComp.Clear();
        PlayerCarComp.Add(headComp);
        PlayerCarComp.Add(flyComp);
        PlayerCarComp.Add(tailComp);
        PlayerCarComp.Add(bodyComp);
        PlayerCarComp.Add(footComp);
        // Only an empty owned list is seeded, so a loaded save keeps its own list; each new entry
        // copies id and carName from one equipped asset.
        if (carComp.Count == 0)
        {
            for (int i = 0; i < PlayerCarComp.Count; i++)
            {
                CarCompAssets comp = PlayerCarComp[i];
                PlayerCarCompData data = new PlayerCarCompData();
                data.id = comp.id;
                data.carName = comp.carName;
                carComp.Add(data);
            }
        }
    }

    /// <summary>
    /// Example: components with flyForce 2, 3, 0, 0 and 1 plus a base of 4 return 10; the other
    /// Get* methods follow the same pattern.
    /// </summary>
    public double GetFlyForce()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].flyForce;
        }
        return sum + flyForce;
    }

    public double GetRunSpeed()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].runSpeed;
        }
        return sum + runSpeed;
    }

    public double GetAtk()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].atk;
        }
        return sum + atk;
    }

    public double GetDef()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].def;
        }
        return sum + def;
    }

    public double GetDecOli()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].decOli;
        }
        return sum + decOli;
    }
    /// <summary>
    /// Summed as int; with the default base of 20 and five parts adding 5 each, the result is 45,
    /// which UIManager shows as carrying capacity.
    /// </summary>
    public int GetItemMax()
    {
        int sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].itemMax;
        }
        return sum + itemMax;
    }
    public double GetOliMax()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].oliMax;
        }
        return sum + oliMax;
    }
    public double GetLifeMax()
    {
        double sum = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            sum = sum + PlayerCarComp[i].lifeMax;
        }
        return sum + lifeMax;
    }
    
    /// <summary>
    /// Only the five asset fields change here; PlayerCarComp is rebuilt by Init alone, so the sums
    /// read whatever list Init last built.
    /// </summary>
    public void UpdateData()
    {
        headComp = AllCarComp.Instance.GetCarComp(headCompId);
        flyComp = AllCarComp.Instance.GetCarComp(flyCompId);
        tailComp = AllCarComp.Instance.GetCarComp(tailCompId);
        bodyComp = AllCarComp.Instance.GetCarComp(bodyCompId);
        footComp = AllCarComp.Instance.GetCarComp(footCompId);
    }
}




/// <summary>
/// UIManager sums num over every entry to show how much the player is carrying.
/// </summary>
[Serializable]
public class PlayerOreData
{
    public int id;
    public int num;
}

[Serializable]
public class PlayerSpData
{
    public int id;
    public int num;
}
