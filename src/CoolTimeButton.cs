using UnityEngine;

/// <summary>Holds the cooldown that the menu and the maps count down.</summary>
public class CoolTimeButton : MonoBehaviour
{
	public static float leftTime;
}
