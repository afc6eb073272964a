using UnityEngine;

/// <summary>Stage select (StageScene): the chosen stage is what Map builds in SingleScene.</summary>
public class StageCtrl : MonoBehaviour
{
	public static int stage;

	public void SelectStage(int num){
		stage = num;
		Application.LoadLevel("SingleScene");
	}
}
