/*
 * Holds a masters list and exposes this component through the static Instance, which Awake
 * assigns.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterManeger : MonoBehaviour
{

    public List<MasterItem> masters;

    public static MasterManeger Instance;

    private void Awake() {
        Instance = this;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
