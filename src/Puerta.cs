/*
 * A door that plays its Abrir or Cerrar clip when it gets that message, as from Button.
 */
using UnityEngine;

public class Puerta : MonoBehaviour 
{
	private Animation animation;

	void Start()
	{
		animation = GetComponent<Animation>();
	}

	public void Abrir()
	{
		animation.Play("Abrir");
	}

	public void Cerrar()
	{
		animation.Play("Cerrar");
	}
}
