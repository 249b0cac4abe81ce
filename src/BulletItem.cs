using UnityEngine;

public class BulletItem : MonoBehaviour
{
    Rigidbody2D rigidbody2d;
    public float speed = 3;
    public float atk = 1;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        Init();
    }
    // 初始化
    public void Init() {
        // Aims once, at the player's position at spawn time; the velocity is not updated
        // afterwards.
        Vector2 force = PlayerController.Instance.transform.position - transform.position;
        rigidbody2d.velocity = force.normalized * speed;
        // Removed after 5 seconds if it never touches the player.
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate() {

    }

    /// <summary>
    /// 碰撞销毁
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Damage is passed to SetLife as a negative change.
            PlayerController.Instance.SetLife(-atk);
            Destroy(gameObject, .01f);
        }

    }
}
