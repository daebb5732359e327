/*
 * Switches the background music through static song flags that any code can raise. Each frame the
 * first raised flag, checked from song1 to song5LOSE, stops the player, lowers the other flags and
 * starts its track. Tracks 1 to 3 loop and tracks 4 and 5 play once. At the end of every Update
 * each flag is overwritten with its matching pista field.
 */
using UnityEngine;

public class MusicBox : MonoBehaviour {

    /// <summary>
    /// Static, so they can be set without a MusicBox reference, but any flag still set when Update
    /// ends is replaced by its pista value.
    /// </summary>
    public static bool song1=false;
    public static bool song2 = false;
    public static bool song3 = false;
    public static bool song4WIN = false;
    public static bool song5LOSE = false;

    //pistas
    public bool pista1 = false;
    public bool pista2 = false;
    public bool pista3 = false;
    public bool pista4 = false;
    public bool pista5 = false;

    public AudioClip track1;
    public AudioClip track2;
    public AudioClip track3;
    public AudioClip track4;
    public AudioClip track5;

    public AudioClip trackDefault;

    public AudioSource reproductor;
	
	void Start () {
        // The default track plays with whatever loop setting the AudioSource already has.
        reproductor.clip = trackDefault;
        reproductor.Play();
    }
	
	void Update () {

        if (song1 == true)
        {
            reproductor.loop = true;
            reproductor.Stop();
            song2 = false;
            song3 = false;
            song4WIN = false;
            song5LOSE = false;
            reproductor.clip = track1;
            reproductor.Play();
            // Clearing the pista makes it a one-shot trigger: the copy below lowers song1 again,
            // so the track starts once instead of restarting every frame.
            pista1 = false;
        }
        else if (song2 == true)
        {
            reproductor.loop = true;
            reproductor.Stop();
            song1 = false;
            song3 = false;
            song4WIN = false;
            song5LOSE = false;
            reproductor.clip = track2;
            reproductor.Play();
            pista2 = false;
        }
        else if (song3 == true)
        {
            reproductor.loop = true;
            reproductor.Stop();
            song2 = false;
            song1 = false;
            song4WIN = false;
            song5LOSE = false;
            reproductor.clip = track3;
            reproductor.Play();
            pista3 = false;
        }
        else if (song4WIN == true)
        {
            reproductor.loop = false;
            reproductor.Stop();
            song2 = false;
            song3 = false;
            song1 = false;
            song5LOSE = false;
            reproductor.clip = track4;
            reproductor.Play();
            pista4 = false;
        }
        else if (song5LOSE == true)
        {
            reproductor.loop = false;
            reproductor.Stop();
            song2 = false;
            song3 = false;
            song4WIN = false;
            song1 = false;
            reproductor.clip = track5;
            reproductor.Play();
            pista5 = false;
        }

        // For example, ticking pista2 raises song2 here, so track 2 starts next frame and pista2
        // is cleared, which lowers song2 the frame after.
        song1 = pista1;
        song2 = pista2;
        song3 = pista3;
        song4WIN = pista4;
        song5LOSE = pista5;
    }
}
