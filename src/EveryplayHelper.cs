/*
 * Wraps Everyplay recording, screenshots and Android sharing in static state. Everyplay events
 * fill isReadyForRecording and the thumbnail texture. CallEveryplay resets the screenshot state,
 * waits two seconds, and starts recording only if Everyplay reported ready. TakeScreenshot keeps
 * the most telling moment: a claw-destroyed shot is never replaced, and a toy-destroyed shot
 * blocks later basket shots. ShareScreenshot sends the saved file through an Android share intent.
 */
using UnityEngine;
using System.Collections;
using System;

public class EveryplayHelper : MonoBehaviour {

	public static bool isReadyForRecording = false;
	public static Texture2D screenshot;
	public static string screenshotName;
	public enum ScreenshotState {NotTaken, Basket, ClawDestroyed, ToyDestroyed }
	public static ScreenshotState screenshotState;

	void OnLevelWasLoaded () {

	}

	void OnEnable(){
		// The same name is passed to CaptureScreenshot and later looked up under
		// persistentDataPath for sharing.
		screenshotName = "clawmachine.png";
		// The Everyplay events are static, so the handlers are removed in OnDisable.
		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.ThumbnailTextureReady += ThumbnailTextureReady;
	}

	void Start () {

	}

    public static IEnumerator CallEveryplay(){
	  	screenshotState = ScreenshotState.NotTaken;
		yield return new WaitForSeconds (2);
		if (isReadyForRecording) {
			Everyplay.StartRecording ();
		}
    }


	public static void PauseEveryplay(){
		Everyplay.PauseRecording ();
    }

    public static void ResumeEveryplay(){
		Everyplay.ResumeRecording ();
    }

    public static void StopEveryplay(){
		Everyplay.StopRecording ();
    }

	public static void PlayLastRecording(){
		Everyplay.PlayLastRecording ();
	}

	public static void TakeThumbnail(){
		Everyplay.TakeThumbnail ();
	}

	public static IEnumerator ShareScreenshot(){
		// Waits for the end of the frame before building the share intent.
		yield return new WaitForEndOfFrame();
		if(!Application.isEditor){
			string path = Application.persistentDataPath + "/"+screenshotName;

		
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "image/*");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Claw Machine ");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Claw Machine ");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Claw Machine Game");

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");     
			AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");              
			AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path); 
			
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("fromFile", fileObject);
			// The image is attached only if the file exists; otherwise only the text is shared.
			bool fileExists = fileObject.Call<bool>("exists");
			
			if (fileExists) {
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			}
			
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			
			currentActivity.Call("startActivity", intentObject);
		}
	}

	public static IEnumerator TakeScreenshot(ScreenshotState state){

		// Example: Basket, then ToyDestroyed replaces it, and a later Basket is ignored. Once
		// ClawDestroyed is set, nothing replaces it.
		if(screenshotState == ScreenshotState.ClawDestroyed)
			yield break;
		if(screenshotState == ScreenshotState.ToyDestroyed && state == ScreenshotState.Basket)
			yield break;
		screenshotState = state;
		ScreenCapture.CaptureScreenshot(screenshotName);
		yield return new WaitForEndOfFrame();
	}
				



	public void OnReadyForRecording(bool state) {
        isReadyForRecording = state;
    }

	private void ThumbnailTextureReady(Texture2D texture, bool portrait){
		screenshot = texture;
	}


	void OnDisable(){
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.ThumbnailTextureReady -= ThumbnailTextureReady;
	}


}
