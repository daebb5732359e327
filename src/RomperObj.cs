/*
 * A rotating projectile that stops and breaks on its first collision. If it hits a Pila-tagged
 * block, it breaks that block and every block stored above it in ControllerPila's array, and cuts
 * the static stack count down to the hit block's slot.
 */
using UnityEngine;

public class RomperObj : MonoBehaviour
{
    public GameObject selfObject;
    public GameObject tocando;
    public GameObject child;

    GameObject controller;

    public bool touched;

    int idPila;
    int lengthPila;

    public static GameObject current;

    public float tiempoDestruir = 1;
    public bool stopped;

    public Animator selfAnim;

    // Start is called before the first frame update
    void Start()
    {
        selfObject = this.gameObject;
        selfAnim = child.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        if (touched == false) {
            if(!stopped)
            {
                Rotar();
            }
        }
    }

    /// <summary>
    /// The touched flag makes only the first collision count. Contacts during the destroy delay are
    /// ignored.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision) {
        
        if(touched == false) {
            selfAnim.SetBool("Touch", true);

            touched = true;
            stopped = true;
            tocando = collision.collider.gameObject;
            controller = GameObject.FindWithTag("PilaController");

            // A NullReferenceException, for example from a Pila object without UnirObjetos,
            // abandons the breaking, but the self-destroy below still runs.
            try {
                if(tocando.CompareTag("Pila")) {
                
                    idPila = tocando.GetComponent<UnirObjetos>().idPila;
                    lengthPila = ControllerPila.contadorPila;

                    Destroy(selfObject, 2f);

                    // Example: with 5 stacked blocks and a hit on slot 2, slots 2, 3 and 4 break
                    // and the count becomes 2.
                    for(int i = idPila; i < lengthPila; i++) {
                        Break(i);
                    }
                    // Min keeps the count from rising when the hit block's slot is not below the
                    // current count.
                    ControllerPila.contadorPila = Mathf.Min(idPila, lengthPila);
                }
            }
            catch (System.NullReferenceException) {
            }
            Destroy(selfObject, tiempoDestruir);
        }
    }

    void Break(int idPila) {
        try {
            // Each slot is caught separately, so a null slot skips only that index and not the
            // rest of the loop. The break releases the body, schedules destruction after the
            // block's own tiempoDestruir and starts its Destroyed animation.
            GameObject obj = controller.GetComponent<ControllerPila>().arr[idPila];

            obj.GetComponent<Rigidbody2D>().isKinematic = false;
            obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            Destroy(obj, obj.GetComponent<UnirObjetos>().tiempoDestruir);
            obj.GetComponent<UnirObjetos>().child.GetComponent<Animator>().SetBool("Destroyed", true);
        }
        catch (System.NullReferenceException) {
        }
    }

    public void Rotar() {
        transform.Rotate(0, 0, 1);
    }
}
