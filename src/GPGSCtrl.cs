using UnityEngine;

/// <summary>Signs in to the games service; leaderboard, achievements and reports need isLogin.</summary>
public class GPGSCtrl : MonoBehaviour
{
	public static GPGSCtrl instance;
	public bool isLogin;

	void Awake(){
		instance = this;
	}

	void Start(){
		Social.localUser.Authenticate((bool success) => {
			isLogin = success;
		});
	}
}
