using UnityEngine;

/// <summary>
/// No behaviour of its own.
/// </summary>
public class OreManger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
