/*
 * A drag-and-drop bomb power-up. It follows the pointer while Fire1 is held. On release it fades,
 * plays the power-up sound and effect, and after 1.5 seconds becomes a growing circle trigger.
 * That trigger pushes uncollected toys away from its centre, then the bomb destroys itself.
 * bombDraging, then waitTime, then exploded is the only order its states move in.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {

	float current_radius;
	float explosion_rate = 1;
	float explosion_max_size = 20;
	bool exploded;
	bool bombDraging = true;

	CircleCollider2D explosion_radius;
	Vector3 dragingPos;

	// Use this for initialization
	void  Start () {
		explosion_radius = gameObject.GetComponent<CircleCollider2D> ();

		dragingPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(dragingPos.x, dragingPos.y, transform.position.z);
	}

	void FixedUpdate () {
		// if bomb "exploded" - make it bigger
		if (exploded && Time.timeScale == 1) {

			// Growth only runs while timeScale is exactly 1, so the blast pauses with the game.
			// Starting from 0, the radius reaches 20 after 20 fixed steps, and the step after that
			// destroys the bomb.
			if (current_radius < explosion_max_size) {
				current_radius += explosion_rate;
			} else {
				Destroy (transform.gameObject);
			}
			explosion_radius.radius = current_radius;
		}
	}

	void Update () {
		if (bombDraging){
			// Bomb follows cursor
			if (Input.GetButton("Fire1")){
				dragingPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// While dragging, the bomb sits one unit left of the pointer.
				transform.position = new Vector3(dragingPos.x-1, dragingPos.y, transform.position.z);
			}

			// Bomb is dropped
			if(Input.GetButtonUp("Fire1")){
				bombDraging = false;
				GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 200 / 255f);
				StartCoroutine(waitTime());
			}
		}
	}

	// Control for Explosion
	void OnTriggerEnter2D (Collider2D col) {
		if(exploded){
			if(col.gameObject.tag == "Toy" && col.gameObject.GetComponent<Rigidbody2D>() != null){

				Vector2 toyPos = col.gameObject.transform.position;
				Vector2 bombPos = gameObject.transform.position;

				// The push scales with the offset from the bomb. A toy 0.2 units to the right
				// gives 170, which the clamp below raises to 770.
				Vector2 dir = 850 * (toyPos - bombPos);

				// Each axis is clamped separately. Under 500 gets 600 added, over 1300 is capped
				// at 1300, and anything in between is kept.
				Vector2 absolVector = new Vector2(Mathf.Abs(dir.x), Mathf.Abs(dir.y));

				/// Force
				if(absolVector.x < 500)
					absolVector.x += 600;
				else if(absolVector.x > 1300)
					absolVector.x = 1300;

				if(absolVector.y < 500)
					absolVector.y += 600;
				else if(absolVector.y > 1300)
					absolVector.y = 1300;

				// Mathf.Sign returns 1 for zero, so an axis with no offset is pushed in the
				// positive direction.
				dir.x = Mathf.Sign(dir.x) * absolVector.x;	
				dir.y = Mathf.Sign(dir.y) * absolVector.y;
										
				if(!col.gameObject.GetComponent<Toy>().collected){
					col.gameObject.SendMessage("TemporaryContinuousCollision");
					col.gameObject.GetComponent<Rigidbody2D>().AddForce(dir);                       
				}
			}
		}
	}

	IEnumerator waitTime() {
		SoundEffects.Instance.PowerUpSound();
		Instantiate(Resources.Load("BombEffect"));
		yield return new WaitForSeconds(1.5f);
		exploded = true;
		explosion_radius.enabled = true;
		
		SpecialEffects.Instance.PUBomb(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.7f));
		SoundEffects.Instance.BombSound();

		if(PUTutorial.Instance != null && !PUTutorial.Instance.Go.activeSelf){
			PUTutorial.Instance.CallActivateGravityTutorial();
		}
	}
}
