/*
 * A rotating block. On contact with a Pila-tagged object it attaches to that object, turns green
 * and freezes. It then records the current stack count as its idPila, stores itself in that slot
 * of ControllerPila's array and increments the count. Contact with anything else plays its
 * Destroyed animation, freezes it and destroys it after tiempoDestruir. RomperObj and Victoria
 * read the recorded idPila.
 */
using UnityEngine;

public class UnirObjetos : MonoBehaviour
{
    public GameObject selfObject;
    public GameObject tocando;
    public GameObject child;

    GameObject controller;

    public bool joined;
    public bool stopped;
    public int idPila;

    public float tiempoDestruir = 1;

    public Animator selfAnim;

    // Start is called before the first frame update
    void Start() {
        selfObject = this.gameObject;
        selfAnim = child.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {
        
        if(!joined){
            if(!stopped) {
                Rotar();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision){
        // Once joined, the block ignores later collisions, so it is registered in the stack only
        // once.
        if(!joined){
            tocando = collision.collider.gameObject;

            if(tocando.CompareTag("Pila")) {
                selfAnim.SetBool("Pegado", true);
                selfObject.transform.SetParent(tocando.transform);
                selfObject.GetComponent<MeshRenderer>().material.color = Color.green;
                // Kinematic with every constraint frozen, the block stays fixed on the stack. The
                // breaking code undoes both settings so it can fall.
                selfObject.GetComponent<Rigidbody2D>().isKinematic = true;
                selfObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                joined = true;

                //acumular los objetos en la pila
                idPila = ControllerPila.contadorPila;
                controller = GameObject.FindWithTag("PilaController");
                controller.GetComponent<ControllerPila>().arr[idPila] = selfObject;
                ControllerPila.contadorPila++;
            }
            else
            {
                selfAnim.SetBool("Destroyed", true);
                Destroy(selfObject, tiempoDestruir);
                stopped = true;
                // The block stops rotating and freezes in place while its destroy delay runs.
                selfObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                child.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
    }

    // PARA ROTAR
    public void Rotar()
    {
        this.transform.Rotate(0, 0, 1);
    }
}
