/*
 * Turns the object 0.1 degrees around local Y every frame.
 */
using UnityEngine;

public class GirarTrigger : MonoBehaviour
{
	void Update()
	{
		transform.localEulerAngles += new Vector3(0,.1f,0);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.layer == 14)
		{

		}
	}
}
