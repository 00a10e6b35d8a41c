using UnityEngine;

/// <summary>
/// Opens the fix-claw popup when this object is clicked.
/// </summary>
public class FixClawButton : MonoBehaviour
{
    // Use this for initialization
	void Start ()
    {
    }

    void OnMouseUpAsButton()
    {
        Claw.Instance.CallFixClawPopup();
    }
}
