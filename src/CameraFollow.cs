/*
 * Each frame it places the camera 1.12 above the static target, at z -7. An exception leaves that
 * frame's camera unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public static GameObject objeto;
	
	void Update()
	{
		try
		{
			transform.position = new Vector3(objeto.transform.position.x,objeto.transform.position.y+1.12f,-7);
			transform.eulerAngles = Vector3.zero;
		}
		catch
		{
			
		}
	}

}
