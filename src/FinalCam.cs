using UnityEngine;
using System.Collections;

public class FinalCam : MonoBehaviour {

	void OnTriggerEnter(Collider colider) 
	{
		if(colider.gameObject.layer == 8 && enabled)
		{
			StartCoroutine(AlejarCamera());
			// Disabling the script does not stop the coroutine it has already started; trigger
			// messages still reach it, hence the enabled check.
			enabled = false;
		}
	}

	IEnumerator AlejarCamera()
	{
		
		// Widens the view by 0.1 degrees a frame until it reaches 130.
		while(Camera.main.fieldOfView<130)
		{			
			Camera.main.fieldOfView +=0.1f;
			yield return new WaitForEndOfFrame();
		}
	}
}
