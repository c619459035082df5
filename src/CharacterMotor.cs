/*
 * Swaps the player between the box, ball and plane forms. A form's button works only if the
 * current object does not already have that prefab's name. The current form gets Terminar, the new
 * prefab is made at the same position under this object, and the camera follows it.
 */
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public GameObject box;
	public GameObject ball;
	public GameObject avion;
	public GameObject objeto;
	
	private Quaternion quaternionZero;
	private Quaternion quaternionY90;
	private Quaternion quaternionAvion;

	private float velocidad= 500;
	

	void Start()
	{
		quaternionZero.eulerAngles = Vector3.zero;
		quaternionY90.eulerAngles = new Vector3(0,90,0);
		quaternionAvion.eulerAngles = new Vector3(0,90,-10);

        CameraFollow.objeto = objeto;
	}

	void Update() 
	{
		if(Input.GetButtonDown("Box") && objeto.name!=box.name)
		{
			objeto.SendMessage("Terminar");
            objeto = Instantiate(box, objeto.transform.position, quaternionY90) as GameObject;
			// Instantiate adds "(Clone)" to the name. Without renaming, the name checks above
			// would never match.
			objeto.name = box.name;
			objeto.transform.parent = transform;
			
			CameraFollow.objeto = objeto;
		}
		else if(Input.GetButtonDown("Ball") && objeto.name!=ball.name)
		{
			objeto.SendMessage("Terminar");
            objeto = Instantiate(ball, objeto.transform.position, quaternionZero) as GameObject;
			objeto.name = ball.name;
			objeto.transform.parent = transform;
			
			CameraFollow.objeto = objeto;

			// The ball starts with a push of 500 to the right.
			objeto.rigidbody.AddForce(velocidad,0,0);
		}
		else if(Input.GetButtonDown("Avion") && objeto.name!=avion.name)
		{
			objeto.SendMessage("Terminar");
			objeto = Instantiate(avion, objeto.transform.position, quaternionAvion) as GameObject;
			objeto.name = avion.name;
			objeto.transform.parent = transform;
			
			CameraFollow.objeto = objeto;
		}
	}
	
	void FixedUpdate()
	{

	}
}
