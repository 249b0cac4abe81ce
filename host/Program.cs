// The start, doing the engine player's part for the game in src/: it loads the title scene, reads
// one command a line from standard input, runs it and prints the screen after each. At the end of
// input it sends focus off, so that the game saves, and exits once the saves are written.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        var player = new GamePlayer(realTime: true);
        Console.WriteLine(player.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            player.Command(line);
            Console.WriteLine(player.Screen());
        }
        player.Command("focus off");
    }
}

// The input devices and the screen: commands as typed, the screen as text.
public class GamePlayer
{
    readonly bool realTime;

    public GamePlayer(bool realTime)
    {
        this.realTime = realTime;
        Engine.Scenes["Title"] = Scenes.Title;
        Engine.Scenes["GameScene"] = Scenes.Game;
        SceneManager.LoadScene("Title");
    }

    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Input is taken within a frame, which then runs to its end.
        int frames = 1;
        switch (words[0])
        {
            case "tap":
                Button button = Find<Button>(words[1]);
                if (button != null && button.interactable) button.onClick.Invoke();
                break;
            case "press":
            case "release":
                if (Scenes.holds.TryGetValue(words[1], out var hold) && hold.control && hold.control.activeInHierarchy)
                {
                    (words[0] == "press" ? hold.press : hold.release)();
                }
                break;
            case "stick":
                Scenes.joystick.Horizontal = Number(1);
                Scenes.joystick.Vertical = Number(2);
                frames = 0;
                break;
            case "wait":
                frames = (int)Math.Round(Number(1) / Engine.FrameTime);
                break;
            case "focus":
                Engine.SendAll("OnApplicationFocus", words[1] == "on");
                break;
            default:
                Console.Error.WriteLine("unknown command: " + line);
                break;
        }
        for (; frames > 0; frames--)
        {
            var clock = Stopwatch.StartNew();
            Engine.Frame();
            if (realTime) Thread.Sleep(Math.Max(0, (int)(Engine.FrameTime * 1000 - clock.ElapsedMilliseconds)));
        }
    }

    static T Find<T>(string name) where T : Component => Engine.Active<T>().FirstOrDefault(c => c.name == name);

    public string Screen()
    {
        var screen = new StringBuilder();
        // Each active object has one transform, so these come one an object, parents first.
        foreach (GameObject go in Engine.Active<Transform>().Select(t => t.gameObject))
        {
            if (go.GetComponent<Text>() is Text text) screen.AppendLine(go.name + ": " + text.text);
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) screen.AppendLine(go.name + ": " + tmp.text);
            if (go.GetComponent<Button>() is Button button) screen.AppendLine("[" + go.name + "]" + (button.interactable ? "" : " (not interactable)"));
            if (go.tag == "Player") screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "Player ({0:F2}, {1:F2})", go.transform.position.x, go.transform.position.y));
        }
        return screen.ToString();
    }
}
