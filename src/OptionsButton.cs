/*
 * Sends its options action on click, and for a scroller also on every drag frame, so the sound
 * runner follows the mouse.
 */
using UnityEngine;

public class OptionsButton : MonoBehaviour
{
	public MainMenu.Options.Button myFunction;
	
	public AudioClip downSound;

	public bool isScroller;

	void OnMouseDown()
	{
		MainMenu.Options.options.ButtonDown(myFunction);
		AudioSource.PlayClipAtPoint(downSound, Vector3.zero);
	}

	void OnMouseDrag()
	{
		if (isScroller)
		{
			MainMenu.Options.options.ButtonDown(myFunction);
		}
	}
}
