using UnityEngine;
using UnityEngine.UI;

public class TipsInfo
{
    public string text;
}

/// <summary>
/// Short message that removes itself after a moment.
/// </summary>
public class UITips : MonoBehaviour
{
    public TipsInfo info;
    public Text text;
    public float showTime = 2f;

    void Start()
    {
        text.text = info.text;
        Destroy(gameObject, showTime);
    }
}
