/*
 * Controls the box form. Update reads input, picks the idle or walk clip and takes or drops a
 * crate, and FixedUpdate applies the moves and starts coroutines. Jumping moves the transform by
 * hand until a layer 11 or 12 collision sets grounded. Flip turns the yaw between 90 and 270, and
 * the flipping flag keeps a second turn from starting. A crate on layer 12 is carried by making it
 * a child without a Rigidbody, and dropped by giving it one back.
 */
using UnityEngine;
using System.Collections;

public class Box : MonoBehaviour
{
	public float velocidad = 10;
	public float jumpForce = 20;
	public float gravity = 0.5f;

	private GameObject caja;
	private Animation animation;
	private bool jumpBool;
	private bool derechaBool;
	private bool izquierdaBool;
	private bool touchingCaja;
	private bool takeCaja;
	private bool holdingCaja;
	private int orientation = 1;
	private bool grounded = true;
	private bool flipping;

	void Start()
	{
		animation = GetComponent<Animation>();

		// Inspector values are hundredths, so velocidad 10 moves 0.1 units per physics step.
		velocidad/=100;
		jumpForce/=100;
		gravity/=100;
	}

	void FixedUpdate()
	{
		// jumpBool is set in Update and cleared here, so one press starts only one Jumping
		// coroutine.
		if (jumpBool )
		{
			grounded = false;
			jumpBool = false;
			if(!holdingCaja)
			{
				animation.Play("Salto");
			}

			StartCoroutine(Jumping(new Vector3(0,jumpForce,0)));
		}
		
		if (derechaBool)
		{
			transform.localPosition += new Vector3(velocidad,0,0);
			// Turning happens only on the ground and only when no flip is running, so two Flip
			// coroutines never rotate at once.
			if(orientation == -1 && grounded && !flipping)
			{
				flipping = true;
				StartCoroutine(Flip());
			}
		}
		else if(izquierdaBool)
		{
			transform.localPosition += new Vector3(-velocidad,0,0);
			if(orientation == 1 && grounded && !flipping)
			{
				flipping = true;
				StartCoroutine(Flip());
			}
		}
	}
	
	void Update()
	{
		// A new clip starts only when nothing is playing, so Salto and CogerObjeto run to their
		// end first.
		if(!animation.isPlaying)
		{
			if(izquierdaBool || derechaBool)
			{
				if(holdingCaja)
				{
					animation.Play("AndarConObjeto");
				}
				else
				{
					animation.Play("Andar");
				}
			}
			else
			{
				if(holdingCaja)
				{
					animation.Play("CogerObjeto");
				}
				else
				{
					animation.Play("Reposo");
				}
			}
		}

		jumpBool = (Input.GetButtonDown("Jump") && grounded);
		derechaBool = Input.GetAxis("Horizontal") > 0;
		izquierdaBool = Input.GetAxis("Horizontal") < 0;
		// Needs a crate in reach; caja keeps the last layer 12 object that was entered
		// while not holding one.
		takeCaja = Input.GetButtonDown("TakeCaja") && touchingCaja;

		// No taking or dropping during a flip.
		if(takeCaja && !flipping)
		{
			if (holdingCaja)
			{
				holdingCaja = false;
				// The dropped crate gets its own Rigidbody, with Z position and Y and Z rotation
				// frozen so it stays in the play plane, and is then unparented.
				caja.AddComponent<Rigidbody>();
				caja.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ;
				caja.transform.parent = null;
			}
			else
			{
				holdingCaja = true;
				animation.Play("CogerObjeto");
				// Removing the Rigidbody lets the crate follow its new parent's transform.
				Destroy(caja.GetComponent<Rigidbody>());
				caja.transform.parent = transform;
			}
		}
	}

	IEnumerator Jumping(Vector3 vector)
	{
		// Hand-made arc: rise 0.2, losing 0.005 each frame, until a collision sets grounded; a pause
		// (time scale 0) holds it.
		while(!grounded)
		{
			transform.position += vector * Time.timeScale;
			vector.y -= gravity * Time.timeScale;
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator Flip()
	{
		// Facing 270: the yaw drops 4 degrees a frame, 45 frames from 270 to 90, and is then set
		// exactly to 90.
		if (orientation==-1)
		{
			while(transform.localEulerAngles.y>90 && transform.localEulerAngles.y < 271)
			{
				transform.localEulerAngles += new Vector3(0,-4,0);
				yield return new WaitForEndOfFrame();
			}

			transform.localEulerAngles = new Vector3(0,90,0);
			orientation = 1;
		}
		else
		{
			// Facing 90: the yaw rises 4 degrees a frame until it reaches at least 270, and is
			// then set exactly.
			while(transform.localEulerAngles.y < 270 && transform.localEulerAngles.y > 89)
			{
				transform.localEulerAngles += new Vector3(0,4,0);
				yield return new WaitForEndOfFrame();
			}

			transform.localEulerAngles = new Vector3(0,270,0);
			orientation = -1;
		}

		flipping = false;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.layer == 11 || col.gameObject.layer == 12)
		{
			grounded = true;
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		// While a crate is held, caja and touchingCaja do not change, so the held crate stays the
		// one that is dropped.
		if(col.gameObject.layer == 12 && !holdingCaja)
		{
			caja = col.gameObject;
			touchingCaja = true;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.layer == 12 && !holdingCaja)
		{
			touchingCaja = false;
		}
	}

	void Terminar()
	{
		// The collider is turned off before the Final clip, so the fading form no longer collides.
		GetComponent<BoxCollider>().enabled = false;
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
