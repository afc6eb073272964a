using UnityEngine;

/// <summary>The tutorial's blue box: a left move ends step 3 (TUTO 4 to 5).</summary>
public class BoxCtrl2_tuto : BoxCtrlBase<BoxCtrl2_tuto>
{
	protected override void Moved(Vector3 dir){
		if(EncryptedPlayerPrefs.GetInt("TUTO", 0) == 4 && dir.x < 0){
			EncryptedPlayerPrefs.SetInt("TUTO", 5);
		}
	}
}
