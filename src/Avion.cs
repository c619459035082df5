/*
 * Steers the plane form. Every frame it moves right by a fixed step, and the vertical axis changes
 * a tilt value that sets where the plane points. Terminar plays the Final clip and destroys the
 * object once the clip stops.
 */
using UnityEngine;
using System.Collections;

public class Avion : MonoBehaviour
{
	private Animation animation;
	private float rotacion;
	private bool arribaBool;
	private bool abajoBool;
	public float fuerzaCaida = 10;
	public float fuerzaMovimiento = 15;
	public float fuerzaHorizontal = 10;

	//rango de -15 a -5
	private float fuerzaAcumulada = -10;

	void Start()
	{
		animation = GetComponent<Animation>();

		// Inspector values are hundredths of a unit per frame, so the default 15 becomes 0.15.
		fuerzaCaida/=100;
		fuerzaMovimiento/=100;
		fuerzaHorizontal/=100;
	}

	void Update()
	{
		transform.localPosition += new Vector3(fuerzaHorizontal,0,0);

		arribaBool = Input.GetAxis("Vertical") > 0;
		abajoBool = Input.GetAxis("Vertical") < 0;

		if(arribaBool)
		{
			fuerzaAcumulada += fuerzaMovimiento;
		}
		else if(abajoBool)
		{
			fuerzaAcumulada -= fuerzaMovimiento;
		}

		// Holding up for 10 frames from -10 adds 0.15 each time and reaches -8.5. After that the
		// clamp holds it at -5.
		fuerzaAcumulada = Mathf.Clamp(fuerzaAcumulada,-15,-5);

		transform.forward = new Vector3(-90,fuerzaAcumulada,0);
	}

	void FixedUpdate()
	{

	}

	void Terminar()
	{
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
