/*
 * Wires two menu buttons: play loads the scene at build index 1, and quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class trashloadgame : MonoBehaviour
{

    [SerializeField]
    private Button      play;

    [SerializeField]
    private Button      quit;

    private void        Start()
    {
        play.onClick.AddListener(() =>
        {
            SceneManager.LoadScene(1);
        });
        quit.onClick.AddListener(() =>
        {
            // Application.Quit does nothing in the Unity editor.
            Application.Quit();
        });
    }
}
