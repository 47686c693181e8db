/*
 * Runs the egg-cracking round: each Pecah click draws one remaining entry from monster, shows that
 * gambar sprite and disables the egg. Every click costs a chance; the benar sprite refunds it and
 * adds score, chanceMonster adds three, and pointMonster adds bonus score. Finding three benar
 * sprites resets the eggs and advances the level, and five such rounds load the bonus scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Ndog : MonoBehaviour
{
    /// <summary>
    /// Values index into gambar, so it needs at least six sprites; there is one entry per egg.
    /// </summary>
    private List<int> monster = new List<int> { 0, 0, 0, 1, 2, 3, 4, 5, 4, 2, 1, 3 };
    public Sprite[] gambar;
    public Sprite[] Egg;
    public static System.Random rnd = new System.Random();
    public List<Button> ndog;

    public Sprite benar;
    public Sprite chanceMonster;
    public Sprite pointMonster;

    Image _image;
    Button _button;

    int TrueMonster = 3;
    int gantilevel = 5;
    int level = 1;
    public int score;
    public GameObject GameOverPanel;

    public void Pecah()
    {
        GameObject ButtonRef = EventSystem.current.currentSelectedGameObject.gameObject;

        _button = ButtonRef.GetComponent<Button>();
        _image = ButtonRef.GetComponent<Image>();

        int random = rnd.Next(0, monster.Count);
        _image.sprite = gambar[monster[random]];

        // Removing the drawn value shrinks the pool, so the twelve eggs draw without replacement.
        monster.Remove(monster[random]);
        ChanceManager.instance.DecreaseChange();

        if (benar == _image.sprite)
        {
            ScoreManager.instance.AddPoint();
            TrueMonster--;
            // Cancels the chance spent above, so a correct egg costs nothing net, while a
            // chanceMonster nets plus two.
            ChanceManager.instance.TrueChange();
            Debug.Log("TrueMonster = " + TrueMonster.ToString());
            score += 10;

        }
        else if (chanceMonster == _image.sprite)
        {
            ChanceManager.instance.IncreaseChange();
        }
        else if (pointMonster == _image.sprite)
        {
            ScoreManager.instance.AddBonusPoint();
            score += 5;
        }

        _button.interactable = false;

        if (TrueMonster == 0)
        {
            Restart();
            gantilevel--;
            LevelManager.instance.AddLevel();
            level++;
            ChanceManager.instance.WinChange();
        }

        if (gantilevel == 0)
        {
            SceneManager.LoadScene("LevelBonus");
            ScoreManager.instance.AddBonusLevel();
        }
    }

    private void Restart()
    {
        for (int i = 0; i < 12; i++)
        {

            monster = new List<int> { 0, 0, 0, 1, 2, 3, 4, 5, 4, 2, 1, 3 };
            TrueMonster = 3;

            // Picks one of Egg[0..8], so Egg needs at least nine sprites.
            int random = rnd.Next(0, 9);

            _button = ndog[i].GetComponent<Button>();
            _image = ndog[i].GetComponent<Image>();

            _image.sprite = Egg[random];

            _button.interactable = true;

        }


    }
}
