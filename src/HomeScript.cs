/*
 * Menu buttons switch scenes; PlayGame also resets the static score, chances and level, which the
 * next scene's managers read when they start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeScript : MonoBehaviour
{
    public void HowToPlay()
    {
        SceneManager.LoadScene("HTPScene");
    }
    public void PlayGame()
    {
        SceneManager.LoadScene("Level1_5"); 
        ScoreManager.score = 0;
        ChanceManager.chance = 8;
        LevelManager.level = 1;
    }
    public void AboutDev()
    {
        SceneManager.LoadScene("CreditScene"); 
    }
    public void BackToHome()
    {
        SceneManager.LoadScene("HomeScene");
    }
}
