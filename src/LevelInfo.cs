using UnityEngine;

/// <summary>
/// Keeps the name of the level being played across scene loads; the level scene reads it to set
/// itself up. Only the first instance stays.
/// </summary>
public class LevelInfo : MonoBehaviour
{
    public static LevelInfo Instance;

    public string LevelName = "Level1";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }
    }
}
