using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    public float BGSpeed;
    public Camera BGCamera;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector2 CameraPosition = BGCamera.transform.position;
        Vector3 p = transform.position;
        // Copies only x and y, so the background keeps its own z.
        p.x = CameraPosition.x;
        p.y = CameraPosition.y;
        transform.position = p;
    }
}
