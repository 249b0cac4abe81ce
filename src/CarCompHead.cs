/*
 * Drives the head animation from the player's IsWork flag. When work starts, the animation plays
 * from its first frame. When work stops, it rewinds to that frame, the animator is frozen, and the
 * original sprite can be put back.
 */
using UnityEngine;

public class CarCompHead : MonoBehaviour
{
    /// <summary>
    /// Holds the state seen on the last frame, so each branch runs once per change and not on every
    /// frame.
    /// </summary>
    bool Working;
    public bool reset = true;
    Sprite startSprite;
    SpriteRenderer spriteRenderer;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        startSprite = spriteRenderer.sprite;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        bool isWorking = PlayerController.Instance.IsWork;
        if (isWorking && !Working)
        {
            Working = true;
            animator.enabled = true;
            animator.Play("CarHead", 0, 0f);
            animator.Update(0f);
        }
        else if (!isWorking && Working)
        {
            Working = false;
            animator.Play("CarHead", 0, 0f);
            // Sampling at time zero before disabling leaves the first frame showing while the
            // animator is off.
            animator.Update(0f);
            animator.enabled = false;
            // If reset is false, the sprite stays on the first animation frame instead of the
            // sprite saved in Start.
            if (reset)
            {
                spriteRenderer.sprite = startSprite;
            }
        }
    }
}
