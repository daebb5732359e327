/*
 * Spawns one of six prefabs, chosen at random with equal chance, at this object's position every
 * spawnRate seconds of game time.
 */
using UnityEngine;

public class RandomItems : MonoBehaviour
{
    /// <summary>
    /// Time after which the next spawn may happen. It starts at 0, so the first spawn happens on
    /// the first frame.
    /// </summary>
    float nextSpawn = 0;
    public float spawnRate = 2f;
    int whatToSpawn;

    public GameObject prefab1;
    public GameObject prefab2;
    public GameObject prefab3;
    public GameObject prefab4;
    public GameObject prefab5;
    public GameObject prefab6;


    // Update is called once per frame
    void Update()
    {
        RandomSpawn();
    }

    void RandomSpawn()
    {
        // Time.time does not advance while timeScale is 0, so spawning halts during pause.
        if (Time.time > nextSpawn)
        {
            // The integer overload excludes the upper bound, so this yields 1 to 6, one value per
            // case.
            whatToSpawn = Random.Range(1, 7);
            switch(whatToSpawn)
            {
                case 1:
                    Instantiate(prefab1, this.transform.position, Quaternion.identity);
                    break;
                case 2:
                    Instantiate(prefab2, this.transform.position, Quaternion.identity);
                    break;
                case 3:
                    Instantiate(prefab3, this.transform.position, Quaternion.identity);
                    break;
                case 4:
                    Instantiate(prefab4, this.transform.position, Quaternion.identity);
                    break;
                case 5:
                    Instantiate(prefab5, this.transform.position, Quaternion.identity);
                    break;
                case 6:
                    Instantiate(prefab6, this.transform.position, Quaternion.identity);
                    break;
            }
            // The next spawn is timed from now rather than from the old nextSpawn. For example,
            // with spawnRate 2 a spawn at 3.1 sets 5.1, so late frames are not made up.
            nextSpawn = Time.time + spawnRate;
        }
    }
}
