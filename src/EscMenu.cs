/*
 * Opens and closes an in-game pause menu with Esc or P by moving its root between the origin and
 * far off-screen, freezing time and freeing the cursor while it is open. Its buttons resume,
 * restart or return to the main menu.
 */
using UnityEngine;

public class EscMenu : MonoBehaviour
{
	public static EscMenu menu;

	public Transform menuRoot;

	bool isOpen = false;

	void Awake()
	{
		menu = this;

		menuRoot.position = Vector3.up * 50;
	}

	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
		{
			ToggleOpen();
		}
	}

	public enum Button
	{
		BackToGame,
		ToMainMenu,
		Restart,
	}

	public void ButtonDown(Button btn)
	{
		switch (btn)
		{
			case Button.BackToGame :
				ToggleOpen();
				break;
			case Button.ToMainMenu :
				// Time.timeScale is global and survives a scene load, so it is reset before
				// leaving a paused game.
				Time.timeScale = 1;
				Application.LoadLevel("MainMenuScene");
				break;
			case Button.Restart :
				Time.timeScale = 1;
				Screen.lockCursor = true;
				Application.LoadLevel("BattleScene");
				break;
		}
	}

	void ToggleOpen()
	{
		isOpen = !isOpen;

		if (!isOpen)
		{
			menuRoot.position = Vector3.up * 50;

			Time.timeScale = 1;

			Screen.lockCursor = true;
		}
		else
		{
			menuRoot.position = Vector3.zero;

			Time.timeScale = 0;

			Screen.lockCursor = false;
		}
	}
}
