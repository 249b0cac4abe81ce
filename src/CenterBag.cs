using UnityEngine;

public class CenterBag : MonoBehaviour
{
    public int lifeOne = 2;
    public int oliOne = 2;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 添加生命值
    /// </summary>
    public void AddLife()
    {
        // Cost is the missing amount truncated to int, times lifeOne; e.g. max 100, life 37.5
        // gives 62 × 2 = 124 coins.
        int l = (int)( PlayerController.Instance.data.GetLifeMax() - PlayerController.Instance.data.life);
        // Too few coins buys nothing, as with the gates' gold coins.
        if (PlayerController.Instance.data.coin >= l * lifeOne)
        {
            PlayerController.Instance.data.coin -= l * lifeOne;
            PlayerController.Instance.data.life = PlayerController.Instance.data.GetLifeMax();
        }
    }
    /// <summary>
    /// 添加油量
    /// </summary>
    public void AddOli()
    {
        // Same pricing for fuel, using oliOne per missing unit.
        int l = (int)( PlayerController.Instance.data.GetOliMax() - PlayerController.Instance.data.oli);

        if (PlayerController.Instance.data.coin >= l * oliOne)
        {
            PlayerController.Instance.data.coin -= l * oliOne;

            PlayerController.Instance.data.oli = PlayerController.Instance.data.GetOliMax();
        }
    }
}
