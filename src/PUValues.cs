/*
 * Shows the fix-claw count from GameController.data in this object's Text, set in Start and
 * refreshed whenever ValueEvents.FixclawUpdate fires while the object is enabled.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class PUValues : MonoBehaviour {
	public enum Actions {Fixclaw};
	public Actions Action;
	
	private Text textComp;

	void Start(){
		textComp = gameObject.GetComponent<Text>();
		if (Action == Actions.Fixclaw){
			FixclawUpdate();
		}
	}

	void Update(){
	}

	void FixclawUpdate(){
		textComp.text = GameController.data["helps"]["fixclaw"].Value;
	}

	void OnEnable(){
		if (Action == Actions.Fixclaw){
			ValueEvents.FixclawUpdate += FixclawUpdate;
		}
	}

	void OnDisable(){
		if (Action == Actions.Fixclaw){
			ValueEvents.FixclawUpdate -= FixclawUpdate;
		}
	}
}
