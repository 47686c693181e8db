/*
 * Pages through tutorial objects: Next and Previous move index within 0..Length-1, deactivate
 * every page and activate the one at index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Switch : MonoBehaviour
{
    public GameObject[] tutorial;
    int index;
    // Start is called before the first frame update
    void Start()
    {
        index = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Clamps to the last tutorial page.
        if (index >= tutorial.Length)
        {
            index = tutorial.Length - 1;
        }
        else if (index < 0)
        {
            index = 0;
        }

        // Keeps the first page visible while index is 0, since Start only sets the index and
        // activates nothing.
        if (index == 0)
        {
            tutorial[0].gameObject.SetActive(true);
        }
    }

    public void Next()
    {
        index++;
        if (index >= tutorial.Length)
        {
            // Example with three pages: Next at index 2 gives 3, which is clamped back to 2, so
            // the last page stays.
            index = tutorial.Length - 1;
        }
        for (int i = 0; i < tutorial.Length; i++)
        {
            tutorial[i].gameObject.SetActive(false);
            tutorial[index].gameObject.SetActive(true);
        }

        Debug.Log(index);
    }

    public void Previous()
    {
        index--;
        if (index < 0)
        {
            index = 0;
        }
        for (int i = 0; i < tutorial.Length; i++)
        {
            tutorial[i].gameObject.SetActive(false);
            tutorial[index].gameObject.SetActive(true);
        }

        Debug.Log(index);

    }
}
