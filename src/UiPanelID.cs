/*
 * Integer panel ID constants, with 0 meaning no panel.
 */
using UnityEngine;

public class UiPanelID  {
	public const int Panel_NONE = 0;
	public const int Panel_MainMenu = 1;
	public const int Panel_GameRun = 2;
	public const int Panel_SelectPlayer = 3;
	public UiPanelID()
	{
		
	}
}
