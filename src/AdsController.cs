using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads shown between levels.
/// </summary>
public class AdsController : MonoBehaviour {

	/// <summary>
	/// Shows the default, skippable ad when the service is supported, initialized and ready; the
	/// viewer may close it, and nothing is paid for watching.
	/// </summary>
	public static void PlayDismissableAd(){
		if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady ()) {
			Advertisement.Show ();
		}
	}
}
