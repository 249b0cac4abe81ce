using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the host as a player would, on a save folder of the test's own.
public abstract class Play : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "mining-car-" + Guid.NewGuid());
    protected GamePlayer game;

    protected string Screen => game.Screen();
    protected static PlayerController Car => PlayerController.Instance;
    protected static PlayerData Data => Car.data;
    protected static Vector3 At => Car.transform.position;

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) game.Command(command);
    }

    protected void Open()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Time.timeScale = 1;
        game = new GamePlayer(realTime: false);
    }

    // Taps into the game scene, waits for the player's data to be loaded and lets the car land.
    protected void Enter(string tap)
    {
        Do(tap);
        for (int i = 0; i < 400 && Data.PlayerCarComp.Count == 0; i++)
        {
            Thread.Sleep(5);
            Do("wait 0.02");
        }
        Do("wait 1");
    }

    protected void NewGame()
    {
        Open();
        Enter("tap NewGame");
    }

    protected void Continue(PlayerData save = null)
    {
        if (save != null) Write(() => JsonUtil.instance.Save("Player_data", save));
        Open();
        Enter("tap Continue");
    }

    protected void Write(Action save)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Directory.CreateDirectory(folder);
        JsonUtil.instance.Init();
        save();
    }

    // A ground group of plain cells.
    protected static MapItemAssets PlainGroup(int index)
    {
        var map = new MapItemAssets { groupIndex = index };
        map.tileItems.AddRange(Enumerable.Range(0, 400).Select(_ => new ItemAssets()));
        return map;
    }

    // Saves are written on worker threads: waits for what a save must show.
    protected static void Eventually(Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(10);
        Assert.True(condition());
    }

    protected static T Saved<T>(string name) where T : class => JsonUtil.instance.Load<T>(name);

    public void Dispose()
    {
        Thread.Sleep(50);
        try { Directory.Delete(folder, true); }
        catch (IOException) { }
    }
}
