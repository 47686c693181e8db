/*
 * Holds a static score that survives scene loads and a per-scene instance for other scripts; each
 * add method raises the total, and for ordinary and bonus points it is passed to
 * SaveLoadHighscore.SaveHighScore.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public TextMeshProUGUI EndText;

    public static int score;
    public static ScoreManager instance;


    public Text scoreText;
    

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        scoreText.text = "Score : " + score.ToString() + " Poin";
    }

    /// <summary>
    /// Passes the running total to SaveHighScore, which keeps it where it beats the stored value.
    /// </summary>
    public void AddPoint()
    {
        score += 10;
        scoreText.text = "Score = " + score.ToString() + " Point";

        SaveLoadHighscore.SaveHighScore(score);
        
    }

    public void AddBonusPoint()
    {
        score += 5;
        scoreText.text = "Score = " + score.ToString() + " Point";

        
        SaveLoadHighscore.SaveHighScore(score);

    }

    /// <summary>
    /// Neither bonus method passes the total to SaveHighScore, and AddBonusScore also leaves the
    /// label unchanged.
    /// </summary>
    public void AddBonusLevel()
    {
        score += 100;
        scoreText.text = "Score = " + score.ToString() + " Point";
    }
    public void AddBonusScore()
    {
        score += 100;

    }

    public void RestartGame()
    {
        SceneManager.LoadScene("HomeScene"); 
    }

    public void End()
    {
        // Shows the current static total on the end screen.
        EndText.text = "Score = " + score.ToString() + " Point";
    }



}
