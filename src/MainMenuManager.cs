/*
 * Moves between scenes by build index: the menu sits one before the game scene, so starting adds
 * one and returning subtracts one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{

    public GameObject creditsUI;

    public GameObject mainMenuUI;
 
    public void StartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {
        Debug.Log("We Quit the game");
        Application.Quit();
    }

    public void Credits()
    { creditsUI.SetActive(!creditsUI.activeSelf);}

    public void MainMenuUI()
    {
        // timeScale persists across scene loads, so a paused game would otherwise leave the menu
        // frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void BackToMainMenu()
    {
        mainMenuUI.SetActive(true);
        creditsUI.SetActive(false);
    }

}
