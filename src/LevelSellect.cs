/*
 * Sets up one level button from saved progress and, when clicked, makes it the current level and
 * opens the level popup. An unlocked level gets a star sprite on its sibling at index 1. A locked
 * level gets the lock sprite and loses its collider, and both its text child and that star sibling
 * are hidden. The click path writes stage, level and constraint into GameController and
 * LevelController, then calls Show on the LevelPopups two parents up.
 */
using UnityEngine;

public class LevelSellect : MonoBehaviour {

    public enum levelType { ads, wheel, reward, none }

    public Sprite imgStars0;
    public Sprite imgStars1;
    public Sprite imgStars2;
    public Sprite imgStars3;

    public Sprite imgLocked;

    public int stageNumber;
    public int levelNumber;

    public enum ConstraintType { none, timer }
    public ConstraintType constraintType;
    public float constraintValue;

    public levelType lvlType;

	// Use this for initialization
	void Start () 
    {
        if (GameController.data["stages"][stageNumber]["levels"][levelNumber]["locked"].Value == "n")
        {
            SetStars();
        }
        else
        {
            //Collider
            gameObject.GetComponent<Collider2D>().enabled = false;
            GetComponent<SpriteRenderer>().sprite = imgLocked;

            //Text
            transform.GetChild(0).gameObject.SetActive(false);

            //Stars
            transform.parent.GetChild(1).gameObject.SetActive(false);
        }
    }

	void OnMouseUpAsButton() 
    {
        if (GameController.InClickedArea())
        {
            GameController.currentStage = stageNumber;
            GameController.currentLevel = levelNumber;

            LevelController.constraintValue = constraintValue;
            LevelController.constraintType = constraintType;

            transform.parent.parent.GetComponent<LevelPopups>().Show();
        }
	}

    private void SetStars()
    {
        string stars = GameController.data["stages"][stageNumber]["levels"][levelNumber]["stars"].Value;

        // Values other than "1", "2" or "3" leave the star sprite as it already is; imgStars0 is
        // never assigned here.
        if (stars == "1")
        {
            transform.parent.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = imgStars1;
        }
        else if (stars == "2")
        {
            transform.parent.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = imgStars2;
        }
        else if (stars == "3")
        {
            transform.parent.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = imgStars3;
        }
    }
}
