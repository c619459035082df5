using UnityEngine;

public class Nube : MonoBehaviour {

	public float velocidad=0.1f;
	private bool irPositivo = true;
	private float rotar=10;
	private float adelante = 0.05f; //velocidad de movimiento hacia delante
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// Euler z is read from 0 to 360, so tilts past 10 or below 340 swing back.
		if ( transform.localEulerAngles.z > 10 &&  transform.localEulerAngles.z < 340 )
		{	
			irPositivo=false;
			Debug.Log("paso a false");
		}
		else if ( transform.localEulerAngles.z > 5 &&  transform.localEulerAngles.z < 10 )
		{	
			irPositivo=true;
			Debug.Log("paso a true");
		}
			
		
		if (irPositivo)
			transform.localEulerAngles-=  new Vector3(0,0, velocidad);
		else 
			transform.localEulerAngles+=  new Vector3(0,0, velocidad);
			
			
		
		//codigo para hacer moverse la nube hacia los lados
		if(adelante >= 0)
					transform.position+=new Vector3(adelante,0.0f,0.0f);
		
	}
}
