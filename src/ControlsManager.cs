/*
 * Holds the flag that gates all claw controls and mirrors it on the joystick images and child
 * buttons; controls start disabled and turn on 0.1 seconds after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControlsManager : MonoBehaviour
{
    public static ControlsManager Instance;
    private bool controlsEnabled;
    public GameObject bgHolder;
    public GameObject joystickDot;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(SetControls());
    }

    public void SetControlsEnabledState(bool state)
    {
        controlsEnabled = state;
        joystickDot.GetComponent<Image>().enabled = controlsEnabled;
        bgHolder.GetComponent<Image>().enabled = controlsEnabled;
        // Every direct child must carry ClawControls and Button; BtnUp runs after the flag
        // changes, so it releases held input only when enabling.
        foreach (Transform control in transform)
        {            
            control.GetComponent<ClawControls>().BtnUp();
            control.GetComponent<Button>().interactable = controlsEnabled;
        }
    }

    public bool CheckIfControlsEnabled()
    {
        return controlsEnabled;
    }
    IEnumerator SetControls()
    {
        yield return new WaitForSeconds(0.1f);
        SetControlsEnabledState(true);
    }

    void OnDisable()
    {
        Instance = null;
    }
}
