using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes and keeps downloaded bundles in the folder "bundles" of the persistent data path.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public static void ClearBundles()
    {
        string path = Path.Combine(Application.persistentDataPath, "bundles");
        if (Directory.Exists(path))
            Directory.Delete(path, true);
    }
}
