/*
 * Gives the logo a downward push once a second for as long as it is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ClawLogo : MonoBehaviour
{
    public float force;
    void Start()
    {
        StartCoroutine(waitTime());

    }
    void Update()
    {

    }

    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -force));
        // Each run starts the next one, making an endless one-second loop.
        StartCoroutine(waitTime());
    }
}
