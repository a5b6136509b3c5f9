/*
 * Escape quits from scene 0 and otherwise returns to it. Buttons load a scene by index after
 * playing a click sound.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour

{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                Application.Quit();
            }
            else
            {
                SceneManager.LoadScene(0);
            }
        }
    }

    public void SceneLoader(int index)
    {
        RuntimeManager.PlayOneShot("event:/Buttons");
        // Undoes any pause so the loaded scene runs.
        Time.timeScale = 1f;
        SceneManager.LoadScene(index);
    }
}
