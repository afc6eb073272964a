using UnityEngine;

/// <summary>The tutorial's green box: a right move ends step 1 (TUTO 0 to 1), an up move step 4 (6 to 7).</summary>
public class BoxCtrl_tuto : BoxCtrlBase<BoxCtrl_tuto>
{
	protected override void Moved(Vector3 dir){
		int tuto = EncryptedPlayerPrefs.GetInt("TUTO", 0);
		if(tuto == 0 && dir.x > 0){
			EncryptedPlayerPrefs.SetInt("TUTO", 1);
		}
		else if(tuto == 6 && dir.y > 0){
			EncryptedPlayerPrefs.SetInt("TUTO", 7);
		}
	}
}
