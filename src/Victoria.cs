/*
 * A bobbing win marker. When a block touches its trigger, the marker records the block's height.
 * If that height equals the stack count, is not zero and exceeds debugger, the marker turns green
 * and space logs a win. After 1.5 seconds apagar resets it to red.
 */
using UnityEngine;

public class Victoria : MonoBehaviour {

    GameObject tocando;
   
    public int pruebaAltura;
    public int apilados;
    public int debugger;

    public float speed;
    public float alturaRespectoACero;

    public bool locked;
    public bool ok;
    

    void Start() {
        locked = false;
        ok = false;
        debugger = 6;
        this.gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
    }

    void Update() 
    {
        // PingPong moves between 0 and 3, so y ranges from alturaRespectoACero to
        // alturaRespectoACero plus 3, at speed units per second.
        transform.position = new Vector2(transform.position.x, Mathf.PingPong(Time.time * speed, 3) + alturaRespectoACero);
        apilados = ControllerPila.contadorPila;
        
        // With debugger set to 6, the touching block needs idPila 6 or more, a height of 7 or
        // more. It must also be the top block, since its height must equal the stack count.
        if (pruebaAltura == apilados && locked == false && pruebaAltura != 0 && pruebaAltura > debugger)
        {
            this.gameObject.GetComponent<MeshRenderer>().material.color = Color.green;
            // locked becomes true later in this same frame, so this branch and its Invoke run once
            // until apagar clears the flag.
            Invoke("apagar", 1.5f);
            ok = true;
        }
        if (ok == true){
            this.gameObject.GetComponent<MeshRenderer>().material.color = Color.green;
            if (Input.GetKeyDown("space")){
                 Debug.Log("GANASTE !!!!");
            }
            locked = true;
        } 
    }

    public void apagar()
    {
        pruebaAltura = 0;
        locked = false;
        ok = false;
        this.gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // A collider without UnirObjetos throws here and leaves the recorded height unchanged.
        try
        {
            tocando = collision.gameObject;
            pruebaAltura = tocando.GetComponent<UnirObjetos>().idPila + 1; //el +1 es por que en getcomponent trae el id osea el index donde estaria y en la prueba que arriba estamos haciendo necesitamos el numero de objetos
        }
        catch (System.NullReferenceException)
        {

        }
    }

}
