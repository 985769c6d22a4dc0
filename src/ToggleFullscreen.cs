/*
 * A full-screen toggle button whose first instance survives scene loads, while later copies
 * destroy themselves. Each click swaps its icon and flips full screen at the desktop resolution.
 */
using UnityEngine;

public class ToggleFullscreen : MonoBehaviour
{
	public static ToggleFullscreen fs;

	public GUITexture myTex;

	public Texture2D texOn;
	public Texture2D texOff;

	bool isOn = false;

	void Start()
	{
		if (ToggleFullscreen.fs != null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		fs = this;
		GameObject.DontDestroyOnLoad(gameObject);

		myTex.texture = texOn;
	}

	void OnMouseDown()
	{
		isOn = !isOn;

		if (isOn)
		{
			myTex.texture = texOff;
		}
		else
		{
			myTex.texture = texOn;
		}

		Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, !Screen.fullScreen);
	}
}
