/*
 * Handles the result screen's buttons. Next, Restart and Menu all reload the current stage's scene
 * and differ only in the LevelPopups flag they set, plus an ad for Next. Video previews the saved
 * screenshot and shares it when tapped.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;

public class ResultScreenButton : MonoBehaviour {
	public enum Actions {Next, Restart, Menu, Video};
	public Actions Action;
	public Sprite star;

	void Start(){

        if (Action == Actions.Video)
        {
            gameObject.transform.parent.GetChild(0).gameObject.SetActive(true);
			// Reads the screenshot saved under the persistent data path. LoadImage resizes the
			// texture to the image, so the screen-sized constructor only sets a starting size.
			byte[] bytes = File.ReadAllBytes (Application.persistentDataPath + "/" + EveryplayHelper.screenshotName);
            Texture2D texture = new Texture2D(Screen.width, Screen.height);
			texture.LoadImage (bytes);
            transform.GetChild(0).gameObject.SetActive(true);
            RawImage renderer = transform.GetChild(0).GetChild(0).gameObject.GetComponent<RawImage>();
            renderer.texture = texture;
        }
	}

	void OnMouseUpAsButton(){
		if (Action == Actions.Next){
			AdsController.PlayDismissableAd ();
			LevelPopups.levelNext = true;
			Music.Instance.PlayStartMusic();
			FadeScript.Instance.LevelLoader ("Stage" + GameController.currentStage);
		}else if (Action == Actions.Restart){
			LevelPopups.levelRestart = true;
			Music.Instance.PlayStartMusic();
			FadeScript.Instance.LevelLoader ("Stage" + GameController.currentStage);
		}else if (Action == Actions.Menu){
			Music.Instance.PlayStartMusic();
			FadeScript.Instance.LevelLoader ("Stage" + GameController.currentStage);
        }
        else if (Action == Actions.Video)
        {
            StartCoroutine(EveryplayHelper.ShareScreenshot());
        }
	}

	void GoToNext(){}
}
