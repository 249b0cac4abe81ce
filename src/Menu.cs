using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Text audioText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        SetAudioText();
    }

    /// <summary>
    /// The menu pauses the game while shown and resumes it when hidden or destroyed.
    /// </summary>
    private void OnEnable() {
        GameManager.Instance.PauseGame();
    }

    private void OnDisable() {
        GameManager.Instance.ResumeGame();
    }

    public void SetAudioText(){
        // The label names the action, so it offers to turn sound off while audio is playing.
        audioText.text = AudioManager.Instance.playAudio ? "关闭音效" : "开启音效";
    }

}
