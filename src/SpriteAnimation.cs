/*
 * Loops a SpriteRenderer through ActionArray at AnimSpeed frames per second. Awake caches the
 * renderer, fixes the frame interval and clamps the starting frame into range. Update adds elapsed
 * time and moves forward one frame each time the interval is reached, wrapping to zero at the end.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : MonoBehaviour
{
    private SpriteRenderer mRender;
    public Sprite[] ActionArray;
    public float AnimSpeed = 6;
    public int NowFrameIndex;
    private float AnimTimer;
    private float AnimTimeInterval;

    private void Awake()
    {
        this.mRender = this.GetComponent<SpriteRenderer>();
        // Computed once here, so changing AnimSpeed later has no effect; 6 gives about 0.167 s per
        // frame.
        AnimTimeInterval = 1f / AnimSpeed;
        if (ActionArray.Length != 0)
        {
            if (NowFrameIndex < 0)
            {
                NowFrameIndex = 0;
            }
            if (NowFrameIndex >= ActionArray.Length)
            {
                NowFrameIndex = ActionArray.Length - 1;
            }
            this.mRender.sprite = ActionArray[NowFrameIndex];
        }
    }

    private void Update()
    {
        if (ActionArray.Length == 0)
        {
            return;
        }
        AnimTimer = AnimTimer + Time.deltaTime;
        if (AnimTimer >= AnimTimeInterval)
        {
            // Subtracting instead of zeroing keeps the leftover time, which keeps the pace steady;
            // at most one frame advances per Update.
            AnimTimer = AnimTimer - AnimTimeInterval;
            NowFrameIndex = NowFrameIndex + 1;
            NowFrameIndex = NowFrameIndex % ActionArray.Length;
            this.mRender.sprite = ActionArray[NowFrameIndex];
        }
    }
}
