// Stand-in for the engine's renderer and audio side: placeholder sprites and clips, SpriteRenderer,
// Camera, AudioSource (its time runs while it plays and it stops at the clip's end unless it
// loops), and Animator (states that the host sets, each a length, frames and an end event).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;

        // Sound plays on in real time, whatever the time scale.
        internal override void Tick()
        {
            if (!isPlaying) return;
            time += Engine.FrameTime;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else
            {
                time = 0;
                isPlaying = false;
            }
        }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public float length;
            public Sprite[] frames;
            public string endEvent;
        }

        public float speed = 1;
        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        string current;
        float time;

        // The host's part: a state of this many seconds, showing the frames in turn, whose end sends
        // the event to the object's behaviours; the first state added is the one that plays.
        public void AddState(string name, float length, Sprite[] frames, string endEvent = null)
        {
            states[name] = new State { length = length, frames = frames, endEvent = endEvent };
            current ??= name;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = stateName;
            time = normalizedTime * states[current].length;
        }

        public void Update(float deltaTime)
        {
            State s = states[current];
            time += deltaTime;
            bool ended = time >= s.length;
            if (ended) time %= s.length;
            GetComponent<SpriteRenderer>().sprite = s.frames[(int)(time / s.length * s.frames.Length) % s.frames.Length];
            if (ended && s.endEvent != null) gameObject.SendMessage(s.endEvent);
        }

        internal override void Tick()
        {
            if (enabled) Update(Time.deltaTime * speed);
        }
    }
}
