/*
 * Runs a monster that fires at the player and drops ores when killed. Each frame OnAtk compares
 * the distance to the player with atkRadius, and Fire then spawns a bullet every fireSpeed seconds
 * while the player is in range. BeAtk subtracts the player's attack from life and flashes the
 * sprite red for 0.2 seconds. At zero life it places the awardOre ids from the OreData pool onto
 * the tile grid and destroys the monster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterItem : MonoBehaviour
{
    public float atk;
    public SpriteRenderer spriteRenderer;
    public double life = 500;

    public List<int> awardOre = new List<int>();
    public float atkRadius = 0.5f;
    public float fireSpeed = 0.2f;

    /// <summary>
    /// Prefab cloned per shot and given this monster's atk.
    /// </summary>
    public BulletItem bullet;

    private bool isFire = false;
    /// <summary>
    /// Time gathered toward the next shot. It is reset only after firing and keeps its value while
    /// the player is out of range.
    /// </summary>
    private float fireTime = 0f;

    private Coroutine rColor;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        OnAtk();
        Fire();
    }

    void OnAtk(){

        if(Vector2.Distance(transform.position,PlayerController.Instance.transform.position) < atkRadius){
            isFire = true;
        }else{
            isFire = false;
        }
    }

    //开火
    void Fire(){
        if(!isFire){
            return;
        }

        fireTime += Time.deltaTime;

        if(fireTime < fireSpeed){
            return;
        }
        BulletItem t_bullet = GameObject.Instantiate(bullet);
        t_bullet.atk = atk;
        // With worldPositionStays false, the bullet keeps the prefab's position as a local offset
        // and moves with the monster.
        t_bullet.transform.SetParent(transform,false);
        fireTime = 0f;
    }

    //被攻击
    public void BeAtk(){
        life -= PlayerController.Instance.data.GetAtk();
        spriteRenderer.color = Color.red;
        if(life <= 0){
            GetAward();
            Destroy(gameObject);
        }

        // A hit during a flash cancels the pending reset, so the red lasts 0.2 seconds from the
        // latest hit.
        if(rColor != null){
            StopCoroutine(rColor);
        }

        rColor = StartCoroutine(ResetColor());

    }

    //恢复颜色
    IEnumerator ResetColor(){
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.color = Color.white;
    }

    void GetAward(){

        Vector3Int center = MapManger.Instance.tilemap.WorldToCell(transform.position);

        for(int i = 0;i < awardOre.Count;i++){
            GameObject ore = OreData.Instance.GetSpriteById(awardOre[i]);

            // Ore i lands i cells to the right of the monster's cell (0, 1, 2, ...).
            ore.transform.position = center + new Vector3Int(i,0,0);
        }

    }
}
