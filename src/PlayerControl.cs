/*
 * Moves this object sideways each frame while D or A is held, by speed times frame time, and sets
 * the view object's Animator flag MovingLeft to true only while A is held.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour

{
    public float speed = 1f;
    Transform pos;
    Transform anim;
    public GameObject view;

    // Start is called before the first frame update
    void Start()
    {
        pos = gameObject.GetComponent<Transform>();
        view.GetComponent<Animator>().SetBool("MovingLeft", false);

    }

    // Update is called once per frame
    private void Update()
    {

        Vector2 position = transform.position;
        if (Input.GetKey(KeyCode.D))
        {

            position.x = position.x + speed * Time.deltaTime;
            view.GetComponent<Animator>().SetBool("MovingLeft", false);

        }
        if (Input.GetKey(KeyCode.A))
        {

            position.x = position.x - speed * Time.deltaTime;
            view.GetComponent<Animator>().SetBool("MovingLeft", true);
        }
        else
        {
            view.GetComponent<Animator>().SetBool("MovingLeft", false);
        }

            // The Vector2 converts to a Vector3 with z set to 0, so any depth on this object is
            // dropped.
            transform.position = position;

    }





}
