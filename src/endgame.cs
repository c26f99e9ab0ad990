/*
 * Ends a level when the player enters its trigger: it unlocks the configured PlayerPrefs key,
 * swaps the controls for the win screen, focuses that screen's first button, blurs the camera and
 * pauses time. NextLevel then restores time, stores the next build index and loads the Loading
 * scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class endgame : MonoBehaviour
{
    /// <summary>
    /// Stops a second trigger entry from repeating the unlock and pause.
    /// </summary>
    private bool endGame;
    public GameObject controls;
    public GameObject wingame;

    public UnityEngine.EventSystems.EventSystem eventPause;

    [Header("LEVELSeguinte")]
    public string DesbloqueoNivel;

    // Start is called before the first frame update
    void Start()
    {
        endGame = false;
    }

    public void NextLevel()
    {
        Time.timeScale = 1;
        Scene scene = SceneManager.GetActiveScene();
        PlayerPrefs.SetInt("CurrenteLevel", (scene.buildIndex + 1));
        SceneManager.LoadScene("Loading");
        PlayerPrefs.Save();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !endGame)
        {
            PlayerPrefs.SetInt(DesbloqueoNivel, 1);
            PlayerPrefs.Save();
            endGame = true;
            wingame.SetActive(true);
            controls.SetActive(false);

            eventPause.SetSelectedGameObject(wingame.GetComponentsInChildren<UnityEngine.UI.Button>()[0].gameObject);
            BoxBlur boxb = Camera.main.GetComponent<BoxBlur>();
            boxb.enabled = true;

            Time.timeScale = 0f;
        }
    }
}
