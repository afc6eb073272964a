using UnityEngine;
using UnityEngine.UI;

/// <summary>The 60 second limit of a time-limit stage, counted while Map.isTimerStart holds.</summary>
public class CoolTimeButton_time : MonoBehaviour
{
	public static bool isStageTimeOver = false;

	public Text timetxt;
	public float leftTime = 60f;

	void FixedUpdate(){
		if(!Map.isTimerStart){
			return;
		}
		leftTime -= Time.deltaTime;
		if(leftTime <= 0){
			leftTime = 0;
			isStageTimeOver = true;
		}
		timetxt.text = "" + (int)leftTime;
	}
}
