/*
 * When the player on layer 8 enters, it stores this position with ControlPointsInfo as the respawn
 * point. It then removes the star, spawns a particle 0.6 above, and destroys itself so it fires
 * once.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
	public GameObject estrella;
	public GameObject particle;
	
	private Vector3 position;

	void Start()
	{
		estrella.animation["girar"].speed = 0.5f;
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.layer == 8)
		{
			transform.Find("/ControlPointsInfo").SendMessage("SetVector", transform.position);

			Destroy(estrella);

			//create particle
			position = transform.position + new Vector3(0,.6f,0);
			Instantiate(particle, position, Quaternion.Euler(-90,0,0));

			Destroy(gameObject);
		}
	}
}
