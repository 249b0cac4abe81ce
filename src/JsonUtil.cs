using System.IO;
using UnityEngine;

/// <summary>
/// Saves and loads data as JSON files in the save folder; Load and Save also run on Loom's worker.
/// </summary>
public class JsonUtil
{
    public static JsonUtil instance = new JsonUtil();

    public string persistentDataPath;

    /// <summary>
    /// Caches the save folder on the main thread, where the engine may be asked for it.
    /// </summary>
    public void Init()
    {
        persistentDataPath = Application.persistentDataPath;
    }

    string GetPath(string name)
    {
        return Path.Combine(persistentDataPath, name + ".json");
    }

    public bool isFile(string name)
    {
        return File.Exists(GetPath(name));
    }

    public void Save(string name, object data)
    {
        // One file at a time, since saves run on several workers at once.
        lock (this)
        {
            File.WriteAllText(GetPath(name), JsonUtility.ToJson(data));
        }
    }

    /// <summary>
    /// Returns null when there is no such file.
    /// </summary>
    public T Load<T>(string name) where T : class
    {
        lock (this)
        {
            if (!isFile(name))
            {
                return null;
            }
            return JsonUtility.FromJson<T>(File.ReadAllText(GetPath(name)));
        }
    }
}
