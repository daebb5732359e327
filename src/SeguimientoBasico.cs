/*
 * Keeps this object on padre's position, snapping there at start and again every frame.
 */
using UnityEngine;

public class SeguimientoBasico : MonoBehaviour
{
    public GameObject padre;

    void Start()
    {
        gameObject.transform.position = padre.transform.position;
    }

    void Update()
    {
        gameObject.transform.position = padre.transform.position;
    }
}
