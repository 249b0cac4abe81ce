/*
 * Serializable map group of tile items, saved to JSON storage under a "Maps_" key, either
 * synchronously by name or on a worker by group index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapItemAssets
{

    public int groupIndex;

    public List<ItemAssets> tileItems = new List<ItemAssets>(); 

    public string name;

    public void SaveAsset(string name){

        string t_name = "Maps_" + name;
        this.name = t_name;
        JsonUtil.instance.Save(t_name,this);

    }

    public void SaveAsset(){
        // The key comes from groupIndex, e.g. 3 gives "Maps_mapto3", and name is left unchanged.
        string t_name = "Maps_mapto" + groupIndex;
        Loom.RunAsync(()=>{
            JsonUtil.instance.Save(t_name,this);
        });
        
    }
}
