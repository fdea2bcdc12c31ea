/*
 * Switches the pause screen and a three-page how-to panel on and off by flipping each object's
 * active state. Most handlers pause time by setting timeScale to 0 while the panel they flip is
 * shown and set it back to 1 when hidden, so the result depends on that panel's state before the
 * call.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject howToPage1UI;

    public GameObject howToPage2UI;

    public GameObject howToPage3UI;

    public GameObject menuUI;

    public GameObject pauseUI;

    public void Toggle()
    { 
        howToPage1UI.SetActive(!howToPage1UI.activeSelf);
    }

    public void ActivatePage2()
    {
        // Hides page 1 when it is showing, then shows page 2; nothing here changes timeScale.
        Toggle();
        howToPage2UI.SetActive(true);
    }

    public void ActivatePage3()
    {
        // Both pages flip, so page 2 is expected to be showing and page 3 hidden.
        howToPage2UI.SetActive(!howToPage2UI.activeSelf);
        howToPage3UI.SetActive(!howToPage3UI.activeSelf);
    }

    public void ReturnFromPage2()
    {
        howToPage2UI.SetActive(!howToPage2UI.activeSelf);
        if (howToPage2UI.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

 

    public void BackToMenuFrom1()
    {
        menuUI.SetActive(!menuUI.activeSelf);
        howToPage1UI.SetActive(!howToPage1UI.activeSelf);
        if (howToPage1UI.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void BackToMenuFrom2()
    {
        menuUI.SetActive(!menuUI.activeSelf);
        howToPage2UI.SetActive(!howToPage2UI.activeSelf);
        if (howToPage2UI.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void BackToMenuFrom3()
    {
        // Unlike the other two returns, this one always shows the menu rather than flipping it.
        menuUI.SetActive(true);
        howToPage3UI.SetActive(!howToPage3UI.activeSelf);
        if (howToPage3UI.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void ReturnFromPage3()
    {
        howToPage3UI.SetActive(!howToPage3UI.activeSelf);
        if (howToPage3UI.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void TogglePause()
    {
        pauseUI.SetActive(!pauseUI.activeSelf);
        if (pauseUI.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
