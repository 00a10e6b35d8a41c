/*
 * Shows the level's progress as one star image matching the current star count and a bar filled by
 * the share of collected objectives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    //NOTE: Singleton
    public static ProgressBar Instance;

    public Image progressBar;
    public Image starImage;
    public List<GameObject> stars;

    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
    }

    public void UpdateProgress() {
        foreach (var item in stars) {
            item.SetActive(false);
        }

        // Only one star object stays visible; a count outside 0 to 3 leaves them all hidden.
        if (ResultScreen.CalculateStars() == 0) {
            stars[0].SetActive(true);
        } else if (ResultScreen.CalculateStars() == 1) {
            stars[1].SetActive(true);
        } else if (ResultScreen.CalculateStars() == 2) {
            stars[2].SetActive(true);
        } else if (ResultScreen.CalculateStars() == 3) {
            stars[3].SetActive(true);
        }

        // For 3 of 4 objectives collected, the bar fills to 0.75.
        progressBar.fillAmount = (float)LevelController.collectedObjectives / (float)LevelController.totalObjectives;
    }

}
