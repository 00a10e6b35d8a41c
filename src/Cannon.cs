/*
 * Relaunches a toy whose polygon collider hits the cannon with a fixed force, then plays the
 * cannon effect and sound.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

	public float xForce;
	public float yForce;

	public GameObject EffectPos;


	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag == "Toy" && coll.collider.GetType() == typeof(PolygonCollider2D)){
			// Clearing the motion first makes every launch the same, whatever the toy's incoming
			// speed.
			coll.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			coll.gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;
			coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(xForce, yForce));
			if(coll.gameObject.GetComponent<Toy>() != null){
				coll.gameObject.SendMessage("TemporaryContinuousCollision");
			}
			SpecialEffects.Instance.Cannon(EffectPos);
			SoundEffects.Instance.CannonSound();
		}
	}




}
