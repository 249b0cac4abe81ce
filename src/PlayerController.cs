/*
 * Drives the player vehicle. FixedUpdate turns joystick input into velocity and thrust, mines the
 * tile or hits the monster in front through a raycast, and burns fuel. LateUpdate tracks ground
 * contact for fall damage. Ores collided with are counted into data, the PlayerData that Awake
 * loads asynchronously and SaveData writes back when focus is lost. Init must run once data is
 * set, because it rebuilds the five part slots from data's components. SetLife calls GameOver at
 * zero, and GameReset restores the vehicle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class PlayerController : MonoBehaviour
{   
    public static PlayerController Instance;

    /// <summary>
    /// Live save state. LoadData replaces the whole object, so references taken before loading go
    /// stale.
    /// </summary>
    public PlayerData data;

    public static PlayerController GetInstance(){
        if(Instance == null){
            Instance = new PlayerController();
        }
        return Instance;
    }

    public float speed = 5f;

    public float jumpForce;

    private bool isJump = true;

    public Rigidbody2D rBody;

    public Tilemap tilemap;

    /// <summary>
    /// Direction of the mining ray. It starts facing right and keeps its last value while the stick
    /// is idle.
    /// </summary>
    private Vector2 workDir = new Vector2(1,0);

    /// <summary>
    /// Base fuel use per second, added to data.GetDecOli in UpdateOli.
    /// </summary>
    public double decOli = 0.5;

    /// <summary>
    /// 组件
    /// </summary>

    [Header("组件")]

    public GameObject Fly;

    public GameObject Tail;

    public GameObject Body;

    public GameObject Head;

    public GameObject Foot;

    public Animator gameOverAnimator;
    public SpriteRenderer gameOverSpriteRenderer;

    public GameObject gameOverPlane;

    public string dataPath = "Player_data";

    Animator headAnimator;
    public bool IsFly = false;


    public bool IsWork = false;
    public Joystick joystick;

    /// <summary>
    /// Last nonzero velocity, which Diaoluo reads on landing to size fall damage.
    /// </summary>
    private Vector2 lastVelocity;
    void Awake(){
        Instance = this;
        // JsonUtil is initialised before LoadData queues its read.
        JsonUtil.instance.Init();

        // A default PlayerData keeps data non-null until the asynchronous load replaces it.
        data = new PlayerData();

        LoadData();
        
        rBody = this.gameObject.GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        UIManager.Instance.WaitTo(null,null);
    }

    void OnCollisionEnter2D(Collision2D col){
        if(col.gameObject.tag == "Ore"){

            // Capacity counts the sum of num over all stacks, not the number of stacks. For
            // example, stacks of 4 and 6 against a max of 10 count as full.
            int count = 0;
            data.ores.ForEach((_ore)=>{
                count += _ore.num;
            });

            if(count >= data.GetItemMax()){
                UIManager.Instance.Tips(new TipsInfo(){text = "背包已满！"});
                // When the bag is full the ore still goes back to the pool, so it is lost rather
                // than left in the world.
                OreData.Instance.Remove(col.gameObject);
                return;
            }

            OreController ore = col.gameObject.GetComponent<OreController>();
            // Ores stack by asset id: an existing stack gains one, and otherwise a new stack
            // starts at 1.
            PlayerOreData playerOre = data.ores.Find((PlayerOreData item)=>{
                return item.id == ore.item.id;
            });

            if(playerOre != null){
                playerOre.num ++;
            }else{
                PlayerOreData newOre = new PlayerOreData();
                newOre.id = ore.item.id;
                newOre.num = 1;
                data.ores.Add(newOre);
            }
            OreData.Instance.Remove(col.gameObject);
        }
    }

    void FixedUpdate() {
        Movement();
        CreateRay();
        UpdateOli();
    }

    void LateUpdate() {
        // Runs before the velocity capture, so the landing check sees the speed from before impact.
        IsGroud();
        // Zero-velocity frames are skipped, so a body stopped dead by impact keeps its pre-impact
        // value.
        if(rBody.velocity.magnitude != 0){
            lastVelocity = rBody.velocity;
        }
    }

    //移动
    public void Movement(){

        // A dead player gets no input, so velocity is left to physics.
        if(data.life <= 0){
            return;
        }

        float h = 0;
        float v = 0;

        // Stick axes are quantised to -1, 0 or 1 with a 0.5 dead zone. For example, Horizontal 0.7
        // gives h = 1.
        if(joystick.Horizontal > 0.5f){
            h = 1;
        }
        if(joystick.Horizontal < -0.5f){
            h = -1;
        }

        if(joystick.Vertical > 0.5f){
            v = 1;
        }
        if(joystick.Vertical < -0.5f){
            v = -1;
        }
        if(h != 0){
            // Flipping the x scale mirrors the whole vehicle, children included, toward the travel
            // direction.
            transform.localScale = new Vector3(h,1,1);
        }

        // Horizontal speed is base speed plus the run-speed upgrade. Vertical speed is kept so
        // that gravity and thrust carry over.
        Vector2 velocity = new Vector2(h * (speed + (float)data.GetRunSpeed()),rBody.velocity.y);
        // Play space is x in 0.5..39.5 and y up to 19.5. Crossing a bound puts the body just
        // inside it and zeroes velocity on that axis.
        if(transform.position.x < 0.5f){
            Vector2 t_pos = rBody.position;
            t_pos.x = 0.51f;
            rBody.position = t_pos;
            velocity.x = 0;

        }else if(transform.position.x > 39.5f){
            Vector2 t_pos = rBody.position;
            t_pos.x = 39.49f;
            rBody.position = t_pos;
            velocity.x = 0;
        }

        if(transform.position.y > 19.5f){
            Vector2 t_pos = rBody.position;
            t_pos.y = 19.49f;
            rBody.position = t_pos;
            velocity.y = 0;
        }
        rBody.velocity = velocity;

        if(v > 0){

            IsFly = true;
            // Thrust is 50 plus at least 1. For example, jumpForce 100 with a fly force of 0.2
            // gives 50 + 120 = 170.
            float t_jump = 50 + Mathf.Max(jumpForce * (1 + (float)data.GetFlyForce()),1);
            // The force scales with the raw Vertical value, not the quantised v, so 170 at
            // Vertical 0.8 pushes 136.
            rBody.AddForce(new Vector2(0,joystick.Vertical * t_jump));
            Fly.SetActive(true);
            // Flying stops any mining in progress.
            IsWork = false;
            AudioManager.Instance.PlayFlyAudio();

        }else{
            IsFly = false;
            Fly.SetActive(false);

            AudioManager.Instance.StopFlyAudio();

        }

        // Only a full downward push aims the drill down. Otherwise the last horizontal input sets
        // it, and with no input workDir is unchanged.
        if(v == -1){
            workDir = new Vector2(0,-1);
            Head.transform.localRotation = Quaternion.Euler(0,0,-90);
            
        }else if(h != 0){
            workDir = new Vector2(h,0);
            Head.transform.localRotation = Quaternion.Euler(0,0,0);
        }

    }

    //扣油
    void UpdateOli(){
        // Fuel burns while moving sideways, mining or flying.
        if(rBody.velocity.x != 0 || IsWork || IsFly){
            // The per-second rate has a floor of 0.1, however low the upgrades push it.
            double t_num = Mathf.Max((float)(decOli + data.GetDecOli()),0.1f);

            data.oli -= t_num * Time.deltaTime;
            if(data.oli < 0){
                // A fuel deficit turns into life loss at ten times its size. For example, oli of
                // -0.02 takes 0.2 life before oli is reset to 0.
                SetLife((float)data.oli * 10);
                data.oli = 0;
            }
        }
    }

    //设置生命
    public void SetLife(float num){
        // Changes that would leave an already dead player at or below zero are ignored, so
        // GameOver is not repeated. A large enough positive num still revives.
        if(data.life <= 0 && (data.life + num) <= 0){
            return;
        }
        data.life += num;
        if(data.life <= 0){
            data.life = 0;
            GameOver();
        }
    }

    /// <summary>
    /// 挖矿
    /// 先按按钮设置状态
    /// </summary>
    public void WorkOre(){

        if(data.life <= 0){
            return;
        }

        // Mining can start only on the ground. After that, IsWork stays true until StopWorkOre or
        // flight clears it.
        if(!IsGroud()){
            return;
        }
        IsWork = true;
    }

    public void StopWorkOre(){
        IsWork = false;
    }

    //发射射线
    void CreateRay(){
        if(!IsWork){
            AudioManager.Instance.StopAtkOreAudio();
            return;
        }
        Vector2 dir = workDir.normalized;

        // The ray is 1 unit long from the body centre and hits the Ground layer only, so the
        // Master branch below sees only monsters on that layer.
        RaycastHit2D hit = Raycast(new Vector2(0,0),dir, 1f, LayerMask.GetMask("Ground"));
        if(!hit){
            return;
        }

        if(hit.collider.tag == "Ground"){

            Vector3 pos = Vector3.zero;
            // The hit point is pushed 0.01 back along the normal into the struck tile, because the
            // exact boundary point can resolve to the empty neighbouring cell.
            pos.x = hit.point.x - 0.01f * hit.normal.x;
            pos.y = hit.point.y - 0.01f * hit.normal.y;
            Vector3Int hitPos = tilemap.WorldToCell(pos);
            
            TileItem tile = (TileItem)tilemap.GetTile(hitPos);
            if(tile){
                // Damage lands on every physics step the ray stays on the tile, at data.GetAtk per
                // step.
                tile.itemAssets.life -= data.GetAtk();
                AudioManager.Instance.PlayAtkOreAudio(0);
                if(tile.itemAssets.life <= 0){
                    // 更新深度
                    tile.itemAssets.life = 0;
                    // Lower y means deeper, so maxDeep keeps the smallest GetIntY reached.
                    if(GetIntY() < data.maxDeep){
                        data.maxDeep = GetIntY();
                    }

                    tilemap.SetTile(hitPos,null);
                }
            }
        }

        if(hit.collider.tag == "Master"){
            hit.transform.GetComponent<MasterItem>().BeAtk();
        }
    }

    bool isGroud;
    bool IsGroud(){
        // Two short rays sit under the left and right edges. Either one touching Ground counts as
        // grounded.
        RaycastHit2D left = Raycast(new Vector2(-0.2f,-0.38f),new Vector2(0,-1).normalized,0.2f,LayerMask.GetMask("Ground"));

        RaycastHit2D right = Raycast(new Vector2(0.2f,-0.38f),new Vector2(0,-1).normalized,0.2f,LayerMask.GetMask("Ground"));
        
        // Only the change from airborne to grounded calls Diaoluo, so fall damage applies once per
        // landing.
        if(!isGroud){
            if(left || right){
                isGroud = true;
                Diaoluo();
                return isGroud;
            }
        }
        // Grounded stays true until both rays miss.
        if(!left && !right){
            isGroud = false;
        }
        
        return isGroud;
    }

    void Diaoluo(){
        // Falls faster than 15 cost life at ten per unit of excess speed. For example, a y
        // velocity of -18 gives (15 - 18) * 10 = -30.
        if(lastVelocity.y < -15){
            float t = (15 + lastVelocity.y) * 10;
            SetLife(t);
            PlayBoom();
        }
    }

    //发射射线
    RaycastHit2D Raycast(Vector2 offset, Vector2 rayDiraction, float length, LayerMask layer)
    {
        //设置射线的起点。根据物体的正方向设置出射线的起点
        Vector2 pos = rBody.transform.position;
        //发射射线
        RaycastHit2D hit = Physics2D.Raycast(pos + offset, rayDiraction, length, layer);
        //设置射线的颜色。当检测到游戏物体时，射线显示为红色，否则显示为白色。
        Color color = hit ? Color.red : Color.white;
        Debug.DrawRay(pos + offset, rayDiraction * length, color);
        //返回射线检测的结果
        return hit;
    }

    /// <summary>
    /// 校准位置
    /// </summary>
    void PositionMust(){
        if(!IsWork){
            return;
        }

        // Snaps x to the nearest cell centre (n + 0.5). For example, x = 3.7 gives a remainder of
        // 0.2 and becomes 3.5, and x = 3.2 gives 0.7 and moves up by 0.3 to 3.5.
        float t_verX = (rBody.transform.position.x - 0.5f) % 1f;
        if(t_verX != 0){
            Vector2 t_pos = rBody.transform.position;
            if(t_verX > 0f){
                if(t_verX < 0.5f){
                    t_pos.x = t_pos.x - t_verX;
                }else{
                    t_pos.x = t_pos.x + 1- t_verX;
                }
            }else{
                // C# % keeps the sign of the dividend, so for x below 0.5 the remainder is
                // negative and is handled by mirrored rounding.
                if(t_verX > -0.5f){
                    t_pos.x = t_pos.x - t_verX;
                }else{
                    t_pos.x = t_pos.x - 1- t_verX;
                }
            }
            rBody.MovePosition(t_pos);
        }
    }

    void Work(){
        if(!IsWork){
            return;
        }
    }

    public int GetIntY(){
        // Ceil rounds toward the surface. For example, y = -3.2 gives -3.
        return (int)Mathf.Ceil(Instance.transform.position.y);
    }

    public void Init(bool setSpace = true){
        data.Init();
        GameManager.Instance.InitDoor();

        if(setSpace){
            // data.space holds the Vector3.ToString text that SaveData writes.
            transform.position = GameManager.Instance.Vector3Parse(data.space);
        }

        // Destroy is deferred to the end of the frame, so each GetChild(0) here is the old part,
        // replaced below by the prefab from the matching component in data.
        Destroy(Fly.transform.GetChild(0).gameObject);
        Destroy(Tail.transform.GetChild(0).gameObject);
        Destroy(Body.transform.GetChild(0).gameObject);
        Destroy(Head.transform.GetChild(0).gameObject);
        Destroy(Foot.transform.GetChild(0).gameObject);

        GameObject.Instantiate(data.flyComp.prefab).transform.SetParent(Fly.transform,false);

        GameObject.Instantiate(data.tailComp.prefab).transform.SetParent(Tail.transform,false);

        GameObject.Instantiate(data.bodyComp.prefab).transform.SetParent(Body.transform,false);

        // The head part is spawned at (0.937, 0) and then parented with worldPositionStays false,
        // which makes that point its local offset inside Head.
        GameObject.Instantiate(data.headComp.prefab,new Vector2(0.937f,0),Quaternion.identity).transform.SetParent(Head.transform,false);

        GameObject.Instantiate(data.footComp.prefab).transform.SetParent(Foot.transform,false);

        // Loaded data with no life left goes straight to the game-over effect.
        if(data.life <= 0.01f){
            GameOver();
        }
    }

    void LoadData(){
        Loom.RunAsync(()=>{
            PlayerData t_data = JsonUtil.instance.Load<PlayerData>(dataPath);

            // The result is applied and Init runs on the main thread. A null load keeps the
            // default data and still initialises.
            Loom.QueueOnMainThread(()=>{
                if(t_data != null){
                    data = t_data;
                }
                Init();
            });
        });
    }

    public void SaveData(){
         // Position is stored as text for Init to parse back through Vector3Parse.
         data.space = transform.position.ToString();
        // The worker saves a copy, since the main thread goes on changing data.
        PlayerData t_data = JsonUtility.FromJson<PlayerData>(JsonUtility.ToJson(data));
        Loom.RunAsync(()=>{
            JsonUtil.instance.Save(dataPath,t_data);
        });
    }

    public void OnApplicationFocus(bool focus) {
        Debug.Log("OnApplicationFocus_" + focus);
        if(!focus){
            // Saving on focus loss covers the app being backgrounded.
            SaveData();
        }
    }

    //游戏结束效果
    public void GameOver(){
        // Hiding every child hides the vehicle parts while the boom plays.
        for(int i = 0;i < transform.childCount;i++){
             transform.GetChild(i).gameObject.SetActive(false);
        }

        PlayBoom();
        
    }

    /// <summary>
    /// Fall damage plays this effect too, so it only turns the effect on. _GameOverSet decides
    /// whether the panel appears.
    /// </summary>
    void PlayBoom(){
        AudioManager.Instance.PlayBoomAudio();
        gameOverSpriteRenderer.enabled = true;
        gameOverAnimator.enabled = true;
    }

    public void _GameOverSet(){
        // Boom is rewound to its first frame and sampled before the animator is disabled, so the
        // next PlayBoom starts from the beginning.
        gameOverAnimator.Play("Boom",0,0);
        gameOverAnimator.Update(0);
        gameOverAnimator.enabled = false;
        gameOverSpriteRenderer.enabled = false;

        // Only a dead player sees the game-over panel. A non-fatal boom just ends.
        if(data.life <= 0){
            gameOverPlane.SetActive(true);
        }
    }

    //复活
    public void GameReset(bool LookAd = false){

        for(int i = 0;i < transform.childCount;i++){
             transform.GetChild(i).gameObject.SetActive(true);
        }

        // Watching an ad restores full life and fuel. Otherwise only the ore inventory is cleared
        // and nothing else is restored.
        if(LookAd){
            Instance.data.life = Instance.data.GetLifeMax();
            Instance.data.oli = Instance.data.GetOliMax();
        }else{
            data.ores.Clear();
        }

        Vector3 pos = transform.position;
        // The respawn point is always (20, 1), whatever data.space holds.
        pos.x = 20;
        pos.y = 1;
        transform.position = pos;

        gameOverPlane.SetActive(false);
    }
}
