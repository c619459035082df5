/*
 * Walks an enemy along x, turning around at layer 13 triggers. Touching the player on layer 8
 * resets the level. A layer 12 crate destroys the enemy, and its sound plays on ControlPointsInfo,
 * since this object is gone right after.
 */
using UnityEngine;
using System.Collections;

public class EnemyBehaviour : MonoBehaviour 
{
	public float mover;
	public AudioClip clip;

	private bool flipping;
	private bool parar;
	private float orientation=1;

	void Update()
	{
		// Movement is per frame, scaled only by the time scale so a pause stops it: 0.01 × mover
		// units each Update.
		if (!flipping)
			transform.position += new Vector3(0.01f*orientation * mover * Time.timeScale,0,0);
	}

	IEnumerator Flip()
	{
		if (orientation == -1)
		{
			// Facing 180: the yaw drops 4 degrees a frame, 180 to 0 in 45 frames, then orientation
			// becomes 1.
			while(transform.localEulerAngles.y>0 && transform.localEulerAngles.y < 181)
			{
				transform.localEulerAngles += new Vector3(0,-4,0);
				yield return new WaitForEndOfFrame();
			}

			transform.localEulerAngles = new Vector3(0,0,0);
			orientation = 1;
		}
		else
		{
			// Facing 0: the yaw rises 4 degrees a frame until it reaches 180, then orientation
			// becomes -1.
			while(transform.localEulerAngles.y < 180 && transform.localEulerAngles.y > -1)
			{
				transform.localEulerAngles += new Vector3(0,4,0);
				yield return new WaitForEndOfFrame();
			}

			transform.localEulerAngles = new Vector3(0,180,0);
			orientation = -1;
		}

		flipping = false;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.layer == 8)
		{
			transform.Find("/ControlPointsInfo").SendMessage("Reset");
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		// flipping blocks a second Flip and also stops Update's movement until the turn ends.
		if(col.gameObject.layer == 13 && !flipping)
		{
			flipping = true;
			StartCoroutine(Flip());
		}
		
		if(col.gameObject.layer == 12)
		{
			transform.Find("/ControlPointsInfo").GetComponent<AudioSource>().PlayOneShot(clip);
			Destroy(this.gameObject);
		}
	}

	void FixedUpdate()
	{

	}
}
