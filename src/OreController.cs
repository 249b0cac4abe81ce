using UnityEngine;

public class OreController : MonoBehaviour
{
    public GoodsItemAssets item;
    public int Life = 100;
    public SpriteRenderer spriteRenderer;
    public Vector3Int vector3Int;
    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any renderer assigned in the Inspector with the one on this object.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }
}
