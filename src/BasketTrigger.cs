/*
 * Counts a toy as caught when it leaves the basket trigger through the opening, and sends the claw
 * back up when the claw leaves the trigger. When a toy counts, it shrinks to 70%, gets gravity,
 * hides its first child and is marked collected. It also adds one to the level's collected
 * objectives, plays a random effect and the basket sound, asks the level controller to check for
 * uncollected toys, and takes a screenshot.
 */
using UnityEngine;

public class BasketTrigger : MonoBehaviour {

	public GameObject Right, Left;
	public bool basketTurned = false;
	
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerExit2D(Collider2D other){
		Toy toy = other.GetComponent<Toy>();
		// The toy must be uncollected and no result may be showing yet. When basketTurned is set,
		// the toy must exit above the basket instead of below it, and the Left and Right bounds
		// are read mirrored. Only the toy's PolygonCollider2D counts, so other colliders on the
		// same toy don't trigger a collection.
		if(!LevelController.Instance.resultShowed && other.tag == "Toy" && toy != null && !toy.collected &&
			(basketTurned ? other.transform.position.y > transform.position.y : other.transform.position.y < transform.position.y) &&
			(basketTurned ? (other.transform.position.x <= Left.transform.position.x && other.transform.position.x >= Right.transform.position.x) : (other.transform.position.x >= Left.transform.position.x && other.transform.position.x <= Right.transform.position.x)) && (other.GetType() == typeof(PolygonCollider2D))){
				
			other.transform.localScale = new Vector3(other.transform.localScale.x * 0.7f, other.transform.localScale.y * 0.7f, 1);
			other.GetComponent<Rigidbody2D>().gravityScale = 1;
			other.transform.GetChild(0).gameObject.SetActive(false);
			toy.collected = true;
			LevelController.collectedObjectives += 1;

			// The integer Random.Range excludes its upper bound, so rand is 1 to 4 and exactly one
			// effect plays.
			int rand = Random.Range(1, 5);
			if(rand == 1){
				SpecialEffects.Instance.Basket1(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.5f));
			}
			else if(rand == 2){
				SpecialEffects.Instance.Basket2(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.5f));
			}
			else if(rand == 3){
				SpecialEffects.Instance.Basket3(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.5f));
			}
			else if(rand == 4){
				SpecialEffects.Instance.Basket4(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.5f));
			}

			SoundEffects.Instance.BasketSound();
			LevelController.Instance.CheckUncollectedToys(1.2f);
			StartCoroutine(EveryplayHelper.TakeScreenshot(EveryplayHelper.ScreenshotState.Basket));
		}
		else if(other.tag == "Claw"){
			Claw.Instance.GoUpClaw();
		}
	}
}
