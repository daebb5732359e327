/*
 * Loads the MainGame scene when the play action is invoked.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public void PlayGame()
    {
        Application.LoadLevel("MainGame");
    }
}
