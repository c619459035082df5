/*
 * While pressed by a layer 8 or 12 object, moves ascensor up and down without stop between two
 * local heights. Release stops it where it is.
 */
using UnityEngine;

public class ButtonElevator : MonoBehaviour 
{
	public GameObject ascensor;
	private Animation animation;
	private bool bajado;
	
	public float velocidadAscensor = 10;
	private int signo=1;

	void Start()
	{
		animation = transform.parent.transform.parent.transform.GetComponent<Animation>();
		
		// The default 10 becomes 0.1 units per frame.
		velocidadAscensor/=100;
	}

	void Update()
	{

		if (bajado)
		{
			
			// signo changes only above 3.2 or below -2.31. Between those heights the lift keeps
			// its direction, so it goes back and forth.
			if (ascensor.transform.localPosition.y>3.2f)
				signo=-1;
			else if (ascensor.transform.localPosition.y<-2.31f)
				signo=1;
			ascensor.transform.localPosition += new Vector3(0,velocidadAscensor*signo,0);
			
		}
	}
	
	void OnTriggerStay(Collider col)
	{
		if(!animation.IsPlaying("Bajar") && !bajado)
		{
			if(col.gameObject.layer == 8 || col.gameObject.layer == 12)
			{     
				animation.Play("Bajar");
				bajado = true;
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
				bajado = false;
			} 
		}
	}
}
