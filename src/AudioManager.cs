/*
 * Plays the game's sounds through four AudioSources that Awake creates, one for each kind of
 * sound, and starts the looping background track straight away. The mute toggle only changes
 * volumes, so sounds that are playing keep running silently and become audible again when the
 * volume is restored.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public bool playAudio = true;
    public static AudioManager Instance;
    public AudioClip bgClip;
    public AudioClip[] atkOreClip;
    public AudioClip flyClip;
    public AudioClip boomClip;
    public AudioSource bgSource;
    public AudioSource atkOreSource;
    public AudioSource flySource;
    public AudioSource boomSource;
    // Start is called before the first frame update
    void Awake()
    {
        Instance = this;
        // The sources are added at runtime, so any values given to these four fields beforehand
        // are replaced here.
        bgSource = this.gameObject.AddComponent<AudioSource>();
        atkOreSource = this.gameObject.AddComponent<AudioSource>();
        flySource = this.gameObject.AddComponent<AudioSource>();
        boomSource = this.gameObject.AddComponent<AudioSource>();
        PlayBgAudio();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void TriggerAudio()
    {
        if (playAudio)
        {
            CloseAudio();
        }
        else
        {
            OpenAudio();
        }
    }

    /// <summary>
    /// Only the volume is set to zero and nothing is stopped, so playAudio is the only record of
    /// the muted state.
    /// </summary>
    public void CloseAudio()
    {
        playAudio = false;
        bgSource.volume = 0f;
        atkOreSource.volume = 0;
        flySource.volume = 0;
        boomSource.volume = 0;
    }

    public void OpenAudio()
    {
        playAudio = true;
        // The background level of 0.2 matches the volume that PlayBgAudio sets.
        bgSource.volume = 0.2f;
        atkOreSource.volume = 1;
        flySource.volume = 1;
        boomSource.volume = 1;
    }
    public void PlayBgAudio()
    {
        bgSource.clip = bgClip;
        bgSource.loop = true;
        bgSource.volume = 0.2f;
        bgSource.Play();
    }

    /// <summary>
    /// If the source is already playing, the call returns, so calling it every frame does not
    /// restart the clip. The index must be a valid position in atkOreClip.
    /// </summary>
    public void PlayAtkOreAudio(int index = 0)
    {
        if (atkOreSource.isPlaying)
        {
            return;
        }
        atkOreSource.clip = atkOreClip[index];
        atkOreSource.Play();
    }
    public void StopAtkOreAudio()
    {
        // Rewinding and then pausing works as a stop, so the next Play starts the clip from the
        // beginning.
        atkOreSource.time = 0;
        atkOreSource.Pause();
    }

    public void PlayFlyAudio()
    {
        if (flySource.isPlaying)
        {
            return;
        }
        flySource.clip = flyClip;
        flySource.Play();
    }
    public void StopFlyAudio()
    {
        flySource.time = 0;
        flySource.Pause();
    }
    /// <summary>
    /// There is no isPlaying check, so each call restarts the explosion sound.
    /// </summary>
    public void PlayBoomAudio()
    {
        boomSource.clip = boomClip;
        boomSource.Play();
    }
}
