/*
 * Counts down a death timer while filling a slider from 0 to deathTimer. When the timer runs out
 * it raises the static endGame event and destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDie : MonoBehaviour
{
    public delegate void EndGame();
    public static event EndGame endGame;
    public float deathTimer = 10f;
    public Slider slider;

    private float currentTime;
    // Start is called before the first frame update
    void Start()
    {
        currentTime = deathTimer;
        slider.maxValue = deathTimer;
        slider.value = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime -= Time.deltaTime;
        slider.value += Time.deltaTime;
        if(currentTime <= 0)
        {
            PlayerDiedEndGame();
        }
    }

    private void PlayerDiedEndGame()
    {
        // Raising is skipped when nothing is subscribed, for example when no GameplayController is
        // enabled.
        if(endGame != null)
        {
            endGame();
        }

        // Once the object is destroyed Update stops, so the event is raised only once.
        Destroy(this.gameObject);
    }

}
