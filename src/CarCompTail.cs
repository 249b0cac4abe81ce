/*
 * Animates the tail while the player's body has any horizontal velocity. It plays the state named
 * "CarHead" from its first frame when movement starts. When movement stops, it rewinds, freezes
 * the animator and can restore the original sprite.
 */
using UnityEngine;

public class CarCompTail : MonoBehaviour
{
    bool Working;
    Sprite startSprite;
    SpriteRenderer spriteRenderer;
    Animator animator;
    public bool reset = true;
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
        var rb = PlayerController.Instance.rBody;
        // The exact comparison with zero means any nonzero x velocity, however small, counts as
        // moving.
        if (rb.velocity.x != 0 && !Working)
        {
            Working = true;
            animator.enabled = true;
            animator.Play("CarHead", 0, 0f);
            animator.Update(0f);
        }
        else if (rb.velocity.x == 0 && Working)
        {
            Working = false;
            animator.Play("CarHead", 0, 0f);
            // Applying the rewound pose before the animator is disabled keeps the first frame on
            // screen.
            animator.Update(0f);
            animator.enabled = false;
            if (reset)
            {
                spriteRenderer.sprite = startSprite;

            }
        }
    }
}
