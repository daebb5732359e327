/*
 * Runs the pause panel. A death reported through PlayerDie's static event shows the panel as Game
 * Over and wires the shared button to restart the scene. The pause button shows the panel and
 * wires the same button to resume. Both freeze time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayController : MonoBehaviour
{
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private Button restartGameButton;
    [SerializeField] private Text pauseText;
    private int meters;

    
    void Start()
    {
        pausePanel.SetActive(false);
    }


    private void OnEnable() 
    {
        PlayerDie.endGame += PlayerDieEndTheGame; 
    }

    private void OnDisable() {
        PlayerDie.endGame -= PlayerDieEndTheGame;
    }

    private void PlayerDieEndTheGame()
    {

        pauseText.text = "Game Over";

        pausePanel.SetActive(true);
        // Removing the old listeners first stops the button from also running the action wired by
        // an earlier pause or death.
        restartGameButton.onClick.RemoveAllListeners();
        restartGameButton.onClick.AddListener(() => RestarGame());
        Time.timeScale = 0;
    }

    public void PauseButton()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        restartGameButton.onClick.RemoveAllListeners();
        restartGameButton.onClick.AddListener(() => ResumeGame());
    }

    public void GoToMenu()
    {
        // Time is restored before loading because timeScale carries across scene loads, and the
        // new scene would otherwise start frozen.
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    public void RestarGame()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainGame");
    }
}
