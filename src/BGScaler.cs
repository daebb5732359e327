/*
 * Sizes the object to the main camera's orthographic view once at startup.
 */
using UnityEngine;

public class BGScaler : MonoBehaviour
{

    public float ancho, alto;

    void Start()
    {
        float height = Camera.main.orthographicSize * 2f;
        // Height is twice orthographicSize: size 5 with ancho/alto of 16/9 gives a height of 10
        // and a width of about 17.8.
        float width = height * ancho / alto;
        if(this.gameObject.name == "Background")
        {
            this.transform.localScale = new Vector3(width, height, 0);
        }
        else
        {
            this.transform.localScale = new Vector3(width + 3, 5, 0);
        }

    }

}
