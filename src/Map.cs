/*
 * Builds and runs one puzzle stage on a grid. Start reads the language and stage number, then
 * setStageLevel picks a grid size and tables of wall lines, box cells, star cells and warp cells,
 * and the Make methods instantiate prefabs at positions computed from mapSize, tileSize and
 * GenPos. Each frame Update polls up to five box controllers: it removes star objects near an
 * arrived box, moves boxes between the two warps, and starts ShowScore once no object tagged STAR
 * is left. ShowScore grades the move count against a best and an average fetched by LoadScore,
 * adds currency stored under STAR, and posts the result back through SaveData. Static flags such
 * as isClear, isTimerStart and the reset positions are shared with other scripts, and Start resets
 * several of them for each stage load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// One instance per scene; Awake publishes it through instance, and the static fields below outlive
/// the scene, so their values carry from one stage load to the next unless Start resets them.
/// </summary>
public class Map : MonoBehaviour {

/// <summary>
/// World width of one grid cell. Every placement formula multiplies cell or line indices by it, and
/// Start derives boxsize as 80 percent of it, which is 1.6 for the default 2.
/// </summary>
public float tileSize = 2f;
public Transform tilePrefab;
/// <summary>
/// Wall prefabs: those ending _h are laid along rows and rotated 90 degrees about z, those ending
/// _v along columns. The _r variants go on the border and on lines listed in the wall arrays; the
/// _f variants go on every other interior line in MakeObstacle.
/// </summary>
public Transform obsPrefab_h_r;
public Transform obsPrefab_v_r;
public Transform obsPrefab_h_f;
public Transform obsPrefab_v_f;
/// <summary>
/// Box prefabs chosen by row index in ballArr: row 0 uses ball, row 1 ball2, and so on up to row 4
/// with ball5; MakeBall places nothing for a sixth row.
/// </summary>
public Transform ball;
public Transform ball2;
public Transform ball3;
public Transform ball4;
public Transform ball5;
/// <summary>
/// Placed by MakeWarp at row 0 of warp_1 and warp_2; Update looks up objects tagged WARP1 and WARP2
/// to move boxes between the two.
/// </summary>
public Transform warp1;
public Transform warp2;
/// <summary>
/// Instantiated by MakeStar and MakeRandObs; the clear test in Update looks for any object tagged
/// STAR.
/// </summary>
public Transform star;
/// <summary>
/// Grid size in cells, x columns by y rows. Each setStageLevel branch sets it before any Make call,
/// and the Make loops compare integer indices against these float components.
/// </summary>
public Vector2 mapSize;

/// <summary>
/// Endpoints for SaveScore and LoadScore.
/// </summary>
string urlSave = "http://scores.example/SaveData.php";
string urlLoad = "http://scores.example/GetData.php";

/// <summary>
/// Stage numbers that run with the time limit; filled and scanned by CheckTimerStage.
/// </summary>
public int[] timemap;

/// <summary>
/// Interior wall lists as {x, y} rows. In obsArr_v, x is the vertical grid line (0 is the left
/// border) and y the row; in obsArr_h, x is the column and y the horizontal grid line (0 is the
/// bottom border). A listed line gets the _r prefab.
/// </summary>
public int[,] obsArr_h;
public int[,] obsArr_v;
/// <summary>
/// Practice-only list of cells, not grid lines, that MakeRandObs surrounds with wall segments; one
/// of these cells, picked at random, also receives the star.
/// </summary>
public int[,] obsArr;
/// <summary>
/// Starting cells as {x, y} rows; the row order decides which box prefab and which reset position
/// each cell gets.
/// </summary>
public int[,] ballArr;
/// <summary>
/// Star cells as {x, y} rows; MakeStar places one star per row.
/// </summary>
public int[,] starArr;
/// <summary>
/// One-row {x, y} cells of the two warps; MakeWarp reads only row 0 of each.
/// </summary>
public int[,] warp_1;
public int[,] warp_2;

/// <summary>
/// Row counts of the arrays above, computed as Length / 2 because each two-column row adds two
/// elements; {{2,1},{2,3}} has Length 4 and gives 2. A count left at 0 makes the matching lookup
/// loop do nothing.
/// </summary>
public int obsLength_h;
public int obsLength_v;
public int obsLength;
public int ballLength;
public int starLength;
/// <summary>
/// Scratch flag for MakeObstacle: set to 1 when the current line is listed and put back to 0 as
/// soon as that line's red wall is placed, so the next line starts unflagged.
/// </summary>
public int check;

public GameObject ClearEffect;

/// <summary>
/// Static, so it keeps its value across scene loads; once true it stops the per-box blocks in
/// Update from starting ShowScore again. Start sets it back to false.
/// </summary>
public static bool isClear = false;
/// <summary>
/// Turns true when the first star object is collected; while it is false, Update keeps calling
/// CheckStar every frame.
/// </summary>
public bool isClear_pre = false;
/// <summary>
/// World positions of boxes 1 to 5 at stage start, written by MakeBall. Being static, a position
/// keeps the previous stage's value for any box index the current stage does not place.
/// </summary>
public static Vector3 ResetPosition;
public static Vector3 ResetPosition_BALL2;
public static Vector3 ResetPosition_BALL3;
public static Vector3 ResetPosition_BALL4;
public static Vector3 ResetPosition_BALL5;


/// <summary>
/// Anchor object; Start copies its position into GenPos, and that offset is added to every tile,
/// wall, box, star and warp position so the grid is centered on it.
/// </summary>
public GameObject Gen;
public Vector2 GenPos;

public GameObject popupgame;

/// <summary>
/// Score stars switched on one at a time in ShowScore; how many appear follows the grade.
/// </summary>
public GameObject sco_star1;
public GameObject sco_star2;
public GameObject sco_star3;
public GameObject record;
public GameObject popupfail;
public GameObject popupend;
public GameObject popupguide;
public Text missiontxt;

/// <summary>
/// Set to 5 for stage 1 and to 100 for practice; other stages leave the static value from before.
/// </summary>
public static int stage_movecount = 0;

public GameObject uictrl;
public GameObject particle;

public GameObject coment;
public Text comenttxt;
public Text endtxt;


private AudioSource sfx;

/// <summary>
/// Values parsed from the score server by SplitData. Until LoadScore completes they stay at 0,
/// which ShowScore treats as a first clear through usernumber.
/// </summary>
public int usernumber;
public int stage_best;
public int stage_avg;
/// <summary>
/// Language read from LANG: 0 or 1 selects the English mission strings and 2 the Korean ones; any
/// other value leaves the scene's texts as they are.
/// </summary>
public int langch;
public Text besttxt;
public Text avgtxt;
public Text getstartxt;
public Text failtxt;
public Text reviewtxt1;
public Text reviewtxt2;
public Text gettxt;

public GameObject newrecord;
public GameObject goodrecord;
public GameObject perfectrecord;
public GameObject badrecord;

/// <summary>
/// Sound clips: index 2 plays when a star object is removed, index 0 when a box warps.
/// </summary>
public AudioClip[] ad;

public GameObject popuptutorial;
public GameObject popuptutorial2;

public GameObject popup_review;
public GameObject popup_getstar;
public GameObject popup_exit;

public GameObject popuperror;

/// <summary>
/// Static; true while the current stage runs with the time limit, set by CheckTimerStage or
/// StartTimer. Start, ShowScore and GameFail clear it.
/// </summary>
public static bool isTimerStart;
/// <summary>
/// Static; set by CheckAlphaStage for stage 141 and above and cleared in Start.
/// </summary>
public static bool isAlphaStage;




public GameObject nextbtn;

public GameObject addredstar;

/// <summary>
/// Interstitial ad created and loaded in Start and shown by ShowAD after some clears.
/// </summary>
public GoogleMobileAds.Api.InterstitialAd interstitial;
/// <summary>
/// The Map that last ran Awake, reachable from other scripts.
/// </summary>
public static Map instance;

/// <summary>
/// Uniform scale for boxes, stars and warps; Start sets it to tileSize * 0.8 before setStageLevel
/// instantiates them.
/// </summary>
public static float boxsize = 1f;


 /// <summary>
 /// Awake runs before any Start in the scene, so instance is set before other scripts' Start
 /// methods could read it.
 /// </summary>
 void Awake()
 {
         instance = this;
 }
 

/// <summary>
/// Sets up the stage in a fixed order: clear the static flags, read settings, start loading an ad,
/// compute boxsize, show the timer banner, build the stage, reset the five box controllers and
/// fetch scores. boxsize and GenPos must be assigned before setStageLevel because every Make method
/// reads them.
/// </summary>
void Start () {
	isTimerStart = false;
	isAlphaStage = false;

	// Assigned before the first EncryptedPlayerPrefs read in this method; every stored value this
	// class reads or writes goes through that class.
	EncryptedPlayerPrefs.keys = new string[]{"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5"};

	langch = EncryptedPlayerPrefs.GetInt("LANG",0);
	// Only the Korean setting replaces these labels; the English values keep the texts from the
	// scene.
	if(langch == 2){
		failtxt.text = "미션넘버안에 별을 획득해야해요\n 다시도전하기";
		reviewtxt1.text = "평점과 리뷰를 남기면";
		reviewtxt2.text = "별 50개를 획득 할 수 있어요";
		gettxt.text = "별 50개를 획득하였어요";
	}

	// Loading starts with the stage; ShowAD later calls Show on this same object after a clear.
	interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
	GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

	interstitial.LoadAd(request);

		// With the default tileSize of 2 this gives 1.6, so boxes, stars and warps are drawn
		// smaller than a cell.
		boxsize = tileSize * 0.8f;
		// The banner and the timer check run for stages above 19 except 20 and practice (1000).
		// Stage 23 appears in timemap, so its banner reads Time Limit Mode; stage 21 does not, so
		// it reads Let's Move.
		if(StageCtrl.stage > 19 && StageCtrl.stage != 20 && StageCtrl.stage != 1000){
			CheckTimerStage();
			if(isTimerStart == true){
				comenttxt.text = "Time Limit Mode!";
			} else {
				comenttxt.text = "Let's Move!";
			}
			coment.SetActive(true);
			}

	// isClear is static; without this reset a stage loaded after a clear would never pass the
	// isClear == false test in Update and could not finish.
	isClear = false;
	isClear_pre = false;

	// Must come before setStageLevel, since every position formula adds GenPos.
	GenPos = Gen.transform.position;

	setStageLevel();

	// Each of the five box controllers is reset after the new boxes exist.
	BoxCtrl.moveReset();
	BoxCtrl2.moveReset();
	BoxCtrl3.moveReset();
	BoxCtrl4.moveReset();
	BoxCtrl5.moveReset();
	particle.SetActive(false);

	sfx = GetComponent<AudioSource>();

	// Practice has no server record: scores are loaded only for numbered stages, and the record
	// panel is hidden in practice.
	if(StageCtrl.stage != 1000){
	LoadData();
	}

	if(StageCtrl.stage == 1000){
		record.SetActive(false);
	}
}

/// <summary>
/// Runs ReviewIe as a coroutine, which it needs because ReviewIe waits between steps.
/// </summary>
public void ReviewLink(){
	StartCoroutine(ReviewIe());
}

/// <summary>
/// Hides the prompt and stores REVIEW = 1 before opening the store page, so ReviewCall never shows
/// the prompt again. After half a second it adds 50 to STAR, for example 120 becomes 170, refreshes
/// the counter through UICtrl and shows the reward popup.
/// </summary>
IEnumerator ReviewIe(){
	popup_review.SetActive(false);
	
	EncryptedPlayerPrefs.SetInt("REVIEW",1);
	Application.OpenURL("https://play.google.com/store/apps/details?id=com.CALROLIA.MoveBox&hl=ko");
	yield return new WaitForSeconds(0.5f);
	int star = EncryptedPlayerPrefs.GetInt("STAR",0);
	star += 50;
	EncryptedPlayerPrefs.SetInt("STAR",star);
	UICtrl.instance.SetStarnum();
	popup_getstar.SetActive(true);
}


/// <summary>
/// Turns the time limit on for the current stage without consulting timemap.
/// </summary>
public void StartTimer(){
	isTimerStart = true;
}

/// <summary>
/// Sets isTimerStart when the stage number appears anywhere in timemap; it never sets it to false,
/// relying on Start having done so. For stage 62 the scan finds a match and turns the timer on; for
/// stage 60 nothing matches and the flag stays false.
/// </summary>
public void CheckTimerStage(){
	obsArr_h = new int[,]{{0,1}};
	timemap = new int[]{18,26,58,73,30,31,35,62,23,71,45,32,36,28,57,24,78,27,53,52,81,128,87,64,42,33,
	40,68,25,29,72,37,34,63,54,75,38,43,118,46,148,96,51,67,66,41,76,48,85,59,123,61,110,74,39,
	104,88};

	foreach (int timeStage in timemap)
		{		
		if(timeStage == StageCtrl.stage){
			isTimerStart = true;
		}
		}
} // CheckTimerStage

/// <summary>
/// One-way switch: sets the flag for stage 141 and above and leaves it as it was below that.
/// </summary>
public void CheckAlphaStage(){
	if(StageCtrl.stage >= 141){
		isAlphaStage = true;
	}
} // CheckAlphaStage


/// <summary>
/// Posts stage, player count, best and average as form fields and logs the reply. Nothing is sent
/// when best is 0, and a failed request is only logged, with no retry.
/// </summary>
public IEnumerator SaveScore(int stage, int usernum, int best, int avg){
	if(best != 0){
	WWWForm form = new WWWForm();
	form.AddField("stage", stage);
	form.AddField("usernum", usernum);
	form.AddField("best", best);
	form.AddField("avg", avg);

	WWW www = new WWW(urlSave,form);
	// Yielding the request suspends the coroutine until the download finishes or fails.
	yield return www;

	if(string.IsNullOrEmpty(www.error)){
	Debug.Log(www.text);
	}
	else{
	Debug.Log("Error : " + www.error);
	}
	}
} // SaveScore

/// <summary>
/// Posts only the stage number. On success the reply goes to SplitData; on failure the score fields
/// keep their current values, which are 0 in a fresh scene.
/// </summary>
public IEnumerator LoadScore(){
	WWWForm form = new WWWForm();
	form.AddField("stage", StageCtrl.stage);


	WWW www = new WWW(urlLoad,form);
	yield return www;

	if(string.IsNullOrEmpty(www.error)){
	Debug.Log("www : " + www.text);
	SplitData(www.text);
	}
	else{
	Debug.Log("Error : " + www.error);
	}
} // LoadScore


/// <summary>
/// Expects at least three comma-separated integers: player count, best, average. The reply
/// "12,7,15" gives usernumber 12, stage_best 7 and stage_avg 15, with the labels showing 7 and 14.
/// Fewer fields make the indexing throw, and non-numeric text makes int.Parse throw.
/// </summary>
public void SplitData(string www){

	string[] values = www.Split(',');

	// An empty or zero field means no player yet; usernumber 0 later sends ShowScore into the
	// first-clear branch.
	if(values[0] == string.Empty || int.Parse(values[0]) == 0){
		usernumber = 0;
	} else {
		usernumber = int.Parse(values[0]);
	}
		
	// A missing best or average becomes 100, so a clear in up to 100 moves cannot land in the fail
	// branch for lack of data.
	if(values[1] == string.Empty || int.Parse(values[1]) == 0){
		stage_best = 100;
	} else {
		stage_best = int.Parse(values[1]);
		}

	if(values[2] == string.Empty || int.Parse(values[2]) == 0){
		stage_avg = 100;
	} else {
		stage_avg = int.Parse(values[2]);
	}

	// avgtxt shows twice the best, not stage_avg: with best 7 it shows 14. SaveData sends the same
	// doubled value as the average.
	besttxt.text = "" + stage_best;
	avgtxt.text = "" + (stage_best * 2);
	Debug.Log("test : " + stage_best);
} // SplitData


/// <summary>
/// Sends stage_best * 2 as the average, the same figure SplitData displays. ShowScore has already
/// incremented usernumber and lowered stage_best to a new record before calling this.
/// </summary>
public void SaveData(){

	StartCoroutine(SaveScore(StageCtrl.stage, usernumber, stage_best, stage_best * 2));
}

public void LoadData(){
	StartCoroutine(LoadScore());
}

/// <summary>
/// Shows the review prompt only while REVIEW is still 0; ReviewIe sets it to 1.
/// </summary>
public void ReviewCall(){
	int review = EncryptedPlayerPrefs.GetInt("REVIEW",0);

	if(review == 0){
		popup_review.SetActive(true);
	}
}


/// <summary>
/// Blocks input on all five box controllers; tutorial branches in setStageLevel call this while
/// their guide popup is open.
/// </summary>
public void NoTouch(){
		BoxCtrl.touchable = false;
		BoxCtrl2.touchable = false;
		BoxCtrl3.touchable = false;
		BoxCtrl4.touchable = false;
		BoxCtrl5.touchable = false;
} // NoTouch

/// <summary>
/// Touch returns only after StartTouch's 0.2 second wait.
/// </summary>
public void YesTouch(){
	StartCoroutine(StartTouch());
}

IEnumerator StartTouch(){
		yield return new WaitForSeconds(0.2f);
		BoxCtrl.touchable = true;
		BoxCtrl2.touchable = true;
		BoxCtrl3.touchable = true;
		BoxCtrl4.touchable = true;
		BoxCtrl5.touchable = true;

} // StartTouch

/// <summary>
/// Builds the stage numbered StageCtrl.stage. Each branch follows one order: set mapSize, MakeMap,
/// fill the wall lists and their lengths, MakeObstacle, then box, star and optional warp tables
/// followed by MakeBall, MakeStar and MakeWarp. Lengths must be recomputed right after each array
/// is assigned, because the Make methods loop to the stored count. Stages up to 20 also set a
/// mission text and open the guide. A number with no branch, such as 0 or 141, builds nothing.
/// </summary>
public void setStageLevel () {
	int stage = StageCtrl.stage;
	Debug.Log("Stage : " + stage);

	if(stage == 1){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Move to Star";
		}
		else if(langch == 2){
		missiontxt.text = "별을 획득하세요";
		}
		popupguide.SetActive(true);

		mapSize = new Vector2(2,2);
		MakeMap();

		obsArr_v = new int[,]{{0,1}};
		obsArr_h = new int[,]{{0,1}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{0,1}};
		ballLength = (ballArr.Length)/2;
		MakeBall();

		// A fresh 1x2 array holds zeros, so the single star lands on cell (0,0).
		starArr = new int[1,2];
		starLength = (starArr.Length)/2;
		MakeStar();
		// Only stage 1 sets this; later stages keep the static value.
		stage_movecount = 5;

	} // STAGE 1


// --------------------------------------------------

	else if(stage == 2){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Good\nCheck the Mission Number";
		}
		else if(langch == 2){
		missiontxt.text = "잘하셨어요\nMission 숫자안에 먹어야해요";
		}
		popupguide.SetActive(true);


		mapSize = new Vector2(3,3);
		MakeMap();
		
		obsArr_v = new int[,]{{1,0},{2,1}};
		obsArr_h = new int[,]{{1,2}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{0,2}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		
		starArr = new int[,]{{1,0}};
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 2

//---------------------------------------------------
	else if(stage == 3){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "You will get 3 Red Star\nWhen you get star within BEST number";
		}
		else if(langch == 2){
		missiontxt.text = "BEST 숫자안에 들어오면 3개의 Red Star를 얻어요";
		}
		popupguide.SetActive(true);

		mapSize = new Vector2(4,4);
		MakeMap();
		
		obsArr_v = new int[,]{{2,1},{2,3}};
		obsArr_h = new int[,]{{0,3},{1,2},{3,2}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{1,1}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		
		starArr = new int[,]{{3,3}};
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 3

//---------------------------------------------------

	else if(stage == 4){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Red Star is needed to open next 10 stages";
		}
		else if(langch == 2){
		missiontxt.text = "Red Star는 뒤에 스테이지를 열 때 사용됩니다";
		}
		popupguide.SetActive(true);

		mapSize = new Vector2(5,5);
		MakeMap();
		
		obsArr_v = new int[,]{{2,2},{2,4},{3,0}};
		obsArr_h = new int[,]{{0,2},{2,2},{4,3}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{3,2}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		
		starArr = new int[,]{{2,0}};
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 4

//---------------------------------------------------

	else if(stage >= 5 && stage <= 9){
		mapSize = new Vector2(5,5);
		MakeMap();
		
		obsArr_v = new int[,]{{2,0},{2,2},{2,4},{3,3}};
		obsArr_h = new int[,]{{0,3},{1,2},{3,4},{4,2}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();

	if(stage == 5){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Every Box is available";
		}
		else if(langch == 2){
		missiontxt.text = "어떤 상자를 사용해도 상관없어요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{0,0},{3,2}};
		starArr = new int[,]{{0,4}};
	} 
	else if(stage == 6){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Hint : Slide down Green Box first";
		}
		else if(langch == 2){
		missiontxt.text = "힌트 : 초록상자를 밑으로 먼저 내리세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{2,3},{2,4}};
		starArr = new int[,]{{0,2}};
	}
	else if(stage == 7){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Using other box is very important";
		}
		else if(langch == 2){
		missiontxt.text = "다른 상자를 이용하는 것은 매우 중요해요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{2,0},{2,3}};
		starArr = new int[,]{{4,2}};
	}
	else if(stage == 8){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Hint : Slide left Green Box first";
		}
		else if(langch == 2){
		missiontxt.text = "힌트 : 초록 상자를 먼저 왼쪽으로 이동하세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{4,2},{4,4}};
		starArr = new int[,]{{0,3}};
	}
	else if(stage == 9){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "You can get only half of Yellow star when you get star over BEST";
		}
		else if(langch == 2){
		missiontxt.text = "BEST 보다 많은 이동으로 별을 먹으면 움직임의 절반만 노란별을 얻습니다";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{0,0},{1,2}};
		starArr = new int[,]{{4,2}};
	}
		// Taken after the inner if chain, so one MakeBall and one MakeStar call serve all five
		// stages.
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 5 - 9

// ---------------------------------------------------
	
	else if(stage >= 10 && stage <= 14){
		mapSize = new Vector2(5,5);
		MakeMap();
		
		obsArr_v = new int[,]{{2,2},{3,0},{3,4}};
		obsArr_h = new int[,]{{0,2},{2,3},{4,3}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		if(stage == 10){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Move to Star With Warp!";
		}
		else if(langch == 2){
		missiontxt.text = "워프를 이용할 수 있어요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{0,4}};
		starArr = new int[,]{{2,2}};
		warp_1 = new int[,]{{2,4}};
		warp_2 = new int[,]{{4,2}};
	}
	else if(stage == 11){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "You can use reset button to restart with one star";
		}
		else if(langch == 2){
		missiontxt.text = "오른쪽 리셋버튼을 누르면 별 하나 차감과 다시 시작할 수 있어요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{4,2}};
		starArr = new int[,]{{4,3}};
		warp_1 = new int[,]{{2,2}};
		warp_2 = new int[,]{{2,4}};
	}
	else if(stage == 12){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Hint : Slide left Green Box and use Warp";
		}
		else if(langch == 2){
		missiontxt.text = "힌트 : 초록박스를 먼저 왼쪽으로 움직여 워프를 이용하세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{4,3}};
		starArr = new int[,]{{4,0}};
		warp_1 = new int[,]{{2,4}};
		warp_2 = new int[,]{{3,4}};
	}
	else if(stage == 13){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "You can save movecount with Warp";
		}
		else if(langch == 2){
		missiontxt.text = "워프를 잘 활용하면 이동횟수를 줄일 수 있어요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{4,2}};
		starArr = new int[,]{{0,2}};
		warp_1 = new int[,]{{1,0}};
		warp_2 = new int[,]{{2,2}};
	}
	else if(stage == 14){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Many Box can use Warp at the same time";
		}
		else if(langch == 2){
		missiontxt.text = "여러박스가 워프를 사용할 수 있어요";
		}
		popupguide.SetActive(true);

		// A fresh 1x2 array holds zeros, so the single box starts on cell (0,0).
		ballArr = new int[1,2];
		starArr = new int[,]{{4,4}};
		warp_1 = new int[,]{{0,1}};
		warp_2 = new int[,]{{0,2}};
	}

		// Runs for every stage from 10 to 14, which works because each of those branches assigns
		// both warp arrays above.
		MakeWarp();
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 10 - 14


//--------------------------------------------------

	else if(stage >= 15 && stage <= 19){
		mapSize = new Vector2(5,5);
		MakeMap();
		
		obsArr_v = new int[,]{{2,1},{2,4},{3,0},{3,2}};
		obsArr_h = new int[,]{{0,3},{1,2},{2,3},{4,3}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		if(stage == 15){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Hint : Don't use Warp";
		}
		else if(langch == 2){
		missiontxt.text = "힌트 : 워프를 사용하지 않는게 좋을 수도 있어요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{3,0},{3,4}};
		starArr = new int[,]{{2,2}};
		warp_1 = new int[,]{{1,1}};
		warp_2 = new int[,]{{4,4}};
	}
	else if(stage == 16){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Hint : Use Warp & Box";
		}
		else if(langch == 2){
		missiontxt.text = "힌트 : 워프와 다른 상자 모두 이용해 보세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{2,4},{4,2}};
		starArr = new int[,]{{0,2}};
		warp_1 = new int[,]{{0,3}};
		warp_2 = new int[,]{{3,0}};
	}
	else if(stage == 17){
		// Stage 17 shows the review prompt in place of a guide and does not call NoTouch, so input
		// stays enabled.
		ReviewCall();
		ballArr = new int[,]{{0,2},{2,4}};
		starArr = new int[,]{{1,1}};
		warp_1 = new int[,]{{0,3}};
		warp_2 = new int[,]{{4,1}};
	}
	else if(stage == 18){

		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "This is Time Limit Stage";
		}
		else if(langch == 2){
		missiontxt.text = "중간중간 시간제한 스테이지가 있어요\u202860초 안에 클리어하세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{2,1},{4,0}};
		starArr = new int[,]{{4,4}};
		warp_1 = new int[,]{{0,4}};
		warp_2 = new int[,]{{4,2}};
	}
	else if(stage == 19){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Now, Find Best way yourself";
		}
		else if(langch == 2){
		missiontxt.text = "이제 스스로 World BEST경로를 찾아보세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{2,1},{3,0}};
		starArr = new int[,]{{0,4}};
		warp_1 = new int[,]{{1,1}};
		warp_2 = new int[,]{{4,0}};
	}

		MakeWarp();
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 15 - 19

//---------------------------------------------------
	else if(stage >= 20 && stage <= 24){
		mapSize = new Vector2(5,5);
		MakeMap();
		
		obsArr_v = new int[,]{{2,0},{2,2},{2,4}};
		obsArr_h = new int[,]{{0,3},{2,3},{4,2}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();

		if(stage == 20){
		NoTouch();
		if(langch == 0 || langch == 1){
		missiontxt.text = "Move to 2 Stars!";
		}
		else if(langch == 2){
		missiontxt.text = "2개의 별을 획득하세요";
		}
		popupguide.SetActive(true);

		ballArr = new int[,]{{4,0},{4,4}};
		starArr = new int[,]{{0,2},{2,2}};
	}
	else if(stage == 21){
		ballArr = new int[,]{{2,2},{4,4}};
		starArr = new int[,]{{0,0}, {0,4}};
	}
	else if(stage == 22){
		ReviewCall();
		ballArr = new int[,]{{2,4},{4,2}};
		starArr = new int[,]{{0,2},{2,2}};
		// A fresh 1x2 array holds zeros, so warp_1 lands on cell (0,0).
		warp_1 = new int[1,2];
		warp_2 = new int[,]{{0,3}};
		MakeWarp();
	}	
	else if(stage == 23){
		ballArr = new int[,]{{0,0},{0,3},{3,0}};
		starArr = new int[,]{{2,2},{4,4}};
	}
	else if(stage == 24){
		ballArr = new int[,]{{1,1},{4,2},{4,4}};
		starArr = new int[,]{{0,2},{0,3},{2,2}};
	}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	} // STAGE 20 - 24

//-------------------------------------------------------

	else if(stage == 25){
		mapSize = new Vector2(6,6);
		MakeMap();
		
		obsArr_v = new int[,]{{1,1},{2,5},{3,0},{3,3},{4,2},{4,5}};
		obsArr_h = new int[,]{{0,3},{1,1},{2,3},{3,2},{5,2},{5,4}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{1,4}};
		starArr = new int[,]{{3,2}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	else if(stage == 26){
		mapSize = new Vector2(7,7);
		MakeMap();
		
		obsArr_v = new int[,]{{2,6},{3,0},{3,3},{4,1},{4,4},{5,6}};
		obsArr_h = new int[,]{{0,3},{0,5},{2,4},{3,5},{4,2},{6,2},{6,4}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{4,3}};
		starArr = new int[,]{{0,2}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	else if(stage == 27){
		mapSize = new Vector2(8,8);
		MakeMap();
		
		obsArr_v = new int[,]{{2,3},{2,7},{3,0},{3,5},{5,2},{5,7},{6,0},{6,4}};
		obsArr_h = new int[,]{{0,2},{0,5},{2,4},{3,6},{4,2},{5,5},{8,4},{7,4},{7,6}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{3,4}};
		starArr = new int[,]{{2,7}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	else if(stage == 28){
		mapSize = new Vector2(9,9);
		MakeMap();
		
		obsArr_v = new int[,]{{2,6},{3,2},{3,4},{3,8},{4,0},{4,3},{6,0},{6,2},{6,5},{7,8}};
		obsArr_h = new int[,]{{0,3},{0,6},{2,2},{2,7},{3,5},{4,3},{5,6},{6,2},{8,4},{8,7}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{4,5}};
		starArr = new int[,]{{8,4}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	else if(stage == 29){
		mapSize = new Vector2(10,10);
		MakeMap();
		
		obsArr_v = new int[,]{{2,0},{2,2},{3,5},{3,7},{3,9},{5,4},{6,3},{6,7},{7,9},{8,0},{8,5}};
		obsArr_h = new int[,]{{0,4},{0,7},{2,3},{2,8},{3,6},{4,4},{5,8},{6,3},{7,6},{9,5},{9,8}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		
		ballArr = new int[,]{{5,5}};
		starArr = new int[,]{{4,4}};
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 30 && stage <= 34){
		mapSize = new Vector2(10,11);
		MakeMap();
		
		obsArr_v = new int[,]{{3,0},{3,4},{3,6},{3,10},{4,8},{5,5},{6,0},{6,2},{7,3},{7,8},{7,10},{8,0}};
		obsArr_h = new int[,]{{0,2},{0,5},{0,8},{2,7},{3,4},{4,8},{5,3},{5,6},{6,4},{7,9},{9,4},{9,7}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
			
		if(stage == 30){
			ballArr = new int[,]{{4,8},{7,8}};
			starArr = new int[,]{{3,4}};
		}
		else if(stage == 31){
			ballArr = new int[,]{{6,10},{9,6}};
			starArr = new int[,]{{5,5}};
		}
		else if(stage == 32){
			ballArr = new int[,]{{0,5},{6,1}};
			starArr = new int[,]{{3,4}};
			warp_1 = new int[,]{{2,0}};
			warp_2 = new int[,]{{6,10}};
			MakeWarp();
		}
		else if(stage == 33){
			ReviewCall();
			ballArr = new int[,]{{6,9},{8,0},{9,7}};
			starArr = new int[,]{{3,4},{7,8}};
		}
		else if(stage == 34){
			ballArr = new int[,]{{2,8},{5,9},{9,4}};
			starArr = new int[,]{{3,4},{5,2},{5,5}};
			warp_1 = new int[,]{{5,3}};
			warp_2 = new int[,]{{9,9}};
			MakeWarp();
		}
		
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 35 && stage <= 39){
		mapSize = new Vector2(10,12);
		MakeMap();
		
		obsArr_v = new int[,]{{2,9},{3,0},{3,6},{4,3},{4,11},{6,0},{6,5},{6,8},{8,3},{8,7},{8,11}};
		obsArr_h = new int[,]{{0,2},{0,5},{0,8},{2,10},{3,4},{3,7},{5,8},{6,6},{7,4},{7,7},{9,5},{9,9}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
			
		if(stage == 35){
			ballArr = new int[,]{{3,6},{7,3}};
			starArr = new int[,]{{7,7}};
			warp_1 = new int[,]{{6,0}};
			warp_2 = new int[,]{{5,8}};
			MakeWarp();
		}
		else if(stage == 36){
			ballArr = new int[,]{{0,5},{4,9},{5,5}};
			starArr = new int[,]{{6,5}};
		}
		else if(stage == 37){
			ballArr = new int[,]{{1,2},{1,8},{4,7}};
			starArr = new int[,]{{2,9},{6,5}};
		}
		else if(stage == 38){
			ballArr = new int[,]{{0,11},{3,8},{4,5}};
			starArr = new int[,]{{6,5},{9,11}};
			warp_1 = new int[,]{{4,11}};
			warp_2 = new int[,]{{9,0}};
			MakeWarp();
		}	
		else if(stage == 39){
			ballArr = new int[,]{{4,5},{4,10},{8,2},{8,4}};
			starArr = new int[,]{{2,9},{3,3},{7,7}};
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 40 && stage <= 44){
		mapSize = new Vector2(10,13);
		MakeMap();
		
		obsArr_v = new int[,]{{2,2},{2,5},{3,0},{3,8},{3,12},{4,10},{5,4},{5,6},{6,0},{6,8},{7,2},{7,7},{7,10},{7,12}};
		obsArr_h = new int[,]{{0,4},{0,7},{0,10},{2,2},{2,5},{2,9},{4,6},{4,11},{5,5},{5,9},{7,3},{7,8},{7,11},{9,5},{9,9}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
			
		if(stage == 40){
			ballArr = new int[,]{{3,12},{8,1}};
			starArr = new int[,]{{4,6}};
			warp_1 = new int[,]{{4,4}};
			warp_2 = new int[,]{{9,9}};
			MakeWarp();
		}
		else if(stage == 41){
			ballArr = new int[,]{{5,8},{8,11}};
			starArr = new int[,]{{0,7},{5,4}};
		}
		else if(stage == 42){
			ReviewCall();
			ballArr = new int[,]{{1,1},{4,11},{6,5}};
			starArr = new int[,]{{0,9},{5,4}};
			warp_1 = new int[,]{{6,12}};
			warp_2 = new int[,]{{7,2}};
			MakeWarp();
		}
		else if(stage == 43){
			ballArr = new int[,]{{1,11},{8,1}};
			starArr = new int[,]{{0,7},{4,6},{9,9}};
			warp_1 = new int[,]{{0,3}};
			warp_2 = new int[,]{{4,10}};
			MakeWarp();
		}
		else if(stage == 44){
			ballArr = new int[,]{{2,12},{3,7},{7,5}};
			starArr = new int[,]{{4,6},{6,0},{9,9}};
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 45 && stage <= 49){
		mapSize = new Vector2(10,14);
		MakeMap();
		
		obsArr_v = new int[,]{{2,2},{2,5},{2,11},{3,9},{3,13},{4,0},{4,7},{5,3},{5,11},{6,2},{7,5},{7,9},{7,13},{8,0}};
		obsArr_h = new int[,]{{0,4},{0,8},{0,11},{2,2},{2,6},{2,12},{3,10},{4,4},{4,7},{5,12},{6,3},{6,6},{6,10},{9,3},{9,7},{9,10}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
			
		if(stage == 45){
			ballArr = new int[,]{{2,2},{8,13}};
			starArr = new int[,]{{4,3}};
			warp_1 = new int[,]{{0,3}};
			warp_2 = new int[,]{{0,8}};
			MakeWarp();
		}
		else if(stage == 46){
			ballArr = new int[,]{{0,11},{1,1},{7,8}};
			starArr = new int[,]{{4,3},{5,11}};
		}
		else if(stage == 47){
			ballArr = new int[,]{{1,1},{8,12}};
			starArr = new int[,]{{5,11},{9,7}};
			warp_1 = new int[,]{{4,3}};
			warp_2 = new int[,]{{9,10}};
			MakeWarp();
		}
		else if(stage == 48){
			ballArr = new int[,]{{1,1},{1,12},{6,9},{7,11}};
			starArr = new int[,]{{4,7},{6,2}};
			warp_1 = new int[,]{{7,0}};
			warp_2 = new int[,]{{9,0}};
			MakeWarp();
		}
		else if(stage == 49){
			ballArr = new int[,]{{0,4},{1,1},{6,6}};
			starArr = new int[,]{{3,9},{3,11},{4,7}};
			warp_1 = new int[,]{{6,13}};
			warp_2 = new int[,]{{9,10}};
			MakeWarp();
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage == 50){
		mapSize = new Vector2(10,15);
		MakeMap();
		
		obsArr_v = new int[,]{{2,1},{2,12},{3,4},{3,8},{3,14},{4,0},{4,2},{4,6},{4,11},{6,5},{6,10},{7,0},{7,2},{7,14},{8,8},{8,11}};
		obsArr_h = new int[,]{{0,3},{0,6},{0,11},{2,1},{2,4},{2,13},{3,3},{3,9},{4,7},{4,12},{5,10},{6,6},{7,3},{7,8},{7,11},{9,4},{9,10}};
		obsLength_v = (obsArr_v.Length)/2;
		obsLength_h = (obsArr_h.Length)/2;
		MakeObstacle();
		ballArr = new int[,]{{4,6},{9,7}};
		starArr = new int[,]{{0,3},{4,11}};
		
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 51 && stage <= 75){
			mapSize = new Vector2(10,15);
			MakeMap();

		if(stage >= 51 && stage <= 55){
			obsArr_v = new int[,]{{3,4},{3,11},{3,14},{4,0},{4,3},{4,7},{4,9},{5,6},{6,1},{6,9},{7,4},{7,12},{7,14},{8,0}};
			obsArr_h = new int[,]{{0,2},{0,5},{0,9},{0,13},{2,4},{2,11},{3,8},{3,10},{4,4},{5,2},{5,6},{6,10},{7,5},{7,13},{9,3},{9,6},{9,10},{9,13}};
		}
		else if(stage >= 56 && stage <= 60){
			obsArr_v = new int[,]{{2,3},{2,8},{2,10},{2,14},{3,0},{4,6},{4,10},{5,4},{5,14},{6,0},{6,7},{6,9},{8,3},{8,12},{8,14}};
			obsArr_h = new int[,]{{0,2},{0,6},{0,12},{1,10},{2,4},{2,8},{3,7},{4,10},{5,5},{6,8},{6,10},{7,4},{7,12},{9,3},{9,9},{9,13}};
		}
		else if(stage >= 61 && stage <= 65){
			obsArr_v = new int[,]{{2,0},{2,4},{3,6},{3,9},{4,2},{4,9},{4,12},{4,14},{5,0},{5,6},{6,11},{7,2},{7,14},{8,0},{8,4},{8,9}};
			obsArr_h = new int[,]{{0,2},{0,9},{0,13},{2,4},{2,7},{2,10},{3,12},{4,3},{4,9},{5,7},{6,3},{6,11},{7,5},{7,9},{9,3},{9,7},{9,12}};
		}
		else if(stage >= 66 && stage <= 70){
			obsArr_v = new int[,]{{2,3},{2,8},{2,12},{3,14},{4,0},{4,5},{4,10},{5,2},{5,8},{5,12},{6,4},{7,0},{7,11},{7,14},{8,6}};
			obsArr_h = new int[,]{{0,2},{0,6},{0,12},{2,4},{2,9},{2,12},{3,6},{3,10},{4,3},{5,9},{5,12},{6,5},{6,11},{7,7},{9,3},{9,9},{9,13}};
		}
		else if(stage >= 71 && stage <= 75){
			obsArr_v = new int[,]{{2,0},{2,6},{3,11},{3,14},{4,3},{4,8},{5,0},{5,2},{6,5},{6,10},{6,14},{7,8},{7,12},{8,0}};
			obsArr_h = new int[,]{{0,5},{0,9},{0,13},{2,7},{2,11},{3,3},{3,9},{5,3},{5,10},{6,5},{7,8},{7,12},{9,4},{9,8},{9,13}};
		}
			// The five sub-ranges cover 51 to 75 without gaps, so both wall arrays are always
			// assigned before these lengths are taken.
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();

		if(stage == 51){
			ballArr = new int[,]{{1,10}};
			starArr = new int[,]{{6,9}};
		}
		else if(stage == 52){
			starArr = new int[,]{{5,6}};
			ballArr = new int[,]{{0,9},{3,10}};
		}
		else if(stage == 53){
			ReviewCall();
			starArr = new int[,]{{5,6}};
			ballArr = new int[,]{{1,12},{3,7}};
			warp_1 = new int[,]{{3,14}};
			warp_2 = new int[,]{{5,1}};
			MakeWarp();
		}
		else if(stage == 54){
			starArr = new int[,]{{3,7},{5,6}};
			ballArr = new int[,]{{4,11},{6,5}};
			warp_1 = new int[,]{{0,1}};
			warp_2 = new int[,]{{7,12}};
			MakeWarp();
		}
		else if(stage == 55){
			starArr = new int[,]{{3,7},{5,6},{6,9}};
			ballArr = new int[,]{{1,6},{4,12}};
			warp_1 = new int[,]{{0,6}};
			warp_2 = new int[,]{{7,7}};
			MakeWarp();
		}
		else if(stage == 56){
			starArr = new int[,]{{3,6}};
			ballArr = new int[,]{{5,8}};
		}
		else if(stage == 57){
			starArr = new int[,]{{6,7}};
			ballArr = new int[,]{{2,5},{2,11}};
		}
		else if(stage == 58){
			starArr = new int[,]{{2,8}};
			ballArr = new int[,]{{1,5},{3,6}};
			warp_1 = new int[,]{{5,0}};
			warp_2 = new int[,]{{8,10}};
			MakeWarp();
		}
		else if(stage == 59){
			starArr = new int[,]{{3,6},{7,3}};
			ballArr = new int[,]{{7,4},{8,11}};
			warp_1 = new int[,]{{5,0}};
			warp_2 = new int[,]{{6,0}};
			MakeWarp();
		}
		else if(stage == 60){
			starArr = new int[,]{{2,8},{4,10},{5,4}};
			ballArr = new int[,]{{2,2},{3,7},{5,6}};
			warp_1 = new int[,]{{0,5}};
			warp_2 = new int[,]{{7,14}};
			MakeWarp();
		}
		else if(stage == 61){
			starArr = new int[,]{{2,6}};
			ballArr = new int[,]{{4,7}};
		}
		else if(stage == 62){
			starArr = new int[,]{{3,11}};
			ballArr = new int[,]{{5,13},{6,5}};
		}
		else if(stage == 63){
			starArr = new int[,]{{2,4}};
			ballArr = new int[,]{{2,11},{3,3}};
			warp_1 = new int[,]{{0,6}};
			warp_2 = new int[,]{{7,14}};
			MakeWarp();
		}
		else if(stage == 64){
			starArr = new int[,]{{0,8},{6,11}};
			ballArr = new int[,]{{5,2},{9,6}};
			warp_1 = new int[,]{{6,14}};
			warp_2 = new int[,]{{7,0}};
			MakeWarp();
		}
		else if(stage == 65){
			starArr = new int[,]{{2,6},{3,12},{6,11}};
			ballArr = new int[,]{{3,2},{5,10}};
			warp_1 = new int[,]{{0,8}};
			warp_2 = new int[,]{{0,14}};
			MakeWarp();
		}
		else if(stage == 66){
			starArr = new int[,]{{5,8}};
			ballArr = new int[,]{{1,9}};
		}
		else if(stage == 67){
			starArr = new int[,]{{6,5}};
			ballArr = new int[,]{{3,12},{5,2}};
		}
		else if(stage == 68){
			starArr = new int[,]{{9,9}};
			ballArr = new int[,]{{1,11},{4,13}};
			warp_1 = new int[,]{{4,0}};
			warp_2 = new int[,]{{9,12}};
			MakeWarp();
		}
		else if(stage == 69){
			starArr = new int[,]{{2,8},{6,11}};
			ballArr = new int[,]{{3,4},{6,3},{7,9}};
			warp_1 = new int[,]{{0,3}};
			warp_2 = new int[,]{{9,13}};
			MakeWarp();
		}
		else if(stage == 70){
			starArr = new int[,]{{3,10},{6,4},{7,6}};
			ballArr = new int[,]{{1,9},{2,12},{4,3}};
			warp_1 = new int[,]{{5,2}};
			warp_2 = new int[,]{{6,11}};
			MakeWarp();
		}
		else if(stage == 71){
			starArr = new int[,]{{6,5}};
			ballArr = new int[,]{{1,9}};
		}
		else if(stage == 72){
			ReviewCall();
			starArr = new int[,]{{2,6}};
			ballArr = new int[,]{{1,7},{2,10}};
		}
		else if(stage == 73){
			starArr = new int[,]{{5,10}};
			ballArr = new int[,]{{4,0},{5,5}};
			warp_1 = new int[,]{{0,10}};
			warp_2 = new int[,]{{9,4}};
			MakeWarp();
		}
		else if(stage == 74){
			starArr = new int[,]{{0,9},{5,10},{7,8}};
			ballArr = new int[,]{{7,11},{7,12}};
			warp_1 = new int[,]{{2,11}};
			warp_2 = new int[,]{{6,14}};
			MakeWarp();
		}
		else if(stage == 75){
			starArr = new int[,]{{0,5},{3,3}};
			ballArr = new int[,]{{3,11},{4,2},{6,6},{9,8}};
			warp_1 = new int[,]{{2,6}};
			warp_2 = new int[,]{{7,12}};
			MakeWarp();
		}

		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 76 && stage <= 80){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,0},{2,10},{2,11},{2,12},{2,13},{3,1},{3,2},{3,3},{3,7},{4,6},{4,14},{5,5},{6,5},{6,9},{6,10},{6,11},{6,12},{7,6},{7,14},{8,0},{8,9},{8,10},{8,11},{8,12}};
			obsArr_h = new int[,]{{0,3},{0,6},{0,10},{0,13},{2,10},{3,1},{3,3},{3,4},{3,7},{3,10},{4,1},{4,3},{4,4},{4,6},{4,10},{5,1},{5,4},{5,5},{6,6},{6,9},{6,13},{7,7},{7,9},{7,13},{9,2},{9,6},{9,11},{9,14}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 76){
			starArr = new int[,]{{6,6}};
			ballArr = new int[,]{{2,4},{7,3}};
			warp_1 = new int[,]{{3,1}};
			warp_2 = new int[,]{{6,14}};
			MakeWarp();
		}
		else if(stage == 77){
			starArr = new int[,]{{3,3}};
			ballArr = new int[,]{{0,6},{1,14},{5,8}};
			warp_1 = new int[,]{{5,5}};
			warp_2 = new int[,]{{9,6}};
			MakeWarp();
		}
		else if(stage == 78){
			starArr = new int[,]{{7,9}};
			ballArr = new int[,]{{4,7},{8,4},{9,11}};
			warp_1 = new int[,]{{5,5}};
			warp_2 = new int[,]{{6,12}};
			MakeWarp();
		}
		else if(stage == 79){
			starArr = new int[,]{{6,6},{7,10}};
			ballArr = new int[,]{{1,6},{8,4},{9,10}};
			warp_1 = new int[,]{{6,12}};
			warp_2 = new int[,]{{9,6}};
			MakeWarp();
		}
		else if(stage == 80){
			starArr = new int[,]{{3,3},{7,11}};
			ballArr = new int[,]{{2,0},{2,8},{6,2}};
			warp_1 = new int[,]{{3,1}};
			warp_2 = new int[,]{{6,12}};
			MakeWarp();
		}
		
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 81 && stage <= 85){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,0},{2,9},{2,10},{2,11},{2,12},{2,14},{4,1},{4,2},{4,3},{5,5},{5,6},{5,7},{6,0},{6,8},{6,14},{8,0},{8,8},{9,5},{9,6},{9,7},{9,14}};
			obsArr_h = new int[,]{{0,2},{0,6},{0,8},{0,11},{2,4},{2,9},{2,13},{3,4},{3,9},{3,13},{4,4},{4,9},{4,13},{5,4},{5,8},{6,7},{6,9},{7,7},{7,9},{8,8},{9,2},{9,4},{9,11}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
			
		if(stage == 81){
			ReviewCall();
			starArr = new int[,]{{2,9}};
			ballArr = new int[,]{{1,2},{2,6}};
			warp_1 = new int[,]{{5,0}};
			warp_2 = new int[,]{{6,14}};
			MakeWarp();
		}
		else if(stage == 82){
			starArr = new int[,]{{6,8}};
			ballArr = new int[,]{{5,1},{5,11}};
			warp_1 = new int[,]{{0,11}};
			warp_2 = new int[,]{{6,6}};
			MakeWarp();
		}
		else if(stage == 83){
			starArr = new int[,]{{2,10},{4,3}};
			ballArr = new int[,]{{1,5},{5,8}};
			warp_1 = new int[,]{{6,14}};
			warp_2 = new int[,]{{9,4}};
			MakeWarp();
		}
		else if(stage == 84){
			starArr = new int[,]{{2,10},{3,3},{6,8}};
			ballArr = new int[,]{{2,7},{6,4}};
			warp_1 = new int[,]{{9,4}};
			warp_2 = new int[,]{{9,11}};
			MakeWarp();
		}
		else if(stage == 85){
			starArr = new int[,]{{0,11},{5,7}};
			ballArr = new int[,]{{1,8},{4,0},{7,2}};
			warp_1 = new int[,]{{0,14}};
			warp_2 = new int[,]{{7,8}};
			MakeWarp();
		}
		
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 86 && stage <= 90){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{1,8},{1,9},{2,0},{2,6},{2,7},{2,10},{2,11},{2,14},{3,5},{3,9},{3,12},{4,6},{4,9},{5,1},{5,3},{6,6},{6,9},{7,0},{7,5},{7,9},{7,12},{7,14},{8,6},{8,7},{8,10},{8,11},{9,8},{9,9}};
			obsArr_h = new int[,]{{0,5},{1,8},{1,10},{2,6},{2,12},{3,5},{3,9},{3,10},{3,13},{4,1},{4,6},{4,13},{5,3},{5,6},{5,13},{6,5},{6,9},{6,10},{6,13},{7,6},{7,12},{8,8},{8,10},{9,4},{9,12}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 86){
			starArr = new int[,]{{5,3}};
			ballArr = new int[,]{{0,6},{8,14}};
		}
		else if(stage == 87){
			// A fresh 1x2 array holds zeros, so this stage's single star lands on cell (0,0).
			starArr = new int[1,2];
			ballArr = new int[,]{{3,7},{6,7}};
			warp_1 = new int[,]{{7,11}};
			warp_2 = new int[,]{{8,13}};
			MakeWarp();
		}
		else if(stage == 88){
			starArr = new int[,]{{4,1},{4,6}};
			ballArr = new int[,]{{1,4},{7,2}};
			warp_1 = new int[,]{{5,6}};
			warp_2 = new int[,]{{9,11}};
			MakeWarp();
		}
		else if(stage == 89){
			starArr = new int[,]{{4,1},{4,12},{5,3}};
			ballArr = new int[,]{{2,2},{3,8},{7,2}};
			warp_1 = new int[,]{{1,8}};
			warp_2 = new int[,]{{7,5}};
			MakeWarp();
		}
		else if(stage == 90){
			ReviewCall();
			starArr = new int[,]{{4,6},{5,6}};
			ballArr = new int[,]{{0,2},{2,2},{8,2}};
		}
		
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 91 && stage <= 95){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,5},{2,6},{2,7},{2,8},{2,9},{2,10},{2,11},{3,2},{3,7},{3,14},{4,0},{4,4},{4,9},{4,11},{5,2},{5,12},{6,3},{6,5},{6,6},{6,7},{6,8},{6,9},{6,10},{6,11},{7,0},{7,10},{8,2},{8,14},{9,6}};
			obsArr_h = new int[,]{{0,2},{0,6},{0,10},{2,2},{2,5},{2,9},{2,12},{3,5},{3,7},{3,12},{4,3},{4,5},{4,10},{4,12},{5,5},{5,7},{5,12},{6,4},{6,8},{7,2},{7,11},{8,7},{9,3},{9,9},{9,13}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 91){
			starArr = new int[,]{{3,7},{7,10}};
			ballArr = new int[,]{{1,12},{2,10},{3,14}};
			warp_1 = new int[,]{{0,14}};
			warp_2 = new int[,]{{3,11}};
			MakeWarp();
		} 
		else if(stage == 92){
			starArr = new int[,]{{2,6},{5,2}};
			ballArr = new int[,]{{1,3},{5,14},{7,11}};
			warp_1 = new int[,]{{0,2}};
			warp_2 = new int[,]{{5,9}};
			MakeWarp();
		}
		else if(stage == 93){
			starArr = new int[,]{{2,8},{9,3}};
			ballArr = new int[,]{{4,1},{6,13},{7,11}};
			warp_1 = new int[,]{{3,7}};
			warp_2 = new int[,]{{9,12}};
			MakeWarp();
		}
		else if(stage == 94){
			starArr = new int[,]{{6,0},{7,2}};
			ballArr = new int[,]{{2,9},{5,8},{5,11}};
			warp_1 = new int[,]{{1,13}};
			warp_2 = new int[,]{{5,5}};
			MakeWarp();
		}
		else if(stage == 95){
			starArr = new int[,]{{3,7},{9,8}};
			ballArr = new int[,]{{0,3},{4,2},{6,3}};
			warp_1 = new int[,]{{2,11}};
			warp_2 = new int[,]{{7,10}};
			MakeWarp();
		}
		
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 96 && stage <= 100){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,2},{2,3},{2,4},{2,5},{2,6},{2,7},{2,8},{2,9},{2,10},{2,11},{2,12},{3,14},{4,5},{4,6},{4,7},{4,8},{4,9},{4,10},{5,0},{5,3},{5,12},{6,5},{6,6},{6,7},{6,8},{6,9},{6,10},{8,2},{8,3},{8,4},{8,5},{8,6},{8,7},{8,8},{8,9},{8,10},{8,11},{8,12},{8,14}};
			obsArr_h = new int[,]{{0,3},{0,9},{2,2},{2,8},{2,13},{3,2},{3,13},{4,2},{4,5},{4,13},{5,4},{5,5},{5,8},{5,11},{5,13},{6,2},{6,10},{6,13},{7,2},{7,7},{7,12},{7,13},{9,3},{9,7},{9,12}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 96){
			starArr = new int[,]{{5,3},{9,7}};
			ballArr = new int[,]{{9,6},{9,12}};
			warp_1 = new int[,]{{2,8}};
			warp_2 = new int[,]{{9,11}};
			MakeWarp();
		}
		else if(stage == 97){
			ReviewCall();
			starArr = new int[,]{{5,5}};
			ballArr = new int[,]{{5,0},{9,12}};
			warp_1 = new int[,]{{0,1}};
			warp_2 = new int[,]{{5,10}};
			MakeWarp();
		}
		else if(stage == 98){
			starArr = new int[,]{{2,7},{5,7}};
			ballArr = new int[,]{{1,13},{6,0},{7,14},{9,7}};
			warp_1 = new int[,]{{2,8}};
			warp_2 = new int[,]{{9,2}};
			MakeWarp();
		}
		else if(stage == 99){
			starArr = new int[,]{{5,0},{7,12}};
			ballArr = new int[,]{{1,13},{6,1},{9,7}};
			warp_1 = new int[,]{{2,8}};
			warp_2 = new int[,]{{9,2}};
			MakeWarp();
		}
		else if(stage == 100){
			starArr = new int[,]{{4,6},{7,6}};
			ballArr = new int[,]{{0,9},{1,1},{8,1},{8,13}};
			warp_1 = new int[,]{{5,5}};
			warp_2 = new int[,]{{7,14}};
			MakeWarp();
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

	else if(stage >= 101 && stage <= 110){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{3,4},{3,11},{3,14},{4,0},{4,3},{4,7},{4,9},{5,6},{6,1},{6,9},{7,4},{7,12},{7,14},{8,0}};
			obsArr_h = new int[,]{{0,2},{0,5},{0,9},{0,13},{2,4},{2,11},{3,8},{3,10},{4,4},{5,2},{5,6},{6,10},{7,5},{7,13},{9,3},{9,6},{9,10},{9,13}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 101){
			starArr = new int[,]{{3,7},{3,9},{5,6},{6,9}};
			ballArr = new int[,]{{2,10},{5,3},{7,5}};
			warp_1 = new int[,]{{3,14}};
			warp_2 = new int[,]{{4,6}};
			MakeWarp();
		} 
		else if(stage == 102){
			starArr = new int[,]{{3,3},{3,11},{5,1},{7,12}};
			ballArr = new int[,]{{1,10},{2,10},{3,2},{4,13}};
			warp_1 = new int[,]{{5,6}};
			warp_2 = new int[,]{{9,2}};
			MakeWarp();
		}
		else if(stage == 103){
			starArr = new int[,]{{2,4},{2,14},{3,8},{9,10}};
			ballArr = new int[,]{{1,2},{5,12},{8,7}};
			warp_1 = new int[,]{{0,2}};
			warp_2 = new int[,]{{6,9}};
			MakeWarp();
		}
		else if(stage == 104){
			starArr = new int[,]{{3,10},{4,3},{6,10},{7,7}};
			ballArr = new int[,]{{5,11},{7,8},{9,11}};
			warp_1 = new int[,]{{7,5}};
			warp_2 = new int[,]{{7,14}};
			MakeWarp();
		}
		else if(stage == 105){
			starArr = new int[,]{{0,2},{2,6},{6,14}};
			ballArr = new int[,]{{5,8},{6,3},{7,7}};
			warp_1 = new int[,]{{8,0}};
			warp_2 = new int[,]{{9,9}};
			MakeWarp();
		}
		else if(stage == 106){
			starArr = new int[,]{{4,7},{7,4},{7,7}};
			ballArr = new int[,]{{1,10},{5,8}};
			warp_1 = new int[,]{{3,14}};
			warp_2 = new int[,]{{7,6}};
			MakeWarp();
		}
		else if(stage == 107){
			ReviewCall();
			starArr = new int[,]{{0,4},{0,8},{3,7},{4,3},{7,4}};
			ballArr = new int[,]{{5,11},{8,2},{8,5}};
			warp_1 = new int[,]{{0,9}};
			warp_2 = new int[,]{{5,1}};
			MakeWarp();
		}
		else if(stage == 108){
			starArr = new int[,]{{2,4},{2,14},{3,4},{5,6},{7,13}};
			ballArr = new int[,]{{1,11},{8,8}};
			warp_1 = new int[,]{{6,9}};
			warp_2 = new int[,]{{9,2}};
			MakeWarp();
		}
		else if(stage == 109){
			starArr = new int[,]{{5,11}};
			ballArr = new int[,]{{2,6},{3,8},{6,12},{7,5}};
			warp_1 = new int[,]{{2,11}};
			warp_2 = new int[,]{{9,3}};
			MakeWarp();
		}
		else if(stage == 110){
			starArr = new int[,]{{4,11}};
			ballArr = new int[,]{{3,8},{5,10},{6,12}};
			warp_1 = new int[,]{{0,5}};
			warp_2 = new int[,]{{8,11}};
			MakeWarp();
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 111 && stage <= 120){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,3},{2,8},{2,10},{2,14},{3,0},{4,6},{4,10},{5,4},{5,14},{6,0},{6,7},{6,9},{8,3},{8,12},{8,14}};
			obsArr_h = new int[,]{{0,2},{0,6},{0,12},{1,10},{2,4},{2,8},{3,7},{4,10},{5,5},{6,8},{6,10},{7,4},{7,12},{9,3},{9,9},{9,13}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 111){
			starArr = new int[,]{{2,8},{3,6},{5,4},{6,7},{6,9}};
			ballArr = new int[,]{{4,8},{8,10}};
			warp_1 = new int[,]{{3,11}};
			warp_2 = new int[,]{{9,0}};
			MakeWarp();
		} 
		else if(stage == 112){
			starArr = new int[,]{{2,12},{9,3}};
			ballArr = new int[,]{{3,13},{5,6},{8,13}};
			warp_1 = new int[,]{{0,12}};
			warp_2 = new int[,]{{6,10}};
			MakeWarp();
		}
		else if(stage == 113){
			starArr = new int[,]{{4,9},{5,4},{6,7},{6,9},{9,8}};
			ballArr = new int[,]{{1,7},{4,0}};
			warp_1 = new int[,]{{3,0}};
			warp_2 = new int[,]{{5,8}};
			MakeWarp();
		}
		else if(stage == 114){
			starArr = new int[,]{{5,7},{5,8},{5,9}};
			ballArr = new int[,]{{1,4},{3,2},{5,1},{5,13}};
			warp_1 = new int[,]{{0,11}};
			warp_2 = new int[,]{{7,12}};
			MakeWarp();
		}
		else if(stage == 115){
			starArr = new int[,]{{2,4},{2,5}};
			ballArr = new int[,]{{5,8},{5,14},{6,11},{8,12}};
			warp_1 = new int[,]{{3,7}};
			warp_2 = new int[,]{{7,12}};
			MakeWarp();
		}
		else if(stage == 116){
			starArr = new int[,]{{2,7},{5,7},{6,13}};
			ballArr = new int[,]{{0,3},{1,9},{3,12},{4,5}};
			warp_1 = new int[,]{{2,14}};
			warp_2 = new int[,]{{3,4}};
			MakeWarp();
		}
		else if(stage == 117){
			ReviewCall();
			starArr = new int[,]{{4,1},{4,2},{5,1},{5,2}};
			ballArr = new int[,]{{1,12},{3,7},{3,9},{5,5},{8,3}};
			warp_1 = new int[,]{{6,1}};
			warp_2 = new int[,]{{7,12}};
			MakeWarp();
		}
		else if(stage == 118){
			starArr = new int[,]{{3,6},{5,4},{9,3},{9,11}};
			ballArr = new int[,]{{0,10},{5,12}};
			warp_1 = new int[,]{{6,7}};
			warp_2 = new int[,]{{7,14}};
			MakeWarp();
		}
		else if(stage == 119){
			starArr = new int[,]{{0,14},{9,0},{9,14}};
			ballArr = new int[,]{{3,8},{8,10}};
			warp_1 = new int[,]{{5,5}};
			warp_2 = new int[,]{{7,12}};
			MakeWarp();
		}
		else if(stage == 120){
			starArr = new int[,]{{0,8},{0,9},{1,8},{5,9}};
			ballArr = new int[,]{{6,10},{7,5},{8,4}};
			warp_1 = new int[,]{{0,10}};
			warp_2 = new int[,]{{5,0}};
			MakeWarp();
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 121 && stage <= 130){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,0},{2,4},{3,6},{3,9},{4,2},{4,9},{4,12},{4,14},{5,0},{5,6},{6,11},{7,2},{7,14},{8,0},{8,4},{8,9}};
			obsArr_h = new int[,]{{0,2},{0,9},{0,13},{2,4},{2,7},{2,10},{3,12},{4,3},{4,9},{5,7},{6,3},{6,11},{7,5},{7,9},{9,3},{9,7},{9,12}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 121){
			starArr = new int[,]{{2,6},{2,9},{4,3},{4,9},{5,6}};
			ballArr = new int[,]{{3,8},{5,13},{7,11}};
			warp_1 = new int[,]{{3,12}};
			warp_2 = new int[,]{{9,7}};
			MakeWarp();
		} 
		else if(stage == 122){
			starArr = new int[,]{{2,7},{2,8},{2,9}};
			ballArr = new int[,]{{3,4},{5,13}};
			warp_1 = new int[,]{{0,13}};
			warp_2 = new int[,]{{7,4}};
			MakeWarp();
		}
		else if(stage == 123){
			starArr = new int[,]{{0,5},{2,4},{5,6},{7,4},{9,5}};
			ballArr = new int[,]{{0,6},{4,7},{6,9}};
			warp_1 = new int[,]{{0,4}};
			warp_2 = new int[,]{{4,9}};
			MakeWarp();
		}
		else if(stage == 124){
			starArr = new int[,]{{9,8},{9,10}};
			ballArr = new int[,]{{5,12},{8,13}};
			warp_1 = new int[,]{{9,7}};
			warp_2 = new int[,]{{9,11}};
			MakeWarp();
		}
		else if(stage == 125){
			starArr = new int[,]{{6,3},{6,4},{6,5},{6,6}};
			ballArr = new int[,]{{1,3},{3,7},{4,8}};
			warp_1 = new int[,]{{5,1}};
			warp_2 = new int[,]{{9,7}};
			MakeWarp();
		}
		else if(stage == 126){
			starArr = new int[,]{{0,3},{0,8},{4,3},{4,8}};
			ballArr = new int[,]{{5,0},{5,12},{7,10},{7,12}};
			warp_1 = new int[,]{{2,6}};
			warp_2 = new int[,]{{7,14}};
			MakeWarp();
		}
		else if(stage == 127){
			ReviewCall();
			starArr = new int[,]{{0,2},{0,4},{0,6},{0,8}};
			ballArr = new int[,]{{1,11},{2,11},{3,11}};
			warp_1 = new int[,]{{2,6}};
			warp_2 = new int[,]{{3,12}};
			MakeWarp();
		}
		else if(stage == 128){
			starArr = new int[,]{{0,2},{2,4},{2,6},{6,2},{6,11}};
			ballArr = new int[,]{{5,5}};
			warp_1 = new int[,]{{5,6}};
			warp_2 = new int[,]{{7,4}};
			MakeWarp();
		}
		else if(stage == 129){
			starArr = new int[,]{{3,10},{5,10}};
			ballArr = new int[,]{{1,5},{1,14},{6,5},{8,11}};
			warp_1 = new int[,]{{4,9}};
			warp_2 = new int[,]{{9,3}};
			MakeWarp();
		}
		else if(stage == 130){
			starArr = new int[,]{{3,4},{3,5},{4,4},{4,5}};
			ballArr = new int[,]{{0,3},{2,8},{5,3}};
			warp_1 = new int[,]{{6,14}};
			warp_2 = new int[,]{{7,5}};
			MakeWarp();
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}
	
	else if(stage >= 131 && stage <= 140){
			mapSize = new Vector2(10,15);
			MakeMap();
				
			obsArr_v = new int[,]{{2,3},{2,8},{2,12},{3,14},{4,0},{4,5},{4,10},{5,2},{5,8},{5,12},{6,4},{7,0},{7,11},{7,14},{8,6}};
			obsArr_h = new int[,]{{0,2},{0,6},{0,12},{2,4},{2,9},{2,12},{3,6},{3,10},{4,3},{5,9},{5,12},{6,5},{6,11},{7,7},{9,3},{9,9},{9,13}};
			obsLength_v = (obsArr_v.Length)/2;
			obsLength_h = (obsArr_h.Length)/2;
			MakeObstacle();
		
		if(stage == 131){
			starArr = new int[,]{{2,12},{3,14},{5,12},{7,14}};
			ballArr = new int[,]{{1,1},{3,2},{3,4}};
			warp_1 = new int[,]{{5,8}};
			warp_2 = new int[,]{{7,10}};
			MakeWarp();
		} 
		else if(stage == 132){
			starArr = new int[,]{{6,5},{6,6},{7,5},{7,6}};
			ballArr = new int[,]{{1,1},{4,12},{9,14}};
			warp_1 = new int[,]{{3,0}};
			warp_2 = new int[,]{{6,4}};
			MakeWarp();
		}
		else if(stage == 133){
			starArr = new int[,]{{4,7},{4,8},{4,9}};
			ballArr = new int[,]{{1,5},{4,1},{5,4},{7,4}};
			warp_1 = new int[,]{{4,14}};
			warp_2 = new int[,]{{6,0}};
			MakeWarp();
		}
		else if(stage == 134){
			starArr = new int[,]{{0,7},{2,0},{2,3},{6,11},{9,7}};
			ballArr = new int[,]{{1,10},{3,4},{4,9}};
			warp_1 = new int[,]{{0,6}};
			warp_2 = new int[,]{{0,12}};
			MakeWarp();
		}
		else if(stage == 135){
			starArr = new int[,]{{3,6},{3,7},{3,8}};
			ballArr = new int[,]{{1,11},{4,4},{8,7}};
			warp_1 = new int[,]{{2,9}};
			warp_2 = new int[,]{{7,6}};
			MakeWarp();
		}
		else if(stage == 136){
			starArr = new int[,]{{4,14},{5,14},{9,10},{9,11}};
			ballArr = new int[,]{{5,7},{8,1}};
			warp_1 = new int[,]{{5,9}};
			warp_2 = new int[,]{{7,6}};
			MakeWarp();
		}
		else if(stage == 137){
			ReviewCall();
			starArr = new int[,]{{4,6},{5,6},{6,8}};
			ballArr = new int[,]{{1,9},{4,2},{5,13},{7,5}};
			warp_1 = new int[,]{{2,3}};
			warp_2 = new int[,]{{3,10}};
			MakeWarp();
		}
		else if(stage == 138){
			starArr = new int[,]{{5,7},{6,8},{7,9},{7,10}};
			ballArr = new int[,]{{2,2},{2,11},{4,6}};
			warp_1 = new int[,]{{2,3}};
			warp_2 = new int[,]{{2,9}};
			MakeWarp();
		}
		else if(stage == 139){
			starArr = new int[,]{{0,7},{4,7},{9,7}};
			ballArr = new int[,]{{5,13},{7,1}};
			warp_1 = new int[,]{{2,12}};
			warp_2 = new int[,]{{5,8}};
			MakeWarp();
		}
		else if(stage == 140){
			starArr = new int[,]{{4,0},{4,3},{4,8},{4,14}};
			ballArr = new int[,]{{3,13},{7,9}};
			warp_1 = new int[,]{{1,9}};
			warp_2 = new int[,]{{2,8}};
			MakeWarp();
		}
		ballLength = (ballArr.Length)/2;
		MakeBall();
		starLength = (starArr.Length)/2;
		MakeStar();
	}

//----------------------------------------------------
	else if(stage == 1000){
		if(langch == 0 || langch == 1){
		missiontxt.text = "This is Practice\n You can enjoy with Friends!";
		}
		else if(langch == 2){
		missiontxt.text = "친구와 함께 즐길 수 있어요\n별이 소모되지 않아요";
		}

		// The PRACTICE flag makes the guide appear only on the first practice visit.
		int practice = EncryptedPlayerPrefs.GetInt("PRACTICE",0);
		if(practice == 0){
			EncryptedPlayerPrefs.SetInt("PRACTICE",1);
			popupguide.SetActive(true);
		}

		mapSize = new Vector2(10,15);
		MakeMap();

		// Starting values for 22 cells; most coordinates are overwritten just below, so only the
		// untouched components keep these values.
		obsArr = new int[,]{{0,1},{0,2},{0,3},{2,0},{2,4},{2,5},
		{2,14},{3,7},{3,8},{4,9},{4,10},{5,11},{5,12},{6,0},{6,14},
		{6,15},{6,14},{7,17},{7,18},{9,19},{9,20},{9,21}};

		// Random.Range with int bounds excludes the upper bound: entries 0 to 2 become left-edge
		// cells in rows 2 to 4, 6 to 8 and 11 to 12.
		obsArr[0,1] = Random.Range(2,5);
		obsArr[1,1] = Random.Range(6,9);
		obsArr[2,1]	= Random.Range(11,13);

		// Entries 3, 6, 13 and 16 move along the bottom row (y 0) or top row (y 14); the rest stay
		// in columns 2 to 7 with randomized rows.
		obsArr[3,0] = Random.Range(2,5);
		obsArr[4,1] = Random.Range(2,4);
		obsArr[5,1] = Random.Range(8,10);
	
		obsArr[6,0] = Random.Range(2,5);
		obsArr[7,1] = Random.Range(5,7);
		obsArr[8,1] = Random.Range(11,13);
	
		obsArr[9,1] = Random.Range(2,4);
		obsArr[10,1] = Random.Range(8,10);
		obsArr[11,1] = Random.Range(5,7);
		obsArr[12,1] = Random.Range(11,13);
		

		obsArr[13,0] = Random.Range(6,9);
		obsArr[14,1] = Random.Range(2,4);
		obsArr[15,1] = Random.Range(8,10);

		obsArr[16,0] = Random.Range(6,9);
		obsArr[17,1] = Random.Range(5,7);
		obsArr[18,1] = Random.Range(11,13);
		
		// Entries 19 to 21 are right-edge cells at x 9; with these bands the 22 cells never
		// coincide.
		obsArr[19,1] = Random.Range(2,5);
		obsArr[20,1] = Random.Range(6,9);
		obsArr[21,1] = Random.Range(11,13);

		// 22 rows, so MakeRandObs counts up to 22 matches.
		obsLength = (obsArr.Length)/2;

		// Each box gets its own pair of columns (0-1, 2-3, 4-5, 6-7, 8-9) and a row from 0 to 13.
		ballArr = new int[,]{{0,0},{1,1},{2,2},{3,3},{4,4}};

		ballArr[0,0] = Random.Range(0,2);
		ballArr[0,1] = Random.Range(0,14);
		ballArr[1,0] = Random.Range(2,4);
		ballArr[1,1] = Random.Range(0,14);
		ballArr[2,0] = Random.Range(4,6);
		ballArr[2,1] = Random.Range(0,14);
		ballArr[3,0] = Random.Range(6,8);
		ballArr[3,1] = Random.Range(0,14);
		ballArr[4,0] = Random.Range(8,10);
		ballArr[4,1] = Random.Range(0,14);

		ballLength = (ballArr.Length)/2;
		MakeBall();

		stage_movecount = 100;

		// MakeObstacle runs with obsLength_v and obsLength_h still 0, so it draws red borders and
		// the _f prefab on every interior line; MakeRandObs then adds red segments around the
		// listed cells. MakeStar is not called here, because the one star comes from MakeRandObs.
		MakeObstacle();
		MakeRandObs();
	} // PRACTICE
} // SetStageLevel
 
/// <summary>
/// Scans every cell and, for each starArr row equal to it, instantiates one star at z -0.1 scaled
/// by boxsize; the three index branches do the same thing, so every listed cell gets one star and a
/// repeated row stacks two. On a 5x5 grid with tileSize 2 and GenPos (0,0), cell (0,4) maps to x =
/// -5 + 1 + 0 = -4 and y = -5 + 1 + 8 = 4.
/// </summary>
public void MakeStar(){
for (int x=0 ; x < mapSize.x; x++) {
	for (int y =0; y < mapSize.y; y++) {
	Vector3 starPosition = new Vector3(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize +GenPos.x,
	-mapSize.y/2* tileSize +tileSize * 0.5f + tileSize* y+GenPos.y, -0.1f);

	for(int b=0; b < starLength; b++){
		if(x == starArr[b,0] && y == starArr[b,1]){
			if(b == 0){
				Transform starClone = Instantiate(star, starPosition, Quaternion.identity) as Transform;
				starClone.localScale = Vector2.one * boxsize;
			}
			else if(b == 1){
				Transform starClone = Instantiate(star, starPosition, Quaternion.identity) as Transform;
				starClone.localScale = Vector2.one * boxsize;
			}
			else if(b >= 2){
				Transform starClone = Instantiate(star, starPosition, Quaternion.identity) as Transform;
				starClone.localScale = Vector2.one * boxsize;
			}
		}
	} // for
	} // y
} // x

} // MakeStar
	
/// <summary>
/// Same cell-center formula as MakeStar but at z -0.5. The matching row index picks the prefab and
/// which ResetPosition field receives the start point; with two rows, row 0 becomes ball and row 1
/// ball2, wherever they lie on the grid.
/// </summary>
public void MakeBall(){
for (int x=0 ; x < mapSize.x; x++) {
for (int y =0; y < mapSize.y; y++) {
Vector3 ballPosition = new Vector3(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize +GenPos.x,
-mapSize.y/2* tileSize +tileSize * 0.5f + tileSize* y+GenPos.y, -0.5f);

	for(int a=0; a < ballLength; a++){
		if(x == ballArr[a,0] && y == ballArr[a,1]){
			if(a == 0){
				ResetPosition = ballPosition;
				Transform ballClone = Instantiate(ball, ballPosition, Quaternion.identity) as Transform;
				ballClone.localScale = Vector3.one * boxsize;
			}
			else if(a == 1){
				ResetPosition_BALL2 = ballPosition;
				Transform ballClone = Instantiate(ball2, ballPosition, Quaternion.identity) as Transform;
				ballClone.localScale = Vector3.one * boxsize;
			}
			else if(a == 2){
				ResetPosition_BALL3 = ballPosition;
				Transform ballClone = Instantiate(ball3, ballPosition, Quaternion.identity) as Transform;
				ballClone.localScale = Vector3.one * boxsize;
			}
			else if(a == 3){
				ResetPosition_BALL4 = ballPosition;
				Transform ballClone = Instantiate(ball4, ballPosition, Quaternion.identity) as Transform;
				ballClone.localScale = Vector3.one * boxsize;
			}
			else if(a == 4){
				ResetPosition_BALL5 = ballPosition;
				Transform ballClone = Instantiate(ball5, ballPosition, Quaternion.identity) as Transform;
				ballClone.localScale = Vector3.one * boxsize;
			}

		}
	} // for
} // y
} // x

} // MakeBall

/// <summary>
/// Reads only row 0 of warp_1 and warp_2, so both must be assigned before the call. If both name
/// the same cell, only warp1 is placed there, because of the else.
/// </summary>
public void MakeWarp(){
for (int x=0 ; x < mapSize.x; x++) {
	for (int y =0; y < mapSize.y; y++) {
	Vector3 warpPosition = new Vector3(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize +GenPos.x,
	-mapSize.y/2* tileSize +tileSize * 0.5f + tileSize* y+GenPos.y, -0.3f);
		if(x == warp_1[0,0] && y == warp_1[0,1]){
		Transform warpClone = Instantiate(warp1, warpPosition, Quaternion.identity) as Transform;
		warpClone.localScale = Vector2.one * boxsize;
		}
		else if(x == warp_2[0,0] && y == warp_2[0,1]){
		Transform warpClone = Instantiate(warp2, warpPosition, Quaternion.identity) as Transform;
		warpClone.localScale = Vector2.one * boxsize;
		}
	} // for
	}
} // MakeWarp

/// <summary>
/// One tile per cell, scaled to tileSize and centered on the cell; for a 10x15 grid that is 150
/// tiles. Nothing here removes them, so calling it twice doubles the tiles.
/// </summary>
public void MakeMap(){
for (int x=0 ; x < mapSize.x; x++) {
	for (int y =0; y < mapSize.y; y++) {
		Vector2 tilePosition = new Vector2(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize +GenPos.x,
		-mapSize.y/2*tileSize + tileSize* 0.5f+y*tileSize+GenPos.y);
		Transform newTile = Instantiate (tilePrefab, tilePosition, Quaternion.identity) as Transform;
		newTile.localScale = Vector2.one * tileSize;
	} // for
} // for
} // MakeMap

/// <summary>
/// Walks the grid in x-then-y order and counts cells found in obsArr. The match whose count equals
/// starCell also receives the star. Edge cells get a single red segment, and inner cells get one
/// horizontal and one vertical red segment in one of four random corner arrangements.
/// </summary>
public void MakeRandObs(){
// starCell is 1 to 14 because the upper bound is excluded, so it always falls within the 22
// practice cells; for starCell 1 the star goes on the first match in the scan, which is entry 0 in
// column 0.
int starCell = Random.Range(1,15);
int num = 0;
for (int x=0 ; x < mapSize.x; x++) {
	for (int y =0; y < mapSize.y; y++) {

		for(int c = 0 ; c < obsLength;c++){
			if(obsArr[c,0] == x && obsArr[c,1] == y){
				
				num++;

				if(num == starCell){
				Vector3 starPosition = new Vector3
				(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize +GenPos.x,
				-mapSize.y/2* tileSize +tileSize * 0.5f + tileSize* y+GenPos.y, -0.1f);
				Transform starClone = Instantiate(star, starPosition, Quaternion.identity) as Transform;
				starClone.localScale = Vector2.one * boxsize;
				}

				// A cell on the left or right edge gets a horizontal segment along its bottom
				// edge, centered in the column.
				if(x == 0 || x == mapSize.x-1){
				Vector2 obsV = new Vector2
				(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize+GenPos.x,
				-mapSize.y/2* tileSize + y * tileSize +GenPos.y);
				Transform obsClone = Instantiate(obsPrefab_h_r, obsV,Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
				obsClone.transform.localScale = new Vector3(2,tileSize,6);
				}
				else if(y == 0 || y == mapSize.y-1) {
				Vector2 obsV_v = new Vector2
				(-mapSize.x/2 * tileSize +x*tileSize+GenPos.x,
				-mapSize.y/2* tileSize +tileSize / 2+y * tileSize+GenPos.y);
				Transform obsClone_v = Instantiate(obsPrefab_v_r, obsV_v,Quaternion.identity)
				as Transform;
				obsClone_v.transform.localScale = new Vector3(2,tileSize,6);
				}
				else { 
					// shape is 1 to 4: 1 puts the segments on the bottom and left edges, 2 on the
					// top and left, 3 on the bottom and right, 4 on the top and right; the offset
					// of tileSize moves a segment to the opposite edge.
					int shape = Random.Range(1,5);
					Debug.Log("rnad :"+shape);
					if(shape == 1){ // 끝 둘다 있음
						Vector2 obsV = new Vector2
						(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize*y+GenPos.y);
						Vector2 obsV_v = new Vector2
						(-mapSize.x/2 * tileSize +x*tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize / 2+y * tileSize+GenPos.y);

						Transform obsClone = Instantiate(obsPrefab_h_r, obsV,Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
						obsClone.transform.localScale = new Vector3(2,tileSize,6);
						Transform obsClone_v = Instantiate(obsPrefab_v_r, obsV_v,Quaternion.identity)
						as Transform;
						obsClone_v.transform.localScale = new Vector3(2,tileSize,6);
					}
					else if(shape == 2){ // 시작, 끝
						Vector2 obsV = new Vector2
						(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize+y * tileSize+GenPos.y);
						Vector2 obsV_v = new Vector2
						(-mapSize.x/2 * tileSize +x*tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize / 2+y * tileSize+GenPos.y);
						Transform obsClone = Instantiate(obsPrefab_h_r, obsV,Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
						obsClone.transform.localScale = new Vector3(2,tileSize,6);
						Transform obsClone_v = Instantiate(obsPrefab_v_r, obsV_v,Quaternion.identity)
						as Transform;
						obsClone_v.transform.localScale = new Vector3(2,tileSize,6);
					}
					else if(shape == 3){ // 시작(옆칸), 끝
						Vector2 obsV = new Vector2
						(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize+GenPos.x,
						-mapSize.y/2* tileSize + y * tileSize +GenPos.y);
						Vector2 obsV_v = new Vector2
						(-mapSize.x/2 * tileSize +x*tileSize+tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize / 2+y * tileSize+GenPos.y);
						Transform obsClone = Instantiate(obsPrefab_h_r, obsV,Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
						obsClone.transform.localScale = new Vector3(2,tileSize,6);
						Transform obsClone_v = Instantiate(obsPrefab_v_r, obsV_v,Quaternion.identity)
						as Transform;
						obsClone_v.transform.localScale = new Vector3(2,tileSize,6);
					}
					else if(shape == 4){ // 윗칸, 끝(옆칸)
						Vector2 obsV = new Vector2
						(-mapSize.x/2 * tileSize+tileSize* 0.5f + x * tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize+y * tileSize+GenPos.y);
						Vector2 obsV_v = new Vector2
						(-mapSize.x/2 * tileSize +x*tileSize+tileSize+GenPos.x,
						-mapSize.y/2* tileSize +tileSize / 2+y * tileSize+GenPos.y);
						Transform obsClone = Instantiate(obsPrefab_h_r, obsV,Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
						obsClone.transform.localScale = new Vector3(2,tileSize,6);
						Transform obsClone_v = Instantiate(obsPrefab_v_r, obsV_v,Quaternion.identity)as Transform;
						obsClone_v.transform.localScale = new Vector3(2,tileSize,6);
					}
				} // else	
			} // if
		} // for
	} // for
} //for

} // MakeRandObs

	/// <summary>
	/// Two passes draw every grid line segment of the board, one prefab per segment: red on the
	/// outer border and on listed lines, the other prefab elsewhere. Both passes share the check
	/// field, which is 0 whenever a segment has been handled.
	/// </summary>
	public void MakeObstacle(){
// ---- VERTICAL --- /

	for (int x=0 ; x <= mapSize.x; x++) {
	for (int y=0; y < mapSize.y; y++) {
	Vector2 obsPosition_v = new Vector2(-mapSize.x/2 * tileSize + x*tileSize+GenPos.x,
	-mapSize.y/2* tileSize + tileSize / 2+y * tileSize+GenPos.y);
	
	if(x == 0){
	Transform obsClone = Instantiate(obsPrefab_v_r, obsPosition_v, Quaternion.identity) as Transform;
	obsClone.transform.localScale = new Vector3(2,tileSize,5);
	}
	else if(x == mapSize.x) {
	Transform obsClone = Instantiate(obsPrefab_v_r, obsPosition_v, Quaternion.identity) as Transform;
	obsClone.transform.localScale = new Vector3(2,tileSize,5);
	}
	else{
	// Linear scan of the list; check stays 1 if any entry names this line and row.
	for(int d = 0 ; d < obsLength_v ; d++){
		if(obsArr_v[d,0] == x && obsArr_v[d,1] == y){
			check = 1;
		} // if
	} // for

		if(check == 1){	// red stonewall
			Transform obsClone = Instantiate(obsPrefab_v_r, obsPosition_v, Quaternion.identity) as Transform;
			obsClone.transform.localScale = new Vector3(2,tileSize,5);
			check = 0;
		} // if
		else if(check == 0){
			Transform obsClone = Instantiate(obsPrefab_v_f, obsPosition_v, Quaternion.identity) as Transform;
			obsClone.transform.localScale = new Vector3(2,tileSize,5);
		}
	} // else
	} // for
	} // for

// ---- HORIZONTAL ---- //

	for (int x=0 ; x < mapSize.x; x++) {
	// y runs to mapSize.y inclusive for the same reason: n rows have n + 1 horizontal lines, at y
	// -5, -3, ..., 5 for a 5-row grid with tileSize 2.
	for (int y=0; y <= mapSize.y; y++) {
	Vector2 obsPosition = new Vector2(-mapSize.x/2 * tileSize + tileSize* 0.5f +x * tileSize+GenPos.x,
	-mapSize.y/2* tileSize + y * tileSize +GenPos.y);

	if(y == 0) {
	// The 90 degree turn about z lays the prefab's length along the row.
	Transform obsClone = Instantiate(obsPrefab_h_r, obsPosition,Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
	obsClone.transform.localScale = new Vector3(2,tileSize,5);
	}
	else if(y == mapSize.y) {
	Transform obsClone = Instantiate(obsPrefab_h_r, obsPosition, Quaternion.Euler(new Vector3(0,0,90))) as Transform;
	obsClone.transform.localScale = new Vector3(2,tileSize,5);
	}
	else{
	for(int d = 0 ; d < obsLength_h ; d++){
		if(obsArr_h[d,0] == x && obsArr_h[d,1] == y){
			check = 1;
		} // if

	}
	
		if(check == 1){
			Transform obsClone = Instantiate(obsPrefab_h_r, obsPosition, Quaternion.Euler(new Vector3(0,0,90)))as Transform ;
			obsClone.transform.localScale = new Vector3(2,tileSize,5);
			check = 0;
		}
		else if(check == 0){
			Transform obsClone = Instantiate(obsPrefab_h_f, obsPosition,Quaternion.Euler(new Vector3(0,0,90))) as Transform ;
			obsClone.transform.localScale = new Vector3(2,tileSize,5);
		}
	} // else

	} // y
	} // x

} // MakeObstacle

/// <summary>
/// Stores the new STAR total at once and notifies uictrl, which need not have a SetStarnum
/// receiver; only the label counts up afterwards.
/// </summary>
IEnumerator NumberUp(int score, int star){

EncryptedPlayerPrefs.SetInt("STAR",star);
uictrl.SendMessage("SetStarnum", SendMessageOptions.DontRequireReceiver);

int shown = 0;
// Inclusive loop: for score 7 the label shows 0 through 7, eight updates 0.03 seconds apart,
// before the next button appears.
while(shown <= score){
	getstartxt.text = "X  " + shown;
yield return new WaitForSeconds(0.03f);
shown++;
	}
nextbtn.SetActive(true);
} // NumberUP

/// <summary>
/// Waits 0.6 seconds into the score sequence before showing the interstitial loaded in Start.
/// </summary>
IEnumerator ShowAD(){
yield return new WaitForSeconds(0.6f);
interstitial.Show();
yield return new WaitForEndOfFrame();
} // ShowAD

public void GetRedStar(){
	StartCoroutine(CheckGetRed());
}

	/// <summary>
	/// When CoolTimeButton_redstar.isadover is true, shows the third score star and stores grade 3
	/// for the stage; otherwise stores 2. The closing wait does not affect the stored grade.
	/// </summary>
	IEnumerator CheckGetRed(){
		if(CoolTimeButton_redstar.isadover){
			sco_star3.SetActive(true);
			string stagenum = "STAGE" + StageCtrl.stage.ToString();
			EncryptedPlayerPrefs.SetInt(stagenum,3);
		}
		else {
			string stagenum = "STAGE" + StageCtrl.stage.ToString();
			EncryptedPlayerPrefs.SetInt(stagenum,2);			
		}

		yield return new WaitForSeconds(0.3f);
	}

/// <summary>
/// Grades a clear. The first-clear case comes first, then the move count is compared with the
/// average and best loaded at stage start: above the average fails, equal to the average gives one
/// star, between average and best two, equal to best three, and below best three with a new-record
/// mark. Each passing grade saves the score, stores a grade under STAGE plus the number, and adds
/// currency.
/// </summary>
IEnumerator ShowScore(int movecount){
	isTimerStart = false;

	// Every fifth stage shows the interstitial except 140; stages 5, 10 and 135 do.
	if(StageCtrl.stage % 5 == 0 && StageCtrl.stage != 140){
		StartCoroutine(ShowAD());
	}

	// Achievements are reported only while logged in, at stages 11, 21 and so on through 121, each
	// at progress 100 with the result ignored.
	if(GPGSCtrl.instance.isLogin == true){
		if (StageCtrl.stage == 11){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_11", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 21){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_21", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 31){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_31", 100, (bool success) => {});
		}

		else if (StageCtrl.stage == 41){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_41", 100, (bool success) => {});
		}

		else if (StageCtrl.stage == 51){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_51", 100, (bool success) => {});
		}

		else if (StageCtrl.stage == 61){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_61", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 71){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_71", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 81){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_81", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 91){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_91", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 101){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_101", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 111){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_111", 100, (bool success) => {});
		}
		else if (StageCtrl.stage == 121){
		Social.ReportProgress("ACHIEVEMENT_ID_STAGE_121", 100, (bool success) => {});
		}
	}

	// A move count of 0 skips grading, rewards and saving entirely.
	if(movecount != 0){
		sfx.Play();

		// Snapshots taken before usernumber and stage_best change below, so the branch tests
		// compare against the values as loaded.
		int tmp_best = stage_best;
		int tmp_avg = stage_avg;
		int tmp_user = usernumber;

		int starnum = EncryptedPlayerPrefs.GetInt("STAR",0);

		// Updated before any branch so SaveData sends the incremented player count and, when the
		// move count beats the old best, the new best: best 12 and 9 moves sends best 9 and
		// average 18.
		usernumber ++;
		if(stage_best > movecount){
			stage_best = movecount;
		}
		yield return new WaitForSeconds(0.2f);
		
		// tmp_user is 0 when the server reported no players or LoadScore had not finished yet.
		// This path always gives three stars, a new-record mark and 30 currency, and saves.
		if(tmp_user == 0){
		popupgame.SetActive(true);
		string stagenum = "STAGE" + StageCtrl.stage.ToString();
		EncryptedPlayerPrefs.SetInt(stagenum,3);
		yield return new WaitForSeconds(0.2f);
		sco_star1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star2.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star3.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		newrecord.SetActive(true);
    // Practice never reaches ShowScore from Update, but the guard keeps currency unchanged if it
    // did.
    if(StageCtrl.stage != 1000){
	starnum += 30;
	getstartxt.text = "X  30";
	EncryptedPlayerPrefs.SetInt("STAR",starnum);
	particle.SetActive(true);
		}
	nextbtn.SetActive(true);
		SaveData();
	}
	else if(movecount > tmp_avg){
		popupfail.SetActive(true);
	} 
	else if(movecount == tmp_avg){
		SaveData();
		string stagenum = "STAGE" + StageCtrl.stage.ToString();
		EncryptedPlayerPrefs.SetInt(stagenum,1);
		if(StageCtrl.stage != 140){
		popupgame.SetActive(true);
		}
		yield return new WaitForSeconds(0.6f);
		sco_star1.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		if(StageCtrl.stage != 1000){
		starnum += (movecount/2);
		StartCoroutine(NumberUp(movecount/2, starnum));
		particle.SetActive(true);
		}
	}
	else if(movecount < tmp_avg && movecount > tmp_best){
		SaveData();
		string stagenum = "STAGE" + StageCtrl.stage.ToString();
		EncryptedPlayerPrefs.SetInt(stagenum,2);
		if(StageCtrl.stage != 140){
		popupgame.SetActive(true);
		}
		yield return new WaitForSeconds(0.6f);
		sco_star1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star2.SetActive(true);
		if(StageCtrl.stage > 5){
		addredstar.SetActive(true);}
		if(StageCtrl.stage != 1000){
		starnum += (movecount/2);
		StartCoroutine(NumberUp(movecount/2, starnum));
		particle.SetActive(true);
		}
	}
	else if(movecount == tmp_best){
		SaveData();
		string stagenum = "STAGE" + StageCtrl.stage.ToString();
		EncryptedPlayerPrefs.SetInt(stagenum,3);
		if(StageCtrl.stage != 140){
		popupgame.SetActive(true);
		}
		yield return new WaitForSeconds(0.6f);
		sco_star1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star2.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star3.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		if(StageCtrl.stage != 1000){
		starnum += movecount;
		StartCoroutine(NumberUp(movecount, starnum));
		particle.SetActive(true);
		}
	}
	else if(tmp_best > movecount){ 
		SaveData();
		string stagenum = "STAGE" + StageCtrl.stage.ToString();
		EncryptedPlayerPrefs.SetInt(stagenum,3);
		if(StageCtrl.stage != 140){
		popupgame.SetActive(true);
		}
		newrecord.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		sco_star1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star2.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		sco_star3.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		if(StageCtrl.stage != 1000){
		starnum += 50;
		StartCoroutine(NumberUp(50, starnum));
		particle.SetActive(true);
		}
	} // else if

	// After the last stage the end popup is shown; the branches above skip popupgame for stage 140
	// so the two do not stack.
	if(StageCtrl.stage == 140){
		if(langch == 2){
		endtxt.text = "감사합니다^^\n곧 새로운 스테이지가 업데이트됩니다";
		}
		popupend.SetActive(true);
		particle.SetActive(true);
	}
	} // if
} // ShowScore

/// <summary>
/// Shows the error popup for 1.5 seconds and then loads the menu scene.
/// </summary>
IEnumerator ErrorShow(){
	popuperror.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("MenuScene");
} // errorShow

/// <summary>
/// Counts CoolTimeButton.leftTime down by the fixed time step while it is positive, so it can end
/// slightly below 0. The time-over flag is cleared right after it is seen, so the fail text is set
/// and GameFail started once per time-over.
/// </summary>
void FixedUpdate(){
if(CoolTimeButton.leftTime >0){
CoolTimeButton.leftTime -= Time.deltaTime;}

	if(CoolTimeButton_time.isStageTimeOver){
		if(langch == 2){
		failtxt.text = "시간초과!\n다시 도전하기";
		}
		else if(langch == 0 || langch == 1){
		failtxt.text = "Time Over\n Try again?";
		}
	CoolTimeButton_time.isStageTimeOver = false;
	StartCoroutine(GameFail());
	}
} // FixedUpdate

void Update () {

	// The flag is cleared before the reload so the restarted scene does not reload again.
	if(UICtrl.isReset == true){
		UICtrl.isReset = false;
		Application.LoadLevel("SingleScene");
	}

	// Back key opens the exit popup unless the review prompt or the guide is showing.
	if(Input.GetKeyDown(KeyCode.Escape)){
		if(!popup_review.active){
		if(!popupguide.active){
		popup_exit.SetActive(true);}}
} // key

// STAR currency, read once per frame; the checks below compare this balance, not the number of
// star objects.
int star = EncryptedPlayerPrefs.GetInt("STAR",0);
	// Five nearly identical blocks follow, one per box controller and tag from BALL to BALL5, so a
	// change to one usually has to be repeated in the others. Each acts only while its box reports
	// isArrived and the stage is not yet cleared.
	if(BoxCtrl.isArrived == true && isClear == false){
		// No object tagged STAR means all stars are collected: a numbered stage starts ShowScore
		// with UICtrl.movecount once, since isClear blocks repeats, and practice reloads the scene
		// for a new random layout.
		if(GameObject.FindGameObjectWithTag("STAR") == null){
				if(StageCtrl.stage != 1000){
				isClear = true;
				StartCoroutine(ShowScore(UICtrl.movecount));
				}
				else if (StageCtrl.stage == 1000){
					Application.LoadLevel("SingleScene");
				}
		}
		

		
		// Star and warp handling both sit inside this test, so once no star object remains, warps
		// no longer move this box.
		if(GameObject.FindGameObjectWithTag("BALL") != null && GameObject.FindGameObjectWithTag("STAR") != null){
		GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
		foreach(GameObject targetObj in stars){
		
			// The threshold is 10 world units; with tileSize 2 that is five cell widths, so every
			// star within that radius of the arrived box is removed in this frame.
			if(Vector2.Distance(GameObject.FindGameObjectWithTag("BALL").transform.position, targetObj.transform.position) < 10){
				// A balance of exactly 0 still passes, so collecting a star is never blocked by
				// the balance.
				if(star >= 0){
				isClear_pre = true;
				sfx.clip = ad[2];
				sfx.Play();
				Destroy(targetObj);}
				}
			else{
			// A star farther than 10 units while the balance is 0 or less starts GameFail, once
			// for each such star in each frame.
			if(star <= 0){
			StartCoroutine(GameFail());
			}
			}
		} // foreach

		// Within 1 unit of warp 1 the box jumps to warp 2, keeping its own z.
		if(GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL").transform.position,
		GameObject.FindGameObjectWithTag("WARP1").transform.position) <1){
		if(star <= 0){
		StartCoroutine(GameFail());}
		// Marks that the box is on warp 1. The jump happens only if it did not just arrive from
		// warp 2; after a jump the box sits on warp 2, whose branch sets isWarp_2 but sees
		// isWarp_1 true and does not send it back.
		BoxCtrl.isWarp_1 = true;

			if(BoxCtrl.isWarp_2 == false){
				sfx.clip = ad[0];
				sfx.Play();				
				GameObject.FindGameObjectWithTag("BALL").transform.position = 
				new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x,
				GameObject.FindGameObjectWithTag("WARP2").transform.position.y,
				GameObject.FindGameObjectWithTag("BALL").transform.position.z);
				// Reset after the box has been moved to the other warp.
				BoxCtrl.moveReset();
				} // if 
		} // if
			else if(GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL").transform.position, 
				GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1){
				if(star <= 0){
				StartCoroutine(GameFail());}
				BoxCtrl.isWarp_2 = true;
				if(BoxCtrl.isWarp_1 == false){
				sfx.clip = ad[0];
				sfx.Play();
				GameObject.FindGameObjectWithTag("BALL").transform.position =
				new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x,
				GameObject.FindGameObjectWithTag("WARP1").transform.position.y,
				GameObject.FindGameObjectWithTag("BALL").transform.position.z);
				BoxCtrl.moveReset();
				} // if	
			} // if
	else{
		// Both flags clear only once the box is more than 1 unit from both warps, which arms the
		// warps for the next visit.
		BoxCtrl.isWarp_1 = false;
		BoxCtrl.isWarp_2 = false;
	}
	}	
}

	// Same handling for the second box, tag BALL2 and BoxCtrl2.
	if(BoxCtrl2.isArrived == true && isClear == false){
		if(GameObject.FindGameObjectWithTag("STAR") == null){
				if(StageCtrl.stage != 1000){
				isClear = true;
				StartCoroutine(ShowScore(UICtrl.movecount));
				}
				else if (StageCtrl.stage == 1000){
					Application.LoadLevel("SingleScene");
				}
		}
		
	if(GameObject.FindGameObjectWithTag("BALL2") != null && GameObject.FindGameObjectWithTag("STAR") != null){
		GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
		foreach(GameObject targetObj2 in stars){
			if(Vector2.Distance(GameObject.FindGameObjectWithTag("BALL2").transform.position, targetObj2.transform.position) < 10){
				if(star >= 0){
				isClear_pre = true;
				sfx.clip = ad[2];
				sfx.Play();	
				Destroy(targetObj2);}
				}
			else{
			if(star <= 0){
			StartCoroutine(GameFail());
			}
			}

		} // foreach


		if(GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL2").transform.position,
		GameObject.FindGameObjectWithTag("WARP1").transform.position) <1){
		if(star <= 0){
		StartCoroutine(GameFail());}
		BoxCtrl2.isWarp_1 = true;
		if(BoxCtrl2.isWarp_2 == false){
			sfx.clip = ad[0];
			sfx.Play();
		GameObject.FindGameObjectWithTag("BALL2").transform.position= 
			new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x,
			GameObject.FindGameObjectWithTag("WARP2").transform.position.y,
			GameObject.FindGameObjectWithTag("BALL2").transform.position.z);
			BoxCtrl2.moveReset();
			}
		}
	else if(GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL2").transform.position, 
			GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1){
			if(star <= 0){
			StartCoroutine(GameFail());}
			BoxCtrl2.isWarp_2 = true;
			if(BoxCtrl2.isWarp_1 == false){
				sfx.clip = ad[0];
				sfx.Play();
				GameObject.FindGameObjectWithTag("BALL2").transform.position =
				new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x,
				GameObject.FindGameObjectWithTag("WARP1").transform.position.y,
				GameObject.FindGameObjectWithTag("BALL2").transform.position.z);
				BoxCtrl2.moveReset();
			}
	}
	else{
		BoxCtrl2.isWarp_1 = false;
		BoxCtrl2.isWarp_2 = false;
	}
	}	
}


	// Same handling for the third box, tag BALL3 and BoxCtrl3.
	if(BoxCtrl3.isArrived == true && isClear == false){
		if(GameObject.FindGameObjectWithTag("STAR") == null){
				if(StageCtrl.stage != 1000){
				isClear = true;
				StartCoroutine(ShowScore(UICtrl.movecount));
				}
				else if (StageCtrl.stage == 1000){
					Application.LoadLevel("SingleScene");
				}
		}
		
	if(GameObject.FindGameObjectWithTag("BALL3") != null && GameObject.FindGameObjectWithTag("STAR") != null){
		GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
		foreach(GameObject targetObj3 in stars){
			if(Vector2.Distance(GameObject.FindGameObjectWithTag("BALL3").transform.position, targetObj3.transform.position) < 10){
				if(star >= 0){
				isClear_pre = true;
				sfx.clip = ad[2];
				sfx.Play();	
				Destroy(targetObj3);}
				}
			else{
			if(star <= 0){
			StartCoroutine(GameFail());
			}
			}
		} // foreach3


		if(GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL3").transform.position,
		GameObject.FindGameObjectWithTag("WARP1").transform.position) <1){
		if(star <= 0){
		StartCoroutine(GameFail());}
		BoxCtrl3.isWarp_1 = true;
		if(BoxCtrl3.isWarp_2 == false){
			sfx.clip = ad[0];
			sfx.Play();
		GameObject.FindGameObjectWithTag("BALL3").transform.position= 
			new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x,
			GameObject.FindGameObjectWithTag("WARP2").transform.position.y,
			GameObject.FindGameObjectWithTag("BALL3").transform.position.z);
			BoxCtrl3.moveReset();
			}
		}
		else if(GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL3").transform.position, 
			GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1){
			if(star <= 0){
			StartCoroutine(GameFail());}
			BoxCtrl3.isWarp_2 = true;
			if(BoxCtrl3.isWarp_1 == false){
				sfx.clip = ad[0];
				sfx.Play();
				GameObject.FindGameObjectWithTag("BALL3").transform.position =
				new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x,
				GameObject.FindGameObjectWithTag("WARP1").transform.position.y,
				GameObject.FindGameObjectWithTag("BALL3").transform.position.z);
				BoxCtrl3.moveReset();
			}
	} // if
	else{
		BoxCtrl3.isWarp_1 = false;
		BoxCtrl3.isWarp_2 = false;
	}
	}	
}

	// Same handling for the fourth box, tag BALL4 and BoxCtrl4.
	if(BoxCtrl4.isArrived == true && isClear == false){
		if(GameObject.FindGameObjectWithTag("STAR") == null){
				if(StageCtrl.stage != 1000){
				isClear = true;
				StartCoroutine(ShowScore(UICtrl.movecount));
				}
				else if (StageCtrl.stage == 1000){
					Application.LoadLevel("SingleScene");
				}
		}
		
	if(GameObject.FindGameObjectWithTag("BALL4") != null && GameObject.FindGameObjectWithTag("STAR") != null){
		GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
		foreach(GameObject targetObj4 in stars){
			if(Vector2.Distance(GameObject.FindGameObjectWithTag("BALL4").transform.position, targetObj4.transform.position) < 10){
				if(star >= 0){
				isClear_pre = true;
				sfx.clip = ad[2];
				sfx.Play();	
				Destroy(targetObj4);}
				}
			else{
			if(star <= 0){
			StartCoroutine(GameFail());
			}
		}
		} // foreach4


		if(GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL4").transform.position,
		GameObject.FindGameObjectWithTag("WARP1").transform.position) <1){
		if(star <= 0){
		StartCoroutine(GameFail());}
		BoxCtrl4.isWarp_1 = true;
		if(BoxCtrl4.isWarp_2 == false){
			sfx.clip = ad[0];
			sfx.Play();
		GameObject.FindGameObjectWithTag("BALL4").transform.position= 
			new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x,
			GameObject.FindGameObjectWithTag("WARP2").transform.position.y,
			GameObject.FindGameObjectWithTag("BALL4").transform.position.z);
			BoxCtrl4.moveReset();
			}
		}
		else if(GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL4").transform.position, 
			GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1){
			if(star <= 0){
			StartCoroutine(GameFail());}
			BoxCtrl4.isWarp_2 = true;
			if(BoxCtrl4.isWarp_1 == false){
				sfx.clip = ad[0];
				sfx.Play();
				GameObject.FindGameObjectWithTag("BALL4").transform.position =
				new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x,
				GameObject.FindGameObjectWithTag("WARP1").transform.position.y,
				GameObject.FindGameObjectWithTag("BALL4").transform.position.z);
				BoxCtrl4.moveReset();
			}
	} // if
	else{
		BoxCtrl4.isWarp_1 = false;
		BoxCtrl4.isWarp_2 = false;
	}
	}		
}

	// Same handling for the fifth box, tag BALL5 and BoxCtrl5.
	if(BoxCtrl5.isArrived == true && isClear == false){
		if(GameObject.FindGameObjectWithTag("STAR") == null){
				if(StageCtrl.stage != 1000){
				isClear = true;
				StartCoroutine(ShowScore(UICtrl.movecount));
				}
				else if (StageCtrl.stage == 1000){
					Application.LoadLevel("SingleScene");
				}
		}

	if(GameObject.FindGameObjectWithTag("BALL5") != null && GameObject.FindGameObjectWithTag("STAR") != null){
		GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
		foreach(GameObject targetObj5 in stars){
			if(Vector2.Distance(GameObject.FindGameObjectWithTag("BALL5").transform.position, targetObj5.transform.position) < 10){
				if(star >= 0){
				isClear_pre = true;
				sfx.clip = ad[2];
				sfx.Play();	
				Destroy(targetObj5);}
				}
			else{
			if(star <= 0){
			StartCoroutine(GameFail());
			}
			}	
		} // foreach5


		if(GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL5").transform.position,
		GameObject.FindGameObjectWithTag("WARP1").transform.position) <1){
		if(star <= 0){
		StartCoroutine(GameFail());}
		BoxCtrl5.isWarp_1 = true;
		if(BoxCtrl5.isWarp_2 == false){
			sfx.clip = ad[0];
			sfx.Play();
		GameObject.FindGameObjectWithTag("BALL5").transform.position= 
			new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x,
			GameObject.FindGameObjectWithTag("WARP2").transform.position.y,
			GameObject.FindGameObjectWithTag("BALL5").transform.position.z);
			BoxCtrl5.moveReset();
			}
		}
		else if(GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL5").transform.position, 
			GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1){
			if(star <= 0){
			StartCoroutine(GameFail());}
			BoxCtrl5.isWarp_2 = true;
			if(BoxCtrl5.isWarp_1 == false){
				sfx.clip = ad[0];
				sfx.Play();
				GameObject.FindGameObjectWithTag("BALL5").transform.position =
				new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x,
				GameObject.FindGameObjectWithTag("WARP1").transform.position.y,
				GameObject.FindGameObjectWithTag("BALL5").transform.position.z);
				BoxCtrl5.moveReset();
			}
	} // if
	else{
		BoxCtrl5.isWarp_1 = false;
		BoxCtrl5.isWarp_2 = false;
	}
	}

}

	// Runs only until the first star object has been collected.
	if(isClear_pre == false){
	CheckStar();
	}
} // update

/// <summary>
/// Starts GameFail when all five controllers report isArrived, the stage is not cleared and the
/// balance is 0 or less.
/// </summary>
public void CheckStar(){

	int star = EncryptedPlayerPrefs.GetInt("STAR",0);

	if(BoxCtrl.isArrived == true && BoxCtrl2.isArrived == true && BoxCtrl3.isArrived == true && BoxCtrl4.isArrived == true && BoxCtrl5.isArrived == true && isClear == false
	&& star <= 0)
	{	
		StartCoroutine(GameFail());
	} // if
} // CheckStar

/// <summary>
/// Waits for the end of the frame, then reads STAR again. With 0 or less, a numbered stage returns
/// to the menu scene and practice does nothing; with a positive balance, the fail popup opens
/// unless the score popup is already showing. Update and CheckStar start it only after reading a
/// balance of 0 or less, so the popup path is reached through the timeout in FixedUpdate.
/// </summary>
IEnumerator GameFail(){
		isTimerStart = false;
	yield return new WaitForEndOfFrame();
	int star = EncryptedPlayerPrefs.GetInt("STAR",0);
	if(star <= 0){
		if(StageCtrl.stage == 1000){

			}
			else {
			Application.LoadLevel("MenuScene");
			}
		}
	else if(!popupgame.active){
	popupfail.SetActive(true);
	}
} // GameFail
} // class
