using UnityEngine;

/// <summary>The player's saved ID (object "Pref" in MenuScene); "Default" until one is entered.</summary>
public class PlayPrefCtrl : MonoBehaviour
{
	public string user_id;

	void Awake(){
		user_id = EncryptedPlayerPrefs.GetString("USERID", "Default");
	}
}
