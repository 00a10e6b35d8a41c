/*
 * Central audio player reached through the static Instance set in Awake. Each public method plays
 * one assigned clip as a one-shot at volume 1 on the shared AudioSource. MakeSound drops every
 * sound while GameController.soundsEnabled is false.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundEffects : MonoBehaviour {

	public static SoundEffects Instance;
	private AudioSource audioSource;
	
	public AudioClip clickSound;
	public AudioClip pillowSound;
	public AudioClip collisionSound;
	
	public AudioClip cannonSound;
	public AudioClip basketSound;
	public AudioClip poofSound;
	
	public AudioClip popUpSound;
	public AudioClip coinInserterSound;
	public AudioClip clawDestroyedSound;
	public AudioClip bombSound;
	public AudioClip star1Sound;
	public AudioClip star2Sound;
	public AudioClip star3Sound;
	public AudioClip resultSound;
	public AudioClip resultFailedSound;
	public AudioClip powerUpSound;
	public AudioClip springSound;
	public AudioClip redBtnSound;
	public AudioClip jupiSound;
	

	/// <summary>
	/// Game time at which the last collision clip ends; PlayCollision uses it to throttle repeats.
	/// </summary>
	private	float clipEnd;

	void Awake(){
		Instance = this;
	}
	
	void Start () {
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayCollision() {
		// Stops overlapping collision sounds: a 0.4 s clip started at t=2 blocks new ones until
		// t>2.4. clipEnd still advances while sounds are disabled, because MakeSound does the
		// check.
		if(Time.time > clipEnd){
			MakeSound(collisionSound,1);
			clipEnd = Time.time + collisionSound.length;
		}
	}

	public void PlayClick() {	
		MakeSound(clickSound,1);
	}
	
	public void PillowSound() {	
		MakeSound(pillowSound,1);
	}

	public void CannonSound() {	
		MakeSound(cannonSound,1);
	}

	public void BasketSound() {	
		MakeSound(basketSound,1);
	}

	public void PoofSound() {	
		MakeSound(poofSound,1);
	}

	public void PopUpSound() {	
		MakeSound(popUpSound,1);
	}
	
	public void CoinInserterSound() {	
		MakeSound(coinInserterSound,1);
	}
	
	public void ClawDestroyedSound() {	
		MakeSound(clawDestroyedSound,1);
	}
	
	public void BombSound() {	
		MakeSound(bombSound,1);
	}
	
	public void Star1Sound() {	
		MakeSound(star1Sound,1);
	}
	
	public void Star2Sound() {	
		MakeSound(star2Sound,1);
	}
	
	public void Star3Sound() {	
		MakeSound(star3Sound,1);
	}

	public void ResultSound() {
		MakeSound(resultSound,1);
	}
	
	public void ResultFailedSound() {
		MakeSound(resultFailedSound,1);
	}
	
	public void PowerUpSound() {
		MakeSound(powerUpSound,1);
	}
	
	public void SpringSound() {
		MakeSound(springSound,1);
	}
	
	public void RedBtnSound() {
		MakeSound(redBtnSound,1);
	}
	
	public void JupiSound() {
		MakeSound(jupiSound,1);
	}

	/// <summary>
	/// PlayOneShot lets clips overlap on the one source instead of cutting each other off.
	/// </summary>
	void MakeSound(AudioClip originalClip,float volume = 1) {
		if (GameController.soundsEnabled) {
			audioSource.PlayOneShot(originalClip,volume);
		}
	}
}
