/*
 * Runs the start screen. Start makes sure the save directory exists and disables the continue
 * button when there is no save file. New game and continue both load "GameScene". New game first
 * wipes the save directory, and asks for confirmation when a save file exists.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ComeManger : MonoBehaviour
{
    public LoadScenes loadScenePrb;
    public Button newButton;
    public Button nextButton;

    public UIModel uIModel;

    // Start is called before the first frame update
    void Start()
    {
        JsonUtil.instance.Init();
        Directory.CreateDirectory(JsonUtil.instance.persistentDataPath);
        if (!JsonUtil.instance.isFile(PlayerController.GetInstance().dataPath))
        {

            nextButton.interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 新建游戏
    /// </summary>
    public void NewGame()
    {
        // If a save file exists, the wipe waits until the player confirms in the dialog. Otherwise
        // it runs straight away.
        if (JsonUtil.instance.isFile(PlayerController.GetInstance().dataPath))
        {
            Model(new ModelInfo() {
                text = "新游戏会覆盖原来的存档，请确认是否继续！",
                yesText = "继续",
                noText = "取消",
                YesAction = _NewGame
            });
        }
        else
        {
            _NewGame();
        }
    }

    public UIModel Model(ModelInfo options)
    {
         UIModel f = Instantiate(uIModel);
        f.info = options;
        // Passing false for worldPositionStays makes the dialog use this object's UI layout. The
        // scale is reset to one so the dialog keeps its prefab size.
        f.transform.SetParent(transform, false);
        f.transform.localScale = Vector3.one;
        return f;
    }

    private void _NewGame() {
        // The recursive delete removes everything in the save directory, not just the save file,
        // and then recreates it empty.
        Directory.Delete(JsonUtil.instance.persistentDataPath, true);
        Directory.CreateDirectory(JsonUtil.instance.persistentDataPath);
        Instantiate(loadScenePrb).Load("GameScene");
    }

    public void NextGame() {
        // The existing save data is left untouched.
        Instantiate(loadScenePrb).Load("GameScene");
    }
}
