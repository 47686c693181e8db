/*
 * Keeps a static chance counter that survives scene loads, exposes the scene's component through
 * instance for other scripts such as Ndog, and rewrites the label after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChanceManager : MonoBehaviour
{
    public static int chance = 8;
    public static ChanceManager instance;
    public Text scoreText;
    public GameObject GameOverPanel;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        scoreText.text = "Chances : " + chance.ToString();
    }

    public void DecreaseChange()
    {
        chance--;
        scoreText.text = "Chances : " + chance.ToString();
    }

    public void TrueChange()
    {
        chance++;
        scoreText.text = "Chances : " + chance.ToString(); ;
    }

    public void IncreaseChange()
    {
        chance += 3;
        scoreText.text = "Chances : " + chance.ToString(); ;
    }

    public void WinChange()
    {
        chance += 3;
        scoreText.text = "Chances : " + chance.ToString(); ;
    }

    private void Update()
    {
        // Checked every frame, so the game-over panel opens as soon as a change leaves exactly
        // zero chances.
        if (chance == 0)
        {
            GameOverPanel.gameObject.SetActive(true);
        }
    }

}
