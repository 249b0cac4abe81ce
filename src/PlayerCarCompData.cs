/*
 * Serializable car part record: id, carName and a level starting at 1.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCarCompData
{
    public int id;
    public string carName;

    public int level = 1;

    
}
