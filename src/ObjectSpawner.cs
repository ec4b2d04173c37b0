using UnityEngine;

/// <summary>
/// Spawns a copy of one of its prefabs, picked at random, at its own position every spawnInterval
/// seconds, until endGame stops it.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    public GameObject[] prefabs;
    public float spawnInterval = 4f;
    private float timeKeeper = 0.0f;
    private bool spawning = true;

    // Update is called once per frame
    void Update()
    {
        if (!spawning) return;

        timeKeeper += Time.deltaTime;
        if (timeKeeper >= spawnInterval)
        {
            GameObject spawned = Instantiate(prefabs[Random.Range(0, prefabs.Length)]);
            spawned.transform.position = transform.position;
            timeKeeper = 0.0f;
        }
    }

    public void endGame()
    {
        spawning = false;
    }
}
