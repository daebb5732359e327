/*
 * Spawns random enemies from spawnQueue at each spawner in turn, while the object's own renderer
 * stays hidden.
 */
using UnityEngine;
using System;

public class SpawnSystem : MonoBehaviour
{
    public GameObject[] spawnQueue;
    public GameObject[] spawners;
    public int enemiesPerWave;
    public int currentSpawner;
    public int waves;
    public float saturationTimeControl;
    public static bool onFight;
    public float saturationTimeControlnew;

    public AudioSource reproductor;
    public AudioClip clear;

    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.SetActive(true);
        currentSpawner = 0;
        saturationTimeControl = 0.3f;
        // Only the renderer is turned off, so the object stays active and Update keeps scheduling
        // spawns.
        this.gameObject.GetComponent<Renderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame queues a Create. Each Create then schedules one Spawn, so a spawn is
        // scheduled for every frame.
        Invoke("Create", 0f);

        if (currentSpawner == spawners.Length)
        {
            currentSpawner = 0;
        }
    }

    void Spawn()
    {
        try
        {
            // Range(0, 11) picks an index from 0 to 10. An out-of-range index on either array is
            // swallowed before the increment, so currentSpawner never passes spawners.Length and
            // Update wraps it to 0.
            Instantiate(spawnQueue[UnityEngine.Random.Range(0, 11)], spawners[currentSpawner].transform.position, spawners[currentSpawner].transform.rotation);
            currentSpawner++;
        }
        catch (IndexOutOfRangeException)
        {

        }
    }

    void Create()
    {
        // The delay grows with every call: 0.3 s, then 0.6 s, then 0.9 s, so each new Spawn is
        // scheduled further ahead than the last.
        saturationTimeControlnew = saturationTimeControl + saturationTimeControlnew;
        Invoke("Spawn", saturationTimeControlnew);
    }
}
