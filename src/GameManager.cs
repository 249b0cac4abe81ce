using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    // 传送门列表
    public List<ChuanSongUiItem> chuanSongUiItems = new List<ChuanSongUiItem>();

    void Awake()
    {
        Instance = this;
    }

    public void InitDoor()
    {
        chuanSongUiItems.ForEach(item => item.Init());
    }

    /// <summary>
    /// Reads Vector3.ToString text such as "(20.0, 1.0, 0.0)".
    /// </summary>
    public Vector3 Vector3Parse(string text)
    {
        string[] parts = text.Trim('(', ')').Split(',');
        return new Vector3(
            float.Parse(parts[0], CultureInfo.InvariantCulture),
            float.Parse(parts[1], CultureInfo.InvariantCulture),
            float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }
}
