/*
 * A scene-wide instance that plays a "fade" trigger and then, after delay seconds of real time,
 * loads a named scene or quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeLevel : MonoBehaviour
{
    public static ChangeLevel Instance;
    [SerializeField] private float delay = 0.5f;
    [SerializeField] private GameObject fadeSprite;
    [SerializeField] private Animator anim;

    private void Awake()
    {
        Instance = this;
        fadeSprite.SetActive(true);
        // Each scene with this component starts with timeScale restored to 1.
        Time.timeScale = 1;
    }
    public void ChangeLoadLevel(string _level)
    {
        anim.SetTrigger("fade");
        StartCoroutine(LoadLevel(_level));
    }

    public void QuitGame()
    {
        anim.SetTrigger("fade");
        StartCoroutine(QuitGameRutine());
    }

    IEnumerator LoadLevel(string _level)
    {
        // A realtime wait still elapses while timeScale is 0, so the load happens even if the game
        // is paused.
        yield return new WaitForSecondsRealtime(delay);
        SceneManager.LoadScene(_level);
    }

    IEnumerator QuitGameRutine()
    {
        yield return new WaitForSecondsRealtime(delay);
        Application.Quit();
    }
}
