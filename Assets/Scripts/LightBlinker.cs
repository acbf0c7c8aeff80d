/*
 * Alternates the renderer's main texture between lightOff and lightOn every half second while
 * enabled; enabling starts the blink coroutine and disabling stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightBlinker : MonoBehaviour
{
	public Texture lightOn;
	public Texture lightOff;
	private Coroutine lightRoutine;

	void Start ()
	{
		
	}

	IEnumerator BlinkLight()
	{
		yield return new WaitForSeconds (0.5f);
		GetComponent<MeshRenderer> ().material.mainTexture = lightOn;
		yield return new WaitForSeconds (0.5f);
		GetComponent<MeshRenderer> ().material.mainTexture = lightOff;
		// Each cycle starts a fresh coroutine and stores it, so OnDisable stops the one now
		// running.
		lightRoutine = StartCoroutine (BlinkLight ());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnEnable()
	{
		lightRoutine = StartCoroutine (BlinkLight ());
	}

	void OnDisable ()
	{
		StopCoroutine (lightRoutine);
	}
}
