using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour
{
	private Animation animation;
	private bool grounded;
	private bool jumpBool;
	private bool derechaBool;
	private bool izquierdaBool;
	public float jumpForce = 300;
	public float moveForce = 5;

	void Start()
	{
		animation = GetComponent<Animation>();
	}

	void Update()
	{
		// Input is read in Update and applied in FixedUpdate, because button-down is seen only in
		// frame updates.
		jumpBool = (Input.GetButtonDown("Jump") && grounded);
		derechaBool = Input.GetAxis("Horizontal") > 0;
		izquierdaBool = Input.GetAxis("Horizontal") < 0;
	}

	void FixedUpdate()
	{
		if (jumpBool)
		{
			// Both are cleared at once so the jump force is added a single time until the next
			// landing, even when several physics steps run before the next Update.
			grounded = false;
			jumpBool = false;
			rigidbody.AddForce(new Vector3(0, jumpForce, 0));
		}
		
		if (derechaBool)
		{
			rigidbody.AddForce(new Vector3(moveForce,0,0));
		}
		else if(izquierdaBool)
		{
			rigidbody.AddForce(new Vector3(-moveForce,0,0));
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		// Landing on layer 11 or 12 allows jumping again.
		if(col.gameObject.layer == 11 || col.gameObject.layer == 12)
		{
			grounded = true;
		}
	}

	void Terminar()
	{
		// The collider is turned off so the leaving shape stops touching the world while the next
		// shape spawns at its position.
		GetComponent<SphereCollider>().enabled = false;
		StartCoroutine(TerminarCorrutina());
	}

	IEnumerator TerminarCorrutina()
	{
		animation.Play("Final");

		while(animation.IsPlaying("Final"))
		{
			yield return new WaitForEndOfFrame();
		}

		Destroy(this.gameObject);
	}
}
