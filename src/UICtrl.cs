using UnityEngine;
using UnityEngine.UI;

/// <summary>The stage's game UI (object "GameUI"): star and move counts, reset, next stage, menu.</summary>
public class UICtrl : MonoBehaviour
{
	public static UICtrl instance;
	public static int movecount = 0;
	public static bool isReset = false;

	public Text startxt;
	public Text movetxt;

	void Awake(){
		instance = this;
		movecount = 0;
	}

	void Start(){
		SetStarnum();
	}

	void Update(){
		movetxt.text = "" + movecount;
	}

	public void SetStarnum(){
		startxt.text = "" + EncryptedPlayerPrefs.GetInt("STAR", 0);
	}

	/// <summary>Starting over costs one star; Map reloads the stage when it sees isReset.</summary>
	public void ResetStage(){
		EncryptedPlayerPrefs.SetInt("STAR", EncryptedPlayerPrefs.GetInt("STAR", 0) - 1);
		SetStarnum();
		isReset = true;
	}

	public void NextStage(){
		StageCtrl.stage++;
		Application.LoadLevel("SingleScene");
	}

	public void GoMenu(){
		Application.LoadLevel("MenuScene");
	}
}
