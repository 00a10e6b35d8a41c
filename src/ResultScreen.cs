/*
 * Builds the end-of-level result screen. Awake scores the level in stars, saves any improvement,
 * and sets the labels and the controls animation. It then starts the ShowStars sequence and
 * reports the result to analytics and the toy collection. Start hides the claw, obstacles and
 * touch input behind the screen. The static stars and isActive fields expose the last result and
 * whether the screen is up; isActive holds from Awake until OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;

public class ResultScreen : MonoBehaviour {
	public Text textObjective;
	public Text textCurLevel;
	public Text textResult;

	public GameObject controls, star1, star2, star3;
	public static int stars = 0;
	public static bool isActive = false;

	public GameObject objectiveToysHolder, additionalToysHolder, resultPointsHolder;

	void Awake(){
		stars = 0;
		isActive = true;
		// Stars must be computed before SaveResultData and ShowStars, because both read the static
		// field.
		stars = CalculateStars();

		SaveResultData();

		textCurLevel.text = "Level " + (GameController.currentLevel+1).ToString();
		if (stars > 0){
			textResult.text = "COMPLETED";
		}else{
			textResult.text = "FAILED";
			textResult.color = new Color(255, 0, 0, 255);
		}

		Animator anim = controls.GetComponent<Animator>();
		if (stars > 0){
			anim.SetInteger("State", 1);
		}else{
			anim.SetInteger("State", 2);
		}
		StartCoroutine(ShowStars());

		AnalyticsController.ResultScreen(stars);

        ToyCollection.UpdateCollection(stars);
    }

    void Start()
    {
        Claw.Instance.gameObject.SetActive(false);

        GameObject obstacles = GameObject.Find("Obstacles");
        obstacles.SetActive(false);

        GameObject touchHolder = GameObject.Find("TouchHolder");
        touchHolder.SetActive(false);
    }

	/// <summary>
	/// Counts missing objectives. With 5 in total, 3 collected gives 1 star, 4 gives 2, 5 gives 3,
	/// and fewer than 3 gives 0. With only 2 objectives, collecting none matches total-2 and still
	/// gives 1 star.
	/// </summary>
	public static int CalculateStars(){
		int newStars = 0;
		if (LevelController.collectedObjectives == LevelController.totalObjectives-2){
			newStars = 1;
		}else if (LevelController.collectedObjectives == LevelController.totalObjectives-1){
			newStars = 2;
		}else if (LevelController.collectedObjectives == LevelController.totalObjectives){
			newStars = 3;
		}
		return newStars;
	}

	void SaveResultData ()
	{
		// Only a better result is written, and the totals change by the difference. For example,
		// with 1 star stored and 3 earned now, a totalStars of 10 becomes 10 - 1 + 3 = 12, and the
		// stage sum also rises by 2.
		int curStars = GameController.data["stages"][GameController.currentStage] ["levels"][GameController.currentLevel]["stars"].AsInt;
		if (stars > curStars) {
			GameController.data["totalStars"] = (GameController.data["totalStars"].AsInt - curStars + stars).ToString();
			GameController.data["stages"][GameController.currentStage]["stars"] = (GameController.data["stages"][GameController.currentStage]["stars"].AsInt - curStars + stars).ToString();
			GameController.data["stages"][GameController.currentStage]["levels"][GameController.currentLevel]["stars"] = stars.ToString();

			// LOCKING/UNLOCKING LEVELS
			if (GameController.currentLevel < 11){
				// A failed result never unlocks a level, since stars must exceed the stored count.
				// No level is unlocked from index 11 on, and in stage 4, finishing level 0 leaves
				// level 1 locked.
				GameController.data["stages"][GameController.currentStage]["levels"][GameController.currentLevel+1]["locked"] = "n";
				if (GameController.currentStage == 4 && GameController.currentLevel == 0){
					GameController.data["stages"][GameController.currentStage]["levels"][GameController.currentLevel+1]["locked"] = "y";
				}
			}
		}
	}

	public IEnumerator ShowStars(){
        if (stars > 0)
        {
            SoundEffects.Instance.ResultSound();
        }else{
            SoundEffects.Instance.ResultFailedSound();
            // A failed level also stops the game controller's music source.
            GameController.Instance.GetComponent<AudioSource>().Stop();
        }

        // Waits 0.3 s, sets the panels to full scale, waits another 0.3 s, then waits 0.5 s per
        // star before its sound and effects. Three stars therefore finish after 2.1 s.
        yield return new WaitForSeconds (0.3f);
		
		controls.transform.localScale = new Vector3(1, 1, 1);
		objectiveToysHolder.transform.localScale = new Vector3(1, 1, 1);
		additionalToysHolder.transform.localScale = new Vector3(1, 1, 1);
		resultPointsHolder.transform.localScale = new Vector3(1, 1, 1);
		yield return new WaitForSeconds (0.3f);

		if (stars >= 1){
			SoundEffects.Instance.JupiSound();
			star1.GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds (0.5f);
			SoundEffects.Instance.Star1Sound();
			SpecialEffects.Instance.Result(new Vector3(star1.transform.position.x, star1.transform.position.y, -1.5f));
			SpecialEffects.Instance.StarsResult(new Vector3(star1.transform.position.x, star1.transform.position.y, -1.5f));
		}
		if (stars >= 2){
			star2.GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds (0.5f);
			SoundEffects.Instance.Star2Sound();
			SpecialEffects.Instance.Result(new Vector3(star2.transform.position.x, star2.transform.position.y, -1.5f));
			SpecialEffects.Instance.StarsResult(new Vector3(star2.transform.position.x, star2.transform.position.y, -1.5f));
		}
		if (stars >= 3){
			star3.GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds (0.5f);
			SoundEffects.Instance.Star3Sound();
			SpecialEffects.Instance.Result(new Vector3(star3.transform.position.x, star3.transform.position.y, -1.5f));
			SpecialEffects.Instance.StarsResult(new Vector3(star3.transform.position.x, star3.transform.position.y, -1.5f));
		}
	}

    void OnDisable(){
        isActive = false;
    }
}
