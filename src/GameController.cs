/*
 * Runs a twelve-card memory match against a countdown. Start builds the cells under Parent, each
 * named by its index, then fills PickedSprite with two copies of the first six ObjectSprite
 * entries and shuffles RandomCellValue, so cell i shows PickedSprite[RandomCellValue[i]].
 * DetectClick reveals up to two cards and schedules Detect, which keeps a pair or flips it back.
 * Update drains the timer until a win sets CheckWon, and six pairs load the next scene.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    int TotalCells = 12;
    public List<Sprite> PickedSprite = new List<Sprite>();
    public List<int> RandomCellValue = new List<int>();
    public string FirstMemorySpriteName;
    public string SecondMemorySpriteName;
    public Sprite CellBg;
    private int FirstCellPosVal;
    private int SecondCellPosVal;
    private  bool FirstClick;
    private bool SecondClick;
    private float timerval = 15;
    private int WinCellCount;
    public TextMeshProUGUI TimerUi;
    public GameObject GameOverPanel;
    public GameObject CellPrefab;
    public GameObject Parent;
    public Sprite[] ObjectSprite;
    private bool CheckWon;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < TotalCells; i++)
        {
            GameObject CellInstance = Instantiate(CellPrefab);
            CellInstance.transform.SetParent(Parent.transform);
            CellInstance.transform.localScale = new Vector3(1, 1, 1);
            // DetectClick parses this name back as the child index, so it must match the order of
            // the cells under Parent.
            CellInstance.gameObject.name = i.ToString();

            ButtonListener(CellInstance);

            RandomCellValue.Add(i);
        }
        CollectingSpriteToCells();
    }
    public void CollectingSpriteToCells()
    {
        int pickOne = 0;
        for (int i = 0; i < TotalCells; i++)
        {
            // Restarts at the midpoint: for 12 cells pickOne runs 0..5 twice, giving each sprite
            // exactly two cells, so ObjectSprite needs at least six entries.
            if (i == TotalCells / 2)
            {
                pickOne = 0;
            }
            PickedSprite.Add(ObjectSprite[pickOne]);
            pickOne++;
        }
        RandomNumberGenerator();
    }
    public void RandomNumberGenerator()
    {
        // Sorting by fresh GUIDs gives a random permutation of 0..11, which maps each cell to a
        // slot in PickedSprite.
        RandomCellValue = RandomCellValue.OrderBy(RandomVal => System.Guid.NewGuid()).ToList();
    }

    void ButtonListener(GameObject CellInstance)
    {
        CellInstance.GetComponent<Button>().onClick.AddListener(DetectClick);
    }
    public void DetectClick()
    {
        if (FirstClick == false)
        {

            FirstCellPosVal = int.Parse(EventSystem.current.currentSelectedGameObject.name);
            FirstClick = true;

            Parent.transform.GetChild(FirstCellPosVal).GetComponent<Image>().sprite = PickedSprite[RandomCellValue[FirstCellPosVal]];

            Debug.Log("the click has been done " + EventSystem.current.currentSelectedGameObject.name);

            FirstMemorySpriteName = Parent.transform.GetChild(FirstCellPosVal).GetComponent<Image>().sprite.name;

            // Disabling the button keeps the same card from being chosen again as the second
            // click.
            Parent.transform.GetChild(FirstCellPosVal).GetComponent<Button>().enabled = false;
        }
        else if (SecondClick == false)
        {
            SecondCellPosVal = int.Parse(EventSystem.current.currentSelectedGameObject.name);
            SecondClick = true;

            Parent.transform.GetChild(SecondCellPosVal).GetComponent<Image>().sprite = PickedSprite[RandomCellValue[SecondCellPosVal]];

            Debug.Log("the click has been done " + EventSystem.current.currentSelectedGameObject.name);

            SecondMemorySpriteName = Parent.transform.GetChild(SecondCellPosVal).GetComponent<Image>().sprite.name;

            Parent.transform.GetChild(SecondCellPosVal).GetComponent<Button>().enabled = false;

            // Both flags stay true until Detect runs 0.4 seconds later, so clicks in between are
            // ignored and the second card stays visible.
            Invoke("Detect", 0.4f);
        }
    }
    void Detect()
    {
        // Pairs are judged by sprite name; matched cells keep their buttons disabled and stay face
        // up.
        if (FirstMemorySpriteName == SecondMemorySpriteName)
        {
            FirstClick = false;
            SecondClick = false;

            Debug.Log("matched");

            WinCellCount++;
            // Each pair adds five seconds; with 12 cells, the sixth pair wins.
            timerval += 5;
            if (WinCellCount == TotalCells / 2)
            {
                Debug.Log("You won the game");
                CheckWon = true;

                SceneManager.LoadScene("Level1_5");
                ScoreManager.instance.AddBonusScore();
            }
        }
        else
        {
            Debug.Log("not matched");
            FirstClick = false;
            SecondClick = false;

            Parent.transform.GetChild(FirstCellPosVal).GetComponent<Image>().sprite = CellBg;
            Parent.transform.GetChild(SecondCellPosVal).GetComponent<Image>().sprite = CellBg;

            Parent.transform.GetChild(FirstCellPosVal).GetComponent<Button>().enabled = true;
            Parent.transform.GetChild(SecondCellPosVal).GetComponent<Button>().enabled = true;
        }
    }
    void Update()
    {
        if (CheckWon == false)
        {
            timerval -= Time.deltaTime;
            TimerUi.text = "Time:" + timerval.ToString("0");
            // This stays true on every later frame, so the panel is set active again each frame
            // until the scene changes.
            if (timerval < 0)
            {
                TimerUi.text = "Time:0";

                GameOverPanel.SetActive(true);
                // Expects the panel's second child to carry a TextMeshProUGUI.
                GameOverPanel.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "You Lose";
            }
        }
    }
    public void RestartGame()
    {
        SceneManager.LoadScene("HomeScene");
    }
}
