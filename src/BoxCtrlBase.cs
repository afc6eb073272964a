using UnityEngine;

/// <summary>
/// What every box does: a swipe that begins on the box slides it until a wall (OBSTACLE) or
/// another box stops it. The statics belong to each controller class, since the maps read them by
/// class: isArrived stays true while no box of that class is moving.
/// </summary>
public abstract class BoxCtrlBase<TSelf> : MonoBehaviour where TSelf : BoxCtrlBase<TSelf>
{
	public static bool touchable = true;
	public static bool isArrived = true;
	public static bool isWarp_1 = false;
	public static bool isWarp_2 = false;

	static BoxCtrlBase<TSelf> moving;

	bool balltouch;
	Vector2 startPos;
	Vector3 target;
	AudioSource sfx;

	public static void moveReset(){
		moving = null;
		isArrived = true;
	}

	protected virtual bool Swipeable(){
		return true;
	}

	/// <summary>Called once for each move that changes the box's cell.</summary>
	protected abstract void Moved(Vector3 dir);

	void Awake(){
		sfx = GetComponent<AudioSource>();
	}

	void Update(){
		if(moving == this && Vector3.Distance(transform.position, target) < 0.01f){
			moving = null;
			isArrived = true;
		}

		if(Input.touchCount != 1){
			return;
		}
		Touch touch = Input.GetTouch(0);
		if(touch.phase == TouchPhase.Began){
			RaycastHit hit;
			balltouch = Swipeable() && Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, float.PositiveInfinity)
				&& hit.collider.gameObject == gameObject;
			if(balltouch){
				sfx.Play();
				startPos = touch.position;
			}
		}
		else if(touch.phase == TouchPhase.Ended && balltouch){
			balltouch = false;
			Vector2 direction = touch.position - startPos;
			if(Mathf.Abs(direction.y) > Mathf.Abs(direction.x)){
				Slide(new Vector3(0, direction.y > 0 ? 1 : -1, 0));
			}
			else if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
				Slide(new Vector3(direction.x > 0 ? 1 : -1, 0, 0));
			}
		}
	}

	/// <summary>
	/// Stops half a tile before the centre of the wall it meets, or a whole tile before another box.
	/// The box is 80% of a tile, so its scale gives the tile size.
	/// </summary>
	void Slide(Vector3 dir){
		float tile = transform.localScale.x / 0.8f;
		Vector3 pos = transform.position;
		RaycastHit hit;
		if(!Physics.Raycast(pos, dir, out hit, float.PositiveInfinity)){
			return;
		}
		Vector3 blocker = hit.collider.transform.position;
		float gap = hit.collider.CompareTag("OBSTACLE") ? tile / 2 : tile;
		Vector3 end = dir.x != 0 ? new Vector3(blocker.x - dir.x * gap, pos.y, pos.z) : new Vector3(pos.x, blocker.y - dir.y * gap, pos.z);
		if(Vector3.Distance(pos, end) < tile / 2){
			return;
		}
		target = end;
		moving = this;
		isArrived = false;
		iTween.MoveTo(gameObject, iTween.Hash("x", end.x, "y", end.y, "z", end.z, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
		Moved(dir);
	}
}

/// <summary>SingleScene boxes: ignore swipes while not touchable; a move costs one STAR but at practice stage 1000.</summary>
public abstract class SingleBoxCtrl<TSelf> : BoxCtrlBase<TSelf> where TSelf : SingleBoxCtrl<TSelf>
{
	protected override bool Swipeable(){
		return touchable;
	}

	protected override void Moved(Vector3 dir){
		UICtrl.movecount++;
		if(StageCtrl.stage != 1000){
			EncryptedPlayerPrefs.SetInt("STAR", EncryptedPlayerPrefs.GetInt("STAR", 0) - 1);
			UICtrl.instance.SetStarnum();
		}
	}
}

/// <summary>MultiScene2 boxes: they move only while the round runs, and each move is counted for the race.</summary>
public abstract class MultBoxCtrl<TSelf> : BoxCtrlBase<TSelf> where TSelf : MultBoxCtrl<TSelf>
{
	MapMult map;

	void Start(){
		map = GameObject.Find("PhotonInit").GetComponent<MapMult>();
	}

	protected override bool Swipeable(){
		return map.isStart;
	}

	protected override void Moved(Vector3 dir){
		MapMult.mymovecount++;
	}
}
