using UnityEngine;

public class TrowScript : MonoBehaviour
{
    public float speed = 10f;
    private Rigidbody2D rb;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Integer Range excludes 15: leftward speed is a whole 2 to 14.
        rb.velocity = new Vector2(-Random.Range(2,15), 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
