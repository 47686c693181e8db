using UnityEngine;
using UnityEngine.UI;

public class SaveLoadHighscore : MonoBehaviour
{
    public Text highscore;

    // Start is called before the first frame update
    void Start()
    {
        highscore.text = "HighScore = " + LoadHighscore().ToString();
    }

    public static int LoadHighscore()
    {
        int h = 0;
        // A missing key is created as 0 and 0 is returned.
        if (!PlayerPrefs.HasKey("highscore"))
        {
            PlayerPrefs.SetInt("highscore", 0);
        }
        else
        {
            h = PlayerPrefs.GetInt("highscore");
        }
        return h;
    }

    /// <summary>
    /// Keeps the higher of score and the stored value; with no key it only creates it.
    /// </summary>
    public static void SaveHighScore(int score)
    {
        int s = 0;
        if (!PlayerPrefs.HasKey("highscore"))
        {
            PlayerPrefs.SetInt("highscore", 0);

            return;
        }
        s = PlayerPrefs.GetInt("highscore");
        if (score > s)
        {
            PlayerPrefs.SetInt("highscore", score);
        }
    }
}
