/*
 * When the player enters, it plays the splash clip on the ControlPointsInfo object, which lasts
 * across loads. It asks that object to Reset 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class DeadTrigger : MonoBehaviour 
{
	public AudioClip chapuzonClip;

	void OnTriggerEnter(Collider colision)
	{
		if(colision.gameObject.layer == 8)
		{
			transform.Find("/ControlPointsInfo").GetComponent<AudioSource>().PlayOneShot(chapuzonClip);
			StartCoroutine(Resetear());
		}
	}

	IEnumerator Resetear()
	{
		yield return new WaitForSeconds(.3f);
		transform.Find("/ControlPointsInfo").SendMessage("Reset");
	}
}
