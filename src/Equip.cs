/*
 * Casts a one-unit ray to the right, against the Ground layer, from a point one unit left of this
 * object. The ray is also drawn for debugging.
 */
using UnityEngine;

public class Equip : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate() {
    }

    /// <summary>
    /// The hit result is not kept, so the call only runs the physics query and draws the debug
    /// line.
    /// </summary>
    private void CreateRay() {
        Vector2 offset1 = new Vector2(-1, 0);
        Vector2 rayDirection = new Vector2(1, 0);
        float length = 1f;
        LayerMask layer = LayerMask.GetMask("Ground");
        Raycast(offset1, rayDirection, length, layer);
    }

    RaycastHit2D Raycast(Vector2 offset, Vector2 rayDiraction, float length, LayerMask layer)
    {
        Vector2 pos = transform.position;
        // The returned hit has a null collider when nothing on the layer is within range.
        RaycastHit2D hit = Physics2D.Raycast( pos + offset, rayDiraction, length, layer);
        Debug.DrawRay(pos + offset, rayDiraction * length);
        return hit;

    }
}
