/*
 * On each collision with a layer 11 or 12 object, plays this object's audio and spawns a dust
 * prefab. The dust is then made a child of this object with a fixed local offset, scale and
 * rotation.
 */
using UnityEngine;

public class BoxGround : MonoBehaviour
{
	public GameObject polvoParticles;
	public AudioClip clip;
	
	private AudioSource audioSource;
	private Vector3 position;
	private Quaternion angles;
	private GameObject polvo;
	private bool grounded;

	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		angles = Quaternion.Euler(0,270,0);
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.layer == 11 || col.gameObject.layer == 12)
		{
			audioSource.Play();
			position = transform.position + new Vector3(0.0178698f,-0.05332426f,0.1049937f);

			// The dust is created at the first contact point, then reset below as a child with
			// local values.
			polvo = Instantiate(polvoParticles, col.contacts[0].point, angles) as GameObject;
			polvo.transform.parent = transform;
			polvo.transform.localScale = Vector3.one;
			polvo.transform.localEulerAngles = new Vector3(270,180,0);
			polvo.transform.localPosition = new Vector3(0.0178698f,-.07332426f,0.1049937f);
		}
	}
}
