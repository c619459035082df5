/*
 * A pressure button. While a layer 8 or 12 object is in the trigger, it plays Bajar and sends
 * Abrir to puerta. When one leaves, it plays Subir and sends Cerrar.
 */
using UnityEngine;

public class Button : MonoBehaviour 
{
	public GameObject puerta;

	private Animation animation;
	/// <summary>
	/// bajado stops OnTriggerStay from firing again on every physics step.
	/// </summary>
	private bool bajado;

	void Start()
	{
		// The Animation sits two levels above this trigger.
		animation = transform.parent.transform.parent.transform.GetComponent<Animation>();
	}

	void Update()
	{
	}


	void OnTriggerStay(Collider col)
	{
		if(!animation.IsPlaying("Bajar") && !bajado)
		{
			if(col.gameObject.layer == 8 || col.gameObject.layer == 12)
			{
				animation.Play("Bajar");
				bajado = true;

				puerta.SendMessage("Abrir");
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(!animation.IsPlaying("Subir"))
		{
			if(col.gameObject.layer == 8 || col.gameObject.layer == 12)
			{
				animation.Play("Subir");
				Debug.Log("EXIT");
				bajado = false;
				
				puerta.SendMessage("Cerrar");
			}
		}
	}
}
