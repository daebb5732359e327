/*
 * Scrolls the renderer's main texture sideways every frame, starting from its current offset, so
 * the background appears to move continuously.
 */
using UnityEngine;

public class BGLooper : MonoBehaviour
{

    Material mat;
    [SerializeField] public float speed = 0.1f;
    Vector2 offset = Vector2.zero;

    void Start ()
    {
        mat = GetComponent<Renderer> ().material;
        offset = mat.GetTextureOffset ("_MainTex");
    }

    void Update ()
    {
        offset.x += speed * Time.deltaTime;
        mat.SetTextureOffset ("_MainTex", offset);
    }
}
