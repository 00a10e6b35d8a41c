/*
 * Fits the camera to the screen shape in Awake. Aspects up to 1.35 count as tablet and get
 * orthographic size 3.84. Wider screens are letterboxed or pillarboxed to 16:9 over a black
 * background camera.
 */
using UnityEngine;



public class CameraSize : MonoBehaviour {

	public static bool isTablet;

	// Use this for initialization
	void Awake () {
		isTablet = false;
		if(Camera.main.aspect <= 1.35f){
			Camera.main.orthographicSize = 3.84f;
			isTablet = true;
		}else{
			SetPillarLetterbox();
		}
		
	}

	void SetPillarLetterbox(){
        
		float targetaspect = 16.0f / 9.0f;
        float windowaspect = (float)Screen.width / (float)Screen.height;
		// Example: a 3:2 screen gives 1.5 / 1.778 = 0.844, so the view is 0.844 high with y at
		// 0.078. A 2:1 screen gives 1.125, so the view is 0.889 wide with x at 0.056.
		float scaleheight = windowaspect / targetaspect;
		Camera camera = GetComponent<Camera>();
 
		if (scaleheight < 1.0f)  {
			Rect rect = camera.rect;
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;       
			camera.rect = rect;
		}
		else {
			float scalewidth = 1.0f / scaleheight;
			Rect rect = camera.rect;
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			camera.rect = rect;
		}
 
		// The extra camera draws first and renders no layers, so it only clears the bars to black.
		GameObject bgObj = new GameObject("BackgroundCam", typeof(Camera));
		Camera bgCam = bgObj.GetComponent<Camera>();
		bgCam.depth = int.MinValue;
		bgCam.clearFlags = CameraClearFlags.SolidColor;
		bgCam.backgroundColor = Color.black;
		bgCam.cullingMask = 0;
	}



	void Start(){

	}
	// Update is called once per frame
	void Update () {
		
	}

	void OnDisable(){
		isTablet = false;
	}
}
