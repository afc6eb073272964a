using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>The red star button: a rewarded ad watched to the end gives the stage its third red star.</summary>
public class CoolTimeButton_redstar : MonoBehaviour
{
	public static bool isadover = false;

	public void ShowRewardedAd(){
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result){
		if(result == ShowResult.Finished){
			isadover = true;
			Map.instance.GetRedStar();
		}
	}
}
