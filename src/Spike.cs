/*
 * A hazard that destroys toys and claws. Collision and trigger contacts are handled the same way.
 * A toy is deactivated with a sound and an effect, and it is counted in
 * LevelController.destroyedToys only before the result shows and only if it has a Toy component. A
 * claw is deactivated and the fix-claw button appears. With showHideEnabled, a show/hide loop
 * starts, picked by waitTime's sign, and VisualizeTimer fills timer images on the parent's Top and
 * Bottom children.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Spike : MonoBehaviour {
	public enum Types {Spike, Laser, Electricity,Chainsaw}
	public Types type;
	
	Image timerImg1;
	Image timerImg2;
	
	public bool showHideEnabled;
	public int waitTime;
	
	void Start(){
		if(showHideEnabled){
		// A positive waitTime starts visible; zero or negative starts hidden. Each phase lasts
		// |waitTime| seconds.
		if(waitTime > 0){
			StartCoroutine (showThenWait());
		}
		else{
			StartCoroutine (waitThenShow());
		}
	
		// The paths are looked up under the parent. Resetting the rotation keeps the timer images
		// upright however the hazard is rotated.
		Transform timerImg1Obj = transform.parent.Find("Top/Canvas/TimerImg");
		timerImg1Obj.transform.rotation = Quaternion.identity;
		timerImg1 = timerImg1Obj.GetComponent<Image>(); 
		Transform timerImg2Obj = transform.parent.Find("Bottom/Canvas/TimerImg");
		timerImg2Obj.transform.rotation = Quaternion.identity;
		timerImg2 = timerImg2Obj.GetComponent<Image>(); 
		
		StartCoroutine (VisualizeTimer());	
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		// Only the toy's PolygonCollider2D counts, and activeSelf skips a toy this step has
		// already deactivated, so one toy is not counted twice.
		if (coll.gameObject.tag == "Toy" && coll.collider.GetType() == typeof(PolygonCollider2D) && coll.gameObject.activeSelf) {
			
			SoundEffects.Instance.PoofSound();
			SpecialEffects.Instance.ToyDestroyed(new Vector3(coll.transform.position.x,coll.transform.position.y,-0.5f));
			
			coll.gameObject.SetActive(false);
			
			// Tagged objects without a Toy component are still removed, but they do not add to the
			// count.
			if(!LevelController.Instance.resultShowed && coll.gameObject.GetComponent<Toy>() != null){
				LevelController.destroyedToys ++;
				LevelController.Instance.CheckUncollectedToys(1.2f);
			}
			
			// The screenshot coroutine runs on this spike, so it stops if the spike is disabled or
			// destroyed.
			StartCoroutine(EveryplayHelper.TakeScreenshot(EveryplayHelper.ScreenshotState.ToyDestroyed));
		}
		else if(coll.gameObject.tag == "Claw" && !LevelController.Instance.resultShowed){

			SoundEffects.Instance.ClawDestroyedSound();
			// The effect is placed at the first contact point; the trigger path uses the claw's
			// position instead, since triggers report no contacts.
			SpecialEffects.Instance.ClawDestroyed(new Vector3(coll.contacts[0].point.x,coll.contacts[0].point.y,-0.5f));
			
			coll.gameObject.SetActive(false);

			LevelController.Instance.fixClawButton.SetActive(true);
			
			StartCoroutine(EveryplayHelper.TakeScreenshot(EveryplayHelper.ScreenshotState.ClawDestroyed));
		}
	}
	
	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.tag == "Toy" && coll.GetType() == typeof(PolygonCollider2D) && coll.gameObject.activeSelf) {		

			SoundEffects.Instance.PoofSound();
			SpecialEffects.Instance.ToyDestroyed(new Vector3(coll.transform.position.x,coll.transform.position.y,-0.5f));
			
			coll.gameObject.SetActive(false);
			
			if(!LevelController.Instance.resultShowed && coll.gameObject.GetComponent<Toy>() != null){
				LevelController.destroyedToys ++;
				LevelController.Instance.CheckUncollectedToys(1.2f);
			}
			
			StartCoroutine(EveryplayHelper.TakeScreenshot(EveryplayHelper.ScreenshotState.ToyDestroyed));
		}
		else if(coll.gameObject.tag == "Claw" && !LevelController.Instance.resultShowed){
	
			SoundEffects.Instance.ClawDestroyedSound();
			SpecialEffects.Instance.ClawDestroyed(new Vector3(coll.transform.position.x,coll.transform.position.y,-0.5f));
			
			coll.gameObject.SetActive(false);
			
			LevelController.Instance.fixClawButton.SetActive(true);
			
			StartCoroutine(EveryplayHelper.TakeScreenshot(EveryplayHelper.ScreenshotState.ClawDestroyed));
		}
	}
	
	IEnumerator showThenWait () {
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<Collider2D>().enabled = true;
		
		yield return new WaitForSeconds(waitTime);
		
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		gameObject.GetComponent<Collider2D>().enabled = false;
		
		yield return new WaitForSeconds(waitTime);
		
		// The coroutine restarts itself after a full cycle of 2*waitTime. With waitTime 2, the
		// spike is visible for 0–2 s and hidden for 2–4 s, then repeats.
		StartCoroutine(showThenWait());
	}
	
	IEnumerator waitThenShow () {
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		gameObject.GetComponent<Collider2D>().enabled = false;
		
		// Abs is needed because negative values choose this loop: -3 means 3 s hidden, then 3 s
		// shown.
		yield return new WaitForSeconds(Mathf.Abs(waitTime));
		
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<Collider2D>().enabled = true;

		yield return new WaitForSeconds(Mathf.Abs(waitTime));
		
		StartCoroutine(waitThenShow());
	}
	
	IEnumerator VisualizeTimer () {
		float value = 0;

		// Fills from 0 to 1 over one phase and restarts. It runs apart from the show/hide
		// coroutines, so the two can slowly drift out of step. A waitTime of 0 still enters the
		// loop, so each restart follows a yield, and the fill reads full.
		while(value <= Mathf.Abs(waitTime)){
		value += Time.deltaTime;

		yield return null;
		// Fill is elapsed time over |waitTime|: with waitTime 2, after 1 s both images read 0.5.
		timerImg1.fillAmount = timerImg2.fillAmount = value/Mathf.Abs(waitTime);
		}

		StartCoroutine (VisualizeTimer());
	}
}
