/*
 * Keeps the stack of joined blocks as a static count plus an array of block objects by slot, and
 * lets the E key knock off the topmost block.
 */
using UnityEngine;

public class ControllerPila : MonoBehaviour {
    public static int contadorPila = 0;
    public int monitor = 0;
    void Start() {
        // Resetting here clears the static count left over from an earlier load of the scene.
        contadorPila = 0;
    }

    void Update() {
        monitor = contadorPila;

        if(Input.GetKeyDown(KeyCode.E) && contadorPila > 0) {
            // The top block sits at slot count minus one, because each block is stored at the
            // count before it is incremented.
            Break(contadorPila - 1);
        }
    }

    void Break(int idPila) {
        GameObject obj = arr[idPila];

        contadorPila--;
        obj.GetComponent<Rigidbody2D>().isKinematic = false;
        obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Destroy(obj, obj.GetComponent<UnirObjetos>().tiempoDestruir);
        obj.GetComponent<UnirObjetos>().child.GetComponent<Animator>().SetBool("Destroyed", true);
    }

    public GameObject[] arr = new GameObject[75];
}
