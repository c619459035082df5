/*
 * A pause menu. Esc lowers or raises it. While it is down, a raycast from the mouse highlights the
 * reset or resume item tagged "menu", and a left click resets the level or resumes. EsperarPausa
 * freezes time only after the menu has finished lowering.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour 
{
	public GameObject reset;
	public GameObject resume;
	private GameObject menu;

	private Animation menuAnim;
	
	private Color colorMarcado;
	private bool bajado;
	
	void Start()
	{
		menu = transform.FindChild("menu").gameObject;
		menuAnim = menu.GetComponent<Animation>();
		
		// Highlight colour for the item under the mouse.
		colorMarcado = new Color32(32,20,6,255);
	}
	
	void Update()
	{
		// Esc is ignored while the menu is moving.
		if(!menuAnim.isPlaying && Input.GetButtonDown("Esc"))
		{
			if(bajado)
			{
				Continuar();
			}
			else
			{
				Pausar();
			}
		}

		if(bajado)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.gameObject.tag == "menu")
				{
					if(hit.collider.name == "reset")
					{
						hit.collider.renderer.material.color = colorMarcado;

				    	if (Input.GetMouseButtonDown (0)) 
				    	{
				    		// The time scale goes back to 1 before Reset, so the reloaded level is
				    		// not frozen.
				    		Time.timeScale = 1;
				    		Destroy(transform.Find("/player"));
				    		transform.Find("/ControlPointsInfo").SendMessage("Reset");
				    	}
					}

					if(hit.collider.name == "resume")
					{
						hit.collider.renderer.material.color = colorMarcado;
						
				    	if (Input.GetMouseButtonDown (0)) 
				    	{
				    		Continuar();
				    	}
					}
					
				}
				else
				{
					// With no menu item under the mouse, both items go back to white.
					reset.renderer.material.color = Color.white;
					resume.renderer.material.color = Color.white;
				}				
			}
			else
			{
				reset.renderer.material.color = Color.white;
				resume.renderer.material.color = Color.white;
			}
		}
	}
	
	public void Pausar()
	{
		menuAnim.Play("Bajar");
		bajado = true;
		StartCoroutine(EsperarPausa());
	}
	
	/// <summary>
	/// The game freezes only after the menu has finished sliding down, because timeScale 0 would
	/// stall the animation, and only if resume was not clicked meanwhile.
	/// </summary>
	IEnumerator EsperarPausa()
	{
		while(menuAnim.IsPlaying("Bajar"))
		{
			yield return new WaitForEndOfFrame();
		}
		
		if(bajado)
			Time.timeScale = 0;
	}
	
	public void Continuar()
	{
		// The time scale must be 1 for Subir to play. Clearing bajado keeps a running EsperarPausa
		// from freezing time.
		Time.timeScale = 1;
		menuAnim.Play("Subir");
		bajado = false;
	}
}
