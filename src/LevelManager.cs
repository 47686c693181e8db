/*
 * Shows a static level counter that survives scene loads; AddLevel raises it and refreshes the
 * label, and PlayGame resets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static int level = 1;
    public static LevelManager instance;
    public Text scoreText;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        scoreText.text = "Level : " + level.ToString();
    }

    public void AddLevel()
    {
        level++;
        scoreText.text = "Level : " + level.ToString();
    }
}
