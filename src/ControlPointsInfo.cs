/*
 * Keeps the respawn point across scene loads. It spawns the player at that point, SetVector
 * changes it, and Reset reloads level1 and spawns again there.
 */
using UnityEngine;
using System.Collections;

public class ControlPointsInfo : MonoBehaviour
{
	public GameObject player;
	public Vector3 initialPosition;

	private GameObject[] persistentes;
	private Vector3 position;
	private bool newPlayer;

	void Awake()
	{
		position = initialPosition;

		// A copy made more than 2 seconds in, such as one from a reloaded scene, destroys itself.
		if(Time.time > 2)
			Destroy(gameObject);
		
		DontDestroyOnLoad(this.gameObject);

		StartCoroutine(CreatePlayer());
	}

	void Update()
	{
	}

	IEnumerator CreatePlayer()
	{
		// Waits at least one frame before spawning.
		yield return new WaitForSeconds(.001f);

		CameraFollow.objeto = Instantiate(player, position, Quaternion.Euler(Vector3.zero)) as GameObject;
	}
	

	public void Reset()
	{
		Application.LoadLevel("level1");

		StartCoroutine(CreatePlayer());
	}

	//info
	public void SetVector(Vector3 vector)
	{
		position = vector;
	}
}
