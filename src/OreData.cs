/*
 * Pools ore objects and configures them from ore asset data. GetSpriteById takes an object from
 * orePool, or clones OrePrefab if the pool is empty. It binds the asset whose list index is Id
 * minus one and sets the sprite and life. Remove returns an object to the pool and parks it
 * off-map at (99, 99) without deactivating it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OreData : MonoBehaviour
{

    public static OreData Instance;

    public List<Sprite> sprites = new List<Sprite>();
    /// <summary>
    /// Ore assets indexed by id minus one, so id 1 is ores[0].
    /// </summary>
    public List<GoodsItemAssets> ores;

    private Queue<GameObject> orePool = new Queue<GameObject>();

    public OreController OrePrefab;

    private void Awake() {
        Instance = this;
    }


    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public GameObject GetSpriteById(int Id){
        int index = Id - 1;

        // Ids of 0 or below bind no asset. Such an ore gets a hidden sprite and Life 100.
        GoodsItemAssets item = index >= 0 ? ores[index] : null;
        GameObject o;

        if(orePool.Count > 0){
            o = orePool.Dequeue();
        }else{
            o = GameObject.Instantiate(OrePrefab.gameObject);
        }

        OreController t_o = o.GetComponent<OreController>();

        t_o.item = item;

       if(item){
            t_o.SetSprite(item.sprite);
            t_o.spriteRenderer.gameObject.SetActive(true);
            t_o.Life = item.life;
       }else{
            t_o.spriteRenderer.gameObject.SetActive(false);
            t_o.Life = 100;
       }
        

        return o;
    }

    public void Remove(GameObject gameObject){
        // Objects already queued are skipped, so a repeated Remove cannot enqueue the same object
        // twice.
        if(orePool.Contains(gameObject)){
            return;
        }

        lock (orePool)
        {
            orePool.Enqueue(gameObject);
        }

        gameObject.transform.position = new Vector3(99,99);
    }
}
