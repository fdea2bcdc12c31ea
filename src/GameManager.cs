/*
 * Holds the shared game-over state and the win and lose screens. GameIsOver is a static flag that
 * other scripts read to stop their loops; it is set at once when the game ends, while the screen
 * appears two seconds later and pauses time. CheckGameOver ends the game when a tower reaches nine
 * levels, as a win for the tower tagged Player and a loss otherwise; pressing E forces a loss. The
 * retry methods hide the screen, restoring time and clearing the flag, before reloading the active
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum gameStatus { play, gameOver, win }
public class GameManager : Singleton<GameManager>
{

    [SerializeField] gameStatus currentState;

    [SerializeField] public static bool GameIsOver;

    private PlayerTower tower;

    private GameObject winner;

    public GameObject gameOverWinUI;

    public GameObject gameOverLoseUI;

    public GameObject howToUI;

    // Start is called before the first frame update
    void Start()
    {
        GameIsOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameIsOver == true)
        {
            return;
        }

        if (Input.GetKeyDown("e"))
        {
            GameIsOver = true;
            StartCoroutine(endGameLose());
        }

    }


    public gameStatus gameStatus { get { return this.currentState; } }


    public void CheckGameOver(PlayerTower tower)
    {
        // The !GameIsOver test keeps a second tower that reaches nine levels from ending the game
        // again.
        if (tower.LevelsInWorldList.Count >= 9 && !GameIsOver)
        {
            // A tower with none of the three tags leaves the game running.
            if (tower.tag == "LeftTower")
            {
                GameIsOver = true;
                winner = tower.tower;
                StartCoroutine(endGameLose());
                Debug.Log("Left wins" + winner);

            }
            else if (tower.tag == "RightTower")
            {
                GameIsOver = true;
                winner = tower.tower;
                Debug.Log("Right wins");
                StartCoroutine(endGameLose());

            }
            else if (tower.tag == "Player")
            {
                GameIsOver = true;
                winner = tower.tower;
                Debug.Log("Player wins");
                StartCoroutine(endGameWin());


            }
        }
    }

    IEnumerator endGameLose()
    {
        yield return new WaitForSeconds(2f);
        // Flips the screen; GameIsOver, set before the wait, keeps a second call from starting.
        gameOverLoseUI.SetActive(!gameOverLoseUI.activeSelf);
        if (gameOverLoseUI.activeSelf)
        {
            Time.timeScale = 0;
            GameIsOver = true;
        }
        else
        {
            Time.timeScale = 1;
            GameIsOver = false;
        }
    }

    /// <summary>
    /// Flips the lose screen; called while it is shown, this hides it, sets timeScale back to 1 and
    /// clears GameIsOver.
    /// </summary>
    public void endGameLoseRetry() {
      gameOverLoseUI.SetActive(!gameOverLoseUI.activeSelf);
        if (gameOverLoseUI.activeSelf)
        {
            Time.timeScale = 0;
            GameIsOver = true;
        }
        else
        {
            Time.timeScale = 1;
            GameIsOver = false;
        }
    }

    IEnumerator endGameWin()
    {
        yield return new WaitForSeconds(2f);
        gameOverWinUI.SetActive(!gameOverWinUI.activeSelf);
        if (gameOverWinUI.activeSelf)
        {
            Time.timeScale = 0;
            GameIsOver = true;
        }
        else
        {
            Time.timeScale = 1;
            GameIsOver = false;
        }
    }

    /// <summary>
    /// Win-screen counterpart of endGameLoseRetry, used by RetryFromWin.
    /// </summary>
    public void endGameLoseWin()
    {
        gameOverWinUI.SetActive(!gameOverWinUI.activeSelf);
        if (gameOverWinUI.activeSelf)
        {
            Time.timeScale = 0;
            GameIsOver = true;
        }
        else
        {
            Time.timeScale = 1;
            GameIsOver = false;
        }
    }

    public void HowTo()
    {
        howToUI.SetActive(true);
    }

 

    public void RetryFromWin()
    {
        Debug.Log("Clicked retry");
        endGameLoseWin();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// The flag is static and timeScale is global, so reloading the scene resets neither;
    /// endGameLoseRetry restores both first.
    /// </summary>
    public void RetryFromLose()
    {
        Debug.Log("Clicked retry");
        endGameLoseRetry();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }



}
