using UnityEngine;
/*包图标按钮*/
public class BaoIconBtn : MonoBehaviour
{
    public GameObject SpBag;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ShowOrHide()
    {
        // Reads activeInHierarchy, so under an inactive parent this always activates SpBag.
        SpBag.SetActive(!SpBag.activeInHierarchy);
    }    
}
