/*
 * A mute button that persists across scenes as a single instance. Each click swaps its tint and
 * sets the global volume to 0 or back to wantedSoundVol.
 */
using UnityEngine;

public class ToggleSound : MonoBehaviour
{
	public static ToggleSound sound;

	public GUITexture myTex;

	public Color32 texOn;
	public Color32 texOff;

	bool isMute;

	public float wantedSoundVol = 1;

	void Start()
	{
		if (sound != null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		sound = this;
		GameObject.DontDestroyOnLoad(gameObject);

		myTex.color = texOn;
	}

	void OnMouseDown()
	{
		isMute = !isMute;

		if (isMute)
		{
			myTex.color = texOff;
			AudioListener.volume = 0f;
		}
		else
		{
			myTex.color = texOn;
			// Unmuting restores wantedSoundVol but never goes below 0.1.
			AudioListener.volume = Mathf.Max(0.1f, wantedSoundVol);
		}
	}
}
