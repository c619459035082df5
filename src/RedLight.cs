/*
 * Blinks a light. Apagar turns it on and Encender turns it off, and each starts the other after
 * 1.5 seconds, for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class RedLight : MonoBehaviour 
{

	private Light light;

	// Use this for initialization
	void Start () 
	{
		light = transform.GetComponent<Light>();

		StartCoroutine(Apagar());
	}

	IEnumerator Apagar()
	{
		light.enabled = true;
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(Encender());
	}
	
	IEnumerator Encender()
	{
		light.enabled = false;
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(Apagar());
	}
}
