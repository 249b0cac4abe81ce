using System;
using UnityEngine;
using UnityEngine.UI;

public class ModelInfo
{
    public string text;
    public string yesText;
    public string noText;
    public Action YesAction;
}

/// <summary>
/// Confirmation dialog; info is set right after it is made, so it is shown in Start.
/// </summary>
public class UIModel : MonoBehaviour
{
    public ModelInfo info;
    public Text text;
    public Text yesText;
    public Text noText;

    void Start()
    {
        text.text = info.text;
        yesText.text = info.yesText;
        noText.text = info.noText;
    }

    public void Yes()
    {
        if (info.YesAction != null)
        {
            info.YesAction();
        }
        Destroy(gameObject);
    }

    public void No()
    {
        Destroy(gameObject);
    }
}
