/*
 * A clickable main-menu label that tints and plays a sound on hover, and on click forwards its
 * Button value to the static MainMenu.mm.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
	public MainMenu.Button myFunction;
	
	public AudioClip hoverSound;

	public AudioClip downSound;

	public GUIText myText;

	public Color32 normalColor = Color.white;
	public Color32 hoverColor = Color.green;

	void Start()
	{
		OnMouseExit();
	}

	void OnMouseEnter()
	{
		myText.material.color = hoverColor;
		AudioSource.PlayClipAtPoint(hoverSound, Vector3.zero);
	}

	void OnMouseDown()
	{
		MainMenu.mm.ButtonDown(myFunction);
		AudioSource.PlayClipAtPoint(downSound, Vector3.zero);
	}

	void OnMouseExit()
	{
		myText.material.color = normalColor;
	}
}
