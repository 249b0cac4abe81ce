// Stand-in for the engine's UI, TextMeshPro, DOTween's colour tween, scene loading and the
// Joystick Pack's joystick: components that hold what the host shows and the input it gives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            internal readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(a => a());
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        Graphic target;
        Color from, to;
        float duration, delay, elapsed;
        bool begun;
        TweenCallback onComplete;

        internal static Tween Start(Graphic target, Color to, float duration)
        {
            var t = new Tween { target = target, to = to, duration = duration };
            running.Add(t);
            return t;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        // Runs on scaled time: a time scale of 0 holds every tween.
        internal static void StepAll(float dt)
        {
            foreach (Tween t in running.ToList())
            {
                t.elapsed += dt;
                if (!t.target) running.Remove(t);
                if (!t.target || t.elapsed < t.delay) continue;
                if (!t.begun) t.from = t.target.color;
                t.begun = true;
                // The colour changes linearly over the duration. DOTween's default ease is
                // OutQuad.
                float k = t.duration <= 0 ? 1 : Math.Min(1, (t.elapsed - t.delay) / t.duration);
                t.target.color = Color.Lerp(t.from, t.to, k);
                if (k < 1) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOColor(this Graphic target, Color endValue, float duration) => Tween.Start(target, endValue, duration);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

// The joystick of the Joystick Pack asset; the host sets its axes from typed input.
public class Joystick : MonoBehaviour
{
    public float Horizontal;
    public float Vertical;
}
