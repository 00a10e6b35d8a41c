/*
 * Fades the screen out, loads a scene after 0.23 seconds, and resets the fade when a scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class FadeScript : MonoBehaviour
{

    private Animator fadeAnimator;
    public static FadeScript Instance;

    void Awake()
    {
        Instance = this;
        fadeAnimator = GetComponent<Animator>();
    }

    void OnLevelWasLoaded()
    {
        fadeAnimator.SetInteger("FadeState", 0);
    }

    // Use this for initialization
    void Start()
    {
        fadeAnimator.SetInteger("FadeState", 0);
    }
    public void LevelLoader(string levelName)
    {
        GameController.currentScreen = Screens.Fade;
        fadeAnimator.SetInteger("FadeState", 1);
        GameController.Instance.RemoveAllPopUps();
        // Cancels any pending load, so repeated calls load only the last requested scene.
        StopAllCoroutines();
        StartCoroutine(LoadLevel(levelName));

    }
    IEnumerator LoadLevel(string levelName)
    {
        // Scaled time: the wait does not finish while Time.timeScale is 0.
        yield return new WaitForSeconds(0.23f);
        SceneManager.LoadScene(levelName);
    }
}
