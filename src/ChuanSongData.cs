/// <summary>
/// Saved state of one teleport gate; a new gate starts locked.
/// </summary>
[System.Serializable]
public class ChuanSongData
{
    public string index;
    public ChuanSongUiItem.Status status = ChuanSongUiItem.Status.UnLock;
    // Vector3.ToString text, read back with GameManager.Vector3Parse
    public string space;
}
