/*
 * When added, turns saving off, wipes the saved game state and player prefs, then quits.
 */
using UnityEngine;

public class DebugDataWipe : MonoBehaviour
{
	#region Messages

	private void Start()
	{
		Main.IsSavingEnabled = false;
		SaveSystem.clear_all();
		SaveSystem.save_game_state("TycoonSave");
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Application.Quit();
	}

	#endregion
}
