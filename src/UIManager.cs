/*
 * Drives the HUD. Every frame it reads PlayerController.Instance for depth and PlayerData for
 * life, oil, coins and carried count. Model and Tips create popup prefabs as children of this
 * object. WaitTo plays a fade in, callback, hold, fade out sequence on planeTo. Awake sets
 * Instance for other scripts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public Text spaceText;
    public Text lifeText;
    public Text oliText;
    public Text coinText;
    public Text goldCoinText;
    public TextMeshProUGUI countText;
    public UIModel uIModel;
    public UITips uITips;

    public GameObject planeTo;

    public static UIManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new UIManager();
        }
        return Instance;
    }

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateSpace();
        UpdatePlayerInfo();
    }

    void UpdateSpace()
    {
        int y = PlayerController.Instance.GetIntY();
        spaceText.text = y.ToString();
    }

    void UpdatePlayerInfo()
    {
        PlayerData data = PlayerController.Instance.data;
        // Truncated for display, so 39.9 shows as 39.
        lifeText.text = ((int)data.life).ToString();
        oliText.text = ((int)data.oli).ToString();
        coinText.text = data.coin.ToString();
        goldCoinText.text = data.goldCoin.ToString();

        // Ore counts are summed across entries and shown against capacity, for example 12/45.
        int count = 0;
        data.ores.ForEach((PlayerOreData ore) =>
        {
            count = count + ore.num;
        });
        countText.text = count.ToString() + "/" + data.GetItemMax().ToString();
    }


    public UIModel Model(ModelInfo options)
    {
        UIModel model = GameObject.Instantiate<UIModel>(this.uIModel);
        model.info = options;
        // Passing false keeps the prefab's local layout under this object instead of keeping its
        // world position.
        model.transform.SetParent(transform, false);
        model.transform.localScale = Vector3.one;
        return model;
    }

    public UITips Tips(TipsInfo options)
    {
        UITips tips = GameObject.Instantiate<UITips>(this.uITips);
        tips.info = options;
        tips.transform.SetParent(transform, false);
        tips.transform.localScale = Vector3.one;
        return tips;
    }

    /// <summary>
    /// Timeline: planeTo fades to full alpha in 0.5 s, then callback runs while the screen is
    /// covered. After a 2 s delay it fades out over 1 s, is hidden, and callback2 runs, about 3.5 s
    /// in all. Both lambdas share the captured color c.
    /// </summary>
    public void WaitTo(System.Action callback = null, System.Action callback2 = null)
    {
        planeTo.SetActive(true);

        Image image = planeTo.GetComponent<Image>();
        Color c = image.color;
        c.a = 1;

        image.DOColor(c, 0.5f).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
            c.a = 0;
            image.DOColor(c, 1f).SetDelay(2f).OnComplete(() =>
            {
                planeTo.SetActive(false);
                if (callback2 != null)
                {
                    callback2();
                }
            });
        });
    }
}
