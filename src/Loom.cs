using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on a worker thread and hands results back to the main thread, where Update runs them.
/// </summary>
public class Loom : MonoBehaviour
{
    static Loom current;
    static readonly List<Action> queue = new List<Action>();

    public static void RunAsync(Action action)
    {
        // The object is made on first use, on the main thread.
        if (current == null)
        {
            current = new GameObject("Loom").AddComponent<Loom>();
        }
        new Thread(() =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }).Start();
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (queue)
        {
            queue.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
