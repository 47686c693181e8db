using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    float time;
    float second;
    [SerializeField] public Image FillImage;
    
    // Start is called before the first frame update
    void Start()
    {
        // Fill runs over 5 seconds while the home scene loads at 3, so the bar shows about 60%.
        second = 5f;
        Invoke("LoadGame", 3.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // Stops growing time once it reaches second, where fillAmount is 1.
        if(time < second)
        {
            time += Time.deltaTime;
            FillImage.fillAmount = time / second;
        }
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("HomeScene");
    }
}
