/*
 * Controls one portal slot in a list. Init finds the slot's ChuanSongData in player data by index,
 * or creates it. UpdateShow then redraws the row and calls UpdateDoor to spawn or remove the
 * portal in the world. UnLock spends gold to move the slot from UnLock to UnUsed, and Delete
 * returns it to UnUsed. GoSpace either teleports the player to a placed portal or places one at
 * the player's cell. The portal position is saved as a string and read back with Vector3Parse.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChuanSongUiItem : MonoBehaviour
{
    // 传送门预制体
    public GameObject doorPrb;
    public GameObject door;
    public string title;
    public Image bg;
    // 坐标
    public Vector3 space;
    /// <summary>
    /// The value in data.status picks the branch taken in UpdateShow, UpdateDoor and GoSpace.
    /// </summary>
    public enum Status
    {
        Used, // 已安置
        UnUsed,//未使用
        UnLock,//未解锁
    }
    public Button unLock;
    public Button delete;
    // 显示的坐标
    public Text deep;
    // 解锁深度
    public int unLockDeep;
    // 解锁所需金币
    public int goldCoin;
    public ChuanSongData data;
    public string index;
    void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init()
    {
        // The lookup uses the string index. A new entry is added to player data so the slot's
        // state is saved with it.
        data = PlayerController.Instance.data.chuanSongData.Find(item => item.index == index);
        if (data == null)
        {
            data = new ChuanSongData();
            data.index = index;
            PlayerController.Instance.data.chuanSongData.Add(data);
        }
        UpdateShow();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateShow()
    {
        switch (data.status)
        {
            case Status.Used:
                space = GameManager.Instance.Vector3Parse(data.space);
                // The shown depth rounds the y value up. For example, y = -3.2 gives Ceil -3 and
                // displays "深度：-3".
                deep.text = "深度："+ ((int)Mathf.Ceil(space.y)).ToString();
                deep.rectTransform.localPosition = new Vector3(13.8f, 0.78f, 0);
                bg.color = new Color(0, 255f / 225, 241f / 225, 1);
                delete.gameObject.SetActive(true);
                unLock.gameObject.SetActive(false);
                UpdateDoor();
                break;
            case Status.UnUsed:
                deep.text = "未使用";
                deep.rectTransform.localPosition = new Vector3(13.8f, 0.78f, 0);
                bg.color = new Color(0, 255f / 225, 241f / 225, 1);
                delete.gameObject.SetActive(false);
                unLock.gameObject.SetActive(false);
                UpdateDoor();
                break;
            case Status.UnLock:
                deep.text = "未解锁";
                bg.color = new Color(83f / 225, 255f / 225, 114f / 225, 1);
                delete.gameObject.SetActive(false);
                // The unlock button appears only while maxDeep is at most unLockDeep, the same
                // test that UnLock applies.
                if (PlayerController.Instance.data.maxDeep <= unLockDeep)
                {
                    unLock.gameObject.SetActive(true);
                }
                else
                {
                    unLock.gameObject.SetActive(false);
                }
                break;
        }
    }

    public void UpdateDoor()
    {
        switch (data.status)
        {
            case Status.Used:
                // The portal is spawned at the position that UpdateShow has just parsed from
                // data.space.
                door = Instantiate(doorPrb, space, Quaternion.identity);
                break;
            case Status.UnUsed:
                if (door != null)
                {
                    Destroy(door);
                }
                break;
            case Status.UnLock:
                if (door != null)
                {
                    Destroy(door);
                }
                break;
        }
    }

    public void UnLock()
    {
        // Both the depth test and the gold test must pass. If either fails, the slot and the gold
        // stay as they are.
        if (PlayerController.Instance.data.maxDeep <= unLockDeep)
        {
            if (PlayerController.Instance.data.goldCoin >= goldCoin)
            {
                PlayerController.Instance.data.goldCoin -= goldCoin;
                data.status = Status.UnUsed;
                UpdateShow();
            }
        }
    }

    public void Delete()
    {
        // Only the status changes and data.space is kept. UpdateShow then calls UpdateDoor, which
        // destroys the spawned portal.
        data.status = Status.UnUsed;
        UpdateShow();
    }

    public void GoSpace()
    {
        switch (data.status)
        {
            case Status.Used:
                // The first callback puts the player half a unit above the saved position and
                // makes the body Static. The second callback makes it Dynamic again.
                UIManager.Instance.WaitTo(
                    () =>
                    {
                        Vector3 f = GameManager.Instance.Vector3Parse(data.space);
                        f.y += 0.5f;
                        PlayerController.Instance.transform.position = f;
                        PlayerController.Instance.rBody.bodyType = RigidbodyType2D.Static;
                    }
                    ,
                    () => { PlayerController.Instance.rBody.bodyType = RigidbodyType2D.Dynamic; }
                    );
                break;
            case Status.UnUsed:
                // WorldToCell gives whole-number cell coordinates, and SetSpace centres them
                // horizontally. A slot in UnLock state does nothing here.
                SetSpace(MapManger.Instance.tilemap.WorldToCell(PlayerController.Instance.transform.position));
                break;
        }
    }

    /// <summary>

    /// 设置传送门的坐标

    /// </summary>

    /// <param name="vector3"></param>

    public void SetSpace(Vector3 vector3)
    {
        // For example, cell (4, -7, 0) becomes (4.5, -7, 0) before it is saved.
        vector3.x += 0.5f;
        data.space = vector3.ToString();
        data.status = Status.Used;
        UpdateShow();
        UIManager.Instance.Tips(new TipsInfo() { text = "已安置传送门" });
    }
}
