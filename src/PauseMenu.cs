/*
 * Handles pause-menu buttons by code: 0 shows the menu and freezes game time, 1 hides it and
 * resumes, and 2, 3 and 4 load build scenes 2, 0 and 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public GameObject Menu;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPauseMenuCoutinueRestartExit(int nm)
    {
        if (nm == 0)
        {
            Menu.SetActive(true);
            // Every other code sets timeScale back to 1 first, so a newly loaded scene does not
            // start frozen.
            Time.timeScale = 0;
        }

        if(nm==1)
        {
            Time.timeScale = 1;
            Menu.SetActive(false);
        }

        if(nm==2)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene(2);
        }

        if(nm==3)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene(0);
        }

        if(nm==4)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        }
    }
}
