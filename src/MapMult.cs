/*
 * Runs one two-player online round of a grid puzzle over Photon: it connects, joins a random room
 * or creates a two-seat one, and once two players are in, the master client draws the random
 * layout values and sends them to the other client by RPC. Each client then builds the same board
 * from those values: tiles, border and inner fences, three balls and two stars. It then watches
 * for its own stars to be gone. The first player to clear sends its move count and starts the
 * other's 60-second countdown. When both have cleared, fewer moves wins and a tie goes to the
 * first finisher, with totals saved through EncryptedPlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Security.Cryptography;
using System;
using UnityEngine.SceneManagement;
using System.Text;


/// <summary>
/// State is shared with the opponent only through the PunRPC methods below. The static clear flags
/// and move counts are reset by InitBool, RemoveAll and GameClear, and Update reads them every
/// frame to start rounds and settle results.
/// </summary>
public class MapMult : MonoBehaviour
{

    public Transform tilePrefab;
    /// <summary>
    /// MakeObstacle places the _r fence prefabs on the board border and on listed inner edges, and
    /// the _f ones on every other inner edge. MakeRandObs uses only the _r ones. The h prefabs are
    /// always placed rotated 90 degrees about z.
    /// </summary>
    public Transform obsPrefab_h_r;
    public Transform obsPrefab_v_r;
    public Transform obsPrefab_h_f;
    public Transform obsPrefab_v_f;
    /// <summary>
    /// MakeBall spawns these three from ballArr rows 0, 1 and 2. Update and RemoveAll look the
    /// balls up again only by the BALL, BALL2 and BALL3 tags, not through these references.
    /// </summary>
    public Transform ball;
    public Transform ball2;
    public Transform ball3;
    public Transform warp1;
    public Transform warp2;
    public Transform star;
    /// <summary>
    /// Grid size in cells, x columns by y rows. MakeGame sets it to 10 x 15 before any board is
    /// built, and every builder loop reads it.
    /// </summary>
    public Vector2 mapSize;
    /// <summary>
    /// World units per cell. With mapSize 10 x 15 and tileSize 2, the board spans x from -10 to 10
    /// and y from -15 to 15 around GenPos.
    /// </summary>
    public float tileSize = 2.0f;
    /// <summary>
    /// Passed to ConnectUsingSettings as the game version string.
    /// </summary>
    public string version = "v1.0";

    /// <summary>
    /// Lists of (x, y) pairs that MakeObstacle checks to decide whether an inner edge gets the _r
    /// prefab. Only the first obsLength_h and obsLength_v rows are read.
    /// </summary>
    public int[,] obsArr_h;
    public int[,] obsArr_v;
    public int[,] ballArr;
    public int[,] starArr;
    public int[,] warp_1;
    public int[,] warp_2;
    /// <summary>
    /// Layout rows indexed [0, row, field], with fields x, y and shape (1 to 4). MakeGame fills it
    /// and MakeRandObs reads it.
    /// </summary>
    public int[,,] obsArr;

    public int obsLength;
    public int obsLength_h;
    public int obsLength_v;
    public int ballLength;
    public int starLength;
    /// <summary>
    /// Scratch flag for MakeObstacle: it is set to 1 when the current edge is listed and reset to 0
    /// after that fence is placed.
    /// </summary>
    public int check;

    public int ran;

    public GameObject ClearEffect;
    public GameObject Gen;
    /// <summary>
    /// World position of the Gen object, taken once in Start. Every tile, fence, ball and star
    /// position is offset by it.
    /// </summary>
    public Vector2 GenPos;

    AudioSource sfx;

    public string userId;
    public string userClass;

    /// <summary>
    /// Photon view on this object. Every RPC in this class goes through it to PhotonTargets.Others.
    /// </summary>
    PhotonView pv;

    public GameObject popupwait;
    public GameObject popupresult;
    public GameObject popuprematch;
    public GameObject popupout;
    public GameObject popupenemy;
    public GameObject waiting;

    /// <summary>
    /// CheckClear sets ismyClear when this client's stars are gone. The SendMovenum RPC from the
    /// opponent sets isyouClear. GameClear resets both.
    /// </summary>
    public static bool ismyClear = false;
    public static bool isyouClear = false;

    /// <summary>
    /// isIng marks a round under way and decides between PlayerOut and PlayerOut_only. isJoin asks
    /// Update to start a round once the room holds two players. isStart is true only from the end
    /// of StartMult's countdown until a clear or GameClear.
    /// </summary>
    public bool isIng;
    public bool isJoin;
    public bool isStart;
    /// <summary>
    /// my_re is set when this player asks for a rematch, and you_re when the opponent asked first.
    /// </summary>
    public bool my_re;
    public bool you_re;
    public bool isRematch;
    public bool isRequest;
    public bool my_over;
    public bool you_over;
    public bool bPaused;
    public bool ismyTimeover;
    public bool isyouTimeover;
    /// <summary>
    /// Set when this client's Countdown began before it had cleared, which means the opponent
    /// finished first. Update uses it to break a tie in moves.
    /// </summary>
    public bool iscount;

    public Text popupwait_txt;
    public Text wintxt;
    public Text losetxt;
    public Text resulttxt;
    public Text enemy_wintxt;
    public Text enemy_losetxt;
    public Text enemy_id;
    public Text enemy_class;
    public Text outtxt;
    public Text myidtxt;
    public Text youidtxt;
    public Text mymovetxt;
    public Text youmovetxt;
    public GameObject count;
    public Text countnumber;
    public Text timertxt;

    /// <summary>
    /// Seconds left. Start and RemoveAll reset it to 60, and Countdown lowers it once a second.
    /// </summary>
    public int countdownnum;
    public int enemy_win;
    public int enemy_lose;
    /// <summary>
    /// Move counts shown by SetMoveText. youmovecount is the opponent's final count, received
    /// through SendMovenum.
    /// </summary>
    static public int mymovecount;
    static public int youmovecount;

    /// <summary>
    /// Instances made in Start. Countdown and CheckClear are launched and stopped by their name
    /// strings instead.
    /// </summary>
    IEnumerator countdownRoutine;
    IEnumerator showNumberRoutine;
    IEnumerator checkClearRoutine;

    public GameObject youmoveobj;
    /// <summary>
    /// Cell coordinates drawn by GenRandObs on the master and copied into the other client by
    /// SendRandObs, so both build the same board. MakeGame writes them into obsArr.
    /// </summary>
    public int obs_rand_1;
    public int obs_rand_2;
    public int obs_rand_3;
    public int obs_rand_4;
    public int obs_rand_5;
    public int obs_rand_6;
    public int obs_rand_7;
    public int obs_rand_8;
    public int obs_rand_9;
    public int obs_rand_10;
    public int obs_rand_11;
    public int obs_rand_12;
    public int obs_rand_13;
    public int obs_rand_14;
    public int obs_rand_15;
    public int obs_rand_16;
    public int obs_rand_17;
    public int obs_rand_18;
    /// <summary>
    /// Shape codes 1 to 4 from GenRandShape. Each code picks which two edges of its cell
    /// MakeRandObs walls.
    /// </summary>
    public int shape_rand_1;
    public int shape_rand_2;
    public int shape_rand_3;
    public int shape_rand_4;
    public int shape_rand_5;
    public int shape_rand_6;
    public int shape_rand_7;
    public int shape_rand_8;
    public int shape_rand_9;
    public int shape_rand_10;
    public int shape_rand_11;
    public int shape_rand_12;
    /// <summary>
    /// Ball cell coordinates from GenRandBall, paired into ballArr rows by MakeGame.
    /// </summary>
    public int ball_rand_1;
    public int ball_rand_2;
    public int ball_rand_3;
    public int ball_rand_4;
    public int ball_rand_5;
    public int ball_rand_6;
    /// <summary>
    /// 1 to 11. MakeRandObs puts stars on the star_rand-th and the (star_rand + 2)-th obstacle cell
    /// it meets.
    /// </summary>
    public int star_rand;

    public GameObject coment;

    /// <summary>
    /// This player's saved win and loss totals. They are read from EncryptedPlayerPrefs and sent to
    /// the opponent through GetInfo.
    /// </summary>
    public int mult_win;
    public int mult_lose;

    /// <summary>
    /// The key table must be filled before any EncryptedPlayerPrefs read below. Any earlier Photon
    /// connection is dropped first, and ConnectUsingSettings waits for OnDisconnectedFromPhoton, so it
    /// starts a clean session.
    /// </summary>
    void Start()
    {
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "ENCRYPTION_KEY_0";
        EncryptedPlayerPrefs.keys[1] = "ENCRYPTION_KEY_1";
        EncryptedPlayerPrefs.keys[2] = "ENCRYPTION_KEY_2";
        EncryptedPlayerPrefs.keys[3] = "ENCRYPTION_KEY_3";
        EncryptedPlayerPrefs.keys[4] = "ENCRYPTION_KEY_4";

        countdownRoutine = Countdown();
        showNumberRoutine = ShowNumber();
        checkClearRoutine = CheckClear();

        // Clears every round flag, including the static clear flags, which keep their values
        // across scene loads.
        InitBool();

        GenPos = Gen.transform.position;
        // The same reset RemoveAll repeats at the start of each round.
        BoxCtrl_Mult2_1.moveReset();
        BoxCtrl_Mult2_2.moveReset();
        BoxCtrl_Mult2_3.moveReset();
        sfx = GetComponent<AudioSource>();

        pv = GetComponent<PhotonView>();

        // This view sends its observed data unreliably and only when it changes. The next line
        // makes this component the first observed one.
        pv.synchronization = ViewSynchronization.UnreliableOnChange;

        pv.ObservedComponents[0] = this;

        // The wait popup stays up until StartMult hides it once a second player is in the room.
        popupwait.SetActive(true);

        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings(version);
        }
        // On a first run the defaults apply: id Default, class C class, and zero wins and losses.
        userId = EncryptedPlayerPrefs.GetString("USERID", "Default");
        userClass = EncryptedPlayerPrefs.GetString("CLASS", "C class");
        mult_win = EncryptedPlayerPrefs.GetInt("WIN", 0);
        mult_lose = EncryptedPlayerPrefs.GetInt("LOSE", 0);

        // The Photon player name is the saved id. OnPhotonRandomJoinFailed also uses userId as the
        // room name.
        PhotonNetwork.player.name = userId;

        mymovecount = 0;
        youmovecount = 0;
        SetMoveText();
        countdownnum = 60;

    }

    /// <summary>
    /// Runs once per physics step: it refreshes both move labels and runs down the shared
    /// CoolTimeButton.leftTime. Inside FixedUpdate, Time.deltaTime returns the fixed step. So with
    /// a 0.02 s step, a leftTime of 1 reaches zero or just below after about 50 steps. It only
    /// stops once it is no longer above zero, so it can end slightly negative.
    /// </summary>
    void FixedUpdate()
    {
        SetMoveText();
        if (CoolTimeButton.leftTime > 0)
        {
            CoolTimeButton.leftTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// The empty-string prefix turns each int into label text. Called every physics step and once
    /// from Start.
    /// </summary>
    public void SetMoveText()
    {
        mymovetxt.text = string.Empty + mymovecount.ToString();
        youmovetxt.text = string.Empty + youmovecount.ToString();
    }

    /// <summary>
    /// Resets the static clear flags and the round and rematch flags. iscount, the move counts and
    /// the timer are reset by RemoveAll instead.
    /// </summary>
    public void InitBool()
    {
        ismyClear = false;
        isyouClear = false;

        isIng = false;
        isJoin = false;
        isStart = false;
        my_re = false;
        you_re = false;
        isRematch = false;
        isRequest = false;
        my_over = false;
        you_over = false;
        bPaused = false;
        ismyTimeover = false;
        isyouTimeover = false;
    }


    /// <summary>
    /// A disconnect takes a round trip and no connect can start before it ends, so the connect
    /// waits for it here: Start's own, or one from the menu still under way.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        PhotonNetwork.ConnectUsingSettings(version);
    }

    /// <summary>
    /// Reached after ConnectUsingSettings. It tries any open room first, and
    /// OnPhotonRandomJoinFailed creates one when none is found.
    /// </summary>
    void OnJoinedLobby()
    {
        Debug.Log("Entered Lobb!");
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// Creates a room named after this player's id with at most two players. The creator becomes
    /// master client and so generates the layout in OnJoinedRoom.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("No rooms!");

        RoomOptions roomOptions = new RoomOptions();

        roomOptions.maxPlayers = 2;
        PhotonNetwork.CreateRoom(userId, roomOptions, TypedLobby.Default);
    }

    /// <summary>
    /// The opponent left during a round (isIng true). It shows the notice for 3 seconds, records a
    /// win through GameClear, then returns to the menu.
    /// </summary>
    IEnumerator PlayerOut()
    {

        outtxt.text = "Player run away\nYou Win";
        popupout.SetActive(true);
        yield return new WaitForSeconds(3f);
        popupout.SetActive(false);
        GameClear("WIN");
        my_over = false;
        you_over = false;
        Application.LoadLevel("MenuScene");

    }

    /// <summary>
    /// The opponent left before or between rounds. It uses the same 3-second notice and records no
    /// result.
    /// </summary>
    IEnumerator PlayerOut_only()
    {
        outtxt.text = "Player was gone";
        popupout.SetActive(true);
        yield return new WaitForSeconds(3f);
        popupout.SetActive(false);
        my_over = false;
        you_over = false;
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Shows the opponent card that GetInfo filled, for 2 seconds. StartMult waits for it to
    /// finish.
    /// </summary>
    IEnumerator ShowEnemy()
    {
        popupenemy.SetActive(true);
        yield return new WaitForSeconds(2f);
        popupenemy.SetActive(false);
    }


    /// <summary>
    /// Runs once per round after Update sees two players. Timeline: 0.6 s to change and hide the
    /// wait popup, 0.2 s, GetInfo to the opponent, 2 s of ShowEnemy, 1.2 s, then 3, 2, 1 one second
    /// apart. MakeGame runs at the 2 mark, about 6 s in, which gives the layout RPCs sent by
    /// RemoveAll time to arrive. isStart is set only after the board exists, just before CheckClear
    /// starts.
    /// </summary>
    IEnumerator StartMult()
    {

        // Totals are read again so that a rematch sends the counts GameClear has just saved.
        mult_win = EncryptedPlayerPrefs.GetInt("WIN", 0);
        mult_lose = EncryptedPlayerPrefs.GetInt("LOSE", 0);

        ismyTimeover = false;

        yield return new WaitForSeconds(0.3f);
        popupwait_txt.text = "Player is Comming";
        yield return new WaitForSeconds(0.3f);

        popupwait.SetActive(false);

        yield return new WaitForSeconds(0.2f);
        // Gives the opponent this player's id, class and totals for their enemy card.
        pv.RPC("GetInfo", PhotonTargets.Others, userId,
            userClass, mult_win, mult_lose);
        yield return StartCoroutine(ShowEnemy());

        count.SetActive(true);

        yield return new WaitForSeconds(1.2f);

        Debug.Log("count on");
        countnumber.text = "3";
        yield return new WaitForSeconds(1f);
        countnumber.text = "2";
        yield return new WaitForSeconds(1f);
        MakeGame();
        countnumber.text = "1";
        yield return new WaitForSeconds(1f);
        countnumber.text = "Let's Move!";
        yield return new WaitForSeconds(0.7f);
        count.SetActive(false);
        countnumber.text = "Ready";

        // From here on, Escape counts as a loss and CheckClear can end the round.
        isStart = true;
        // Started by name so that GameClear's StopCoroutine("CheckClear") stops it.
        yield return StartCoroutine("CheckClear");
        Debug.Log("Start cor");

    }

    /// <summary>
    /// isJoin lets Update start the round once playerList reaches two. Only the master draws layout
    /// values here. OnPhotonPlayerConnected sends them when the second player arrives, and
    /// RemoveAll draws and sends a fresh set when the round starts.
    /// </summary>
    void OnJoinedRoom()
    {
        Debug.Log("Enter Room");

        isIng = false;
        isJoin = true;

        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("I'm Master");
            GenRandObs();
            GenRandShape();
            GenRandBall();
            GenRandStar();
        }

        if (PhotonNetwork.isNonMasterClientInRoom)
        {
            Debug.Log("I'm not master");
        }
    }

    /// <summary>
    /// Leaving the room for any reason returns to the menu.
    /// </summary>
    void OnLeftRoom()
    {
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Called when Photon reports the concurrent-user limit reached. It shows a full notice and
    /// returns to the menu after 1.5 seconds.
    /// </summary>
    void OnPhotonMaxCccuReached()
    {
        popupwait_txt.text = "Server is Full..";
        StartCoroutine(ServerFull());
    }

    IEnumerator ServerFull()
    {
        popupwait.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        popupwait.SetActive(false);
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Ends the round for this client with WIN, LOSE or DRAW. It stops the round coroutines by
    /// name, which matches how StartCountDown and StartMult launched Countdown and CheckClear. For
    /// WIN or LOSE it then bumps and saves MenuCtrl's static total and shows both totals. DRAW only
    /// refreshes the labels, and any other string only sets resulttxt. Callers show popupresult
    /// themselves where needed.
    /// </summary>
    void GameClear(string result)
    {
        StopCoroutine("Countdown");
        StopCoroutine("ShowNumber");
        StopCoroutine("CheckClear");
        waiting.SetActive(false);
        // The round is over: isStart is cleared, so an Escape press on the result screen adds no
        // loss in Update.
        isStart = false;
        isIng = false;

        // Clearing both ends the ismyClear && isyouClear branch in Update, so each result is
        // scored once. It also lets Update start the next round when isJoin is set again.
        ismyClear = false;
        isyouClear = false;


        resulttxt.text = result;
        if (result.Equals("WIN"))
        {
            MenuCtrl.user_win++;
            EncryptedPlayerPrefs.SetInt("WIN", MenuCtrl.user_win);
            wintxt.text = string.Empty + MenuCtrl.user_win;
            losetxt.text = string.Empty + MenuCtrl.user_lose;
        }
        else if (result.Equals("LOSE"))
        {
            MenuCtrl.user_lose++;
            EncryptedPlayerPrefs.SetInt("LOSE", MenuCtrl.user_lose);
            losetxt.text = string.Empty + MenuCtrl.user_lose;
            wintxt.text = string.Empty + MenuCtrl.user_win;
        }
        else if (result.Equals("DRAW"))
        {
            losetxt.text = string.Empty + MenuCtrl.user_lose;
            wintxt.text = string.Empty + MenuCtrl.user_win;
        }
    }

    /// <summary>
    /// Received by the player who had already cleared when the opponent's countdown reached zero
    /// without a clear. That player wins.
    /// </summary>
    [PunRPC]
    public void TimeOut()
    {
        isyouTimeover = true;
        GameClear("WIN");
        popupresult.SetActive(true);

    }

    /// <summary>
    /// Received when the opponent's stars are all gone. It marks them cleared and takes their final
    /// count, which Update compares with mymovecount.
    /// </summary>
    [PunRPC]
    public void SendMovenum(int movenum)
    {
        isyouClear = true;
        Debug.Log("isyou clear : " + isyouClear);
        youmovecount = movenum;
        youmovetxt.text = string.Empty + youmovecount.ToString();
    }

    /// <summary>
    /// Punches the scale of the opponent's move display up to 2.5 times over 2.5 seconds. It
    /// repeats while ismyTimeover is false.
    /// </summary>
    IEnumerator ShowNumber()
    {
        while (!ismyTimeover)
        {
            iTween.PunchScale(youmoveobj, iTween.Hash("x", 2.5f, "y", 2.5f, "z", 2.5f, "time", 2.5f, "delay", 0.1f));

            yield return new WaitForSeconds(2.5f);
            StartCoroutine("ShowNumber");
        }
    }

    /// <summary>
    /// Receives the opponent's id, class and totals, sent from their StartMult. It also fills this
    /// player's own id label for the match header.
    /// </summary>
    [PunRPC]
    public void GetInfo(string _userid, string userclass, int win, int lose)
    {

        enemy_win = win;
        enemy_lose = lose;

        enemy_wintxt.text = string.Empty + enemy_win;
        enemy_losetxt.text = string.Empty + enemy_lose;

        enemy_id.text = _userid;
        enemy_class.text = userclass;

        youidtxt.text = _userid;
        myidtxt.text = userId;

    }

    /// <summary>
    /// Handles the other side of the rematch handshake. With true, a player who had already asked
    /// (my_re) takes it as approval: it hides the wait popup and sets isJoin, so Update restarts
    /// the round. A player who had not asked records you_re and is shown the rematch popup. False,
    /// sent by RematchReject, sends this client to the menu.
    /// </summary>
    [PunRPC]
    public void RematchMessage(bool rematch)
    {
        if (rematch && my_re)
        {
            popupwait.SetActive(false);
            ismyClear = false;
            isyouClear = false;

            isIng = false;
            isJoin = true;
        }
        else if (rematch && !my_re)
        {
            you_re = true;
            popupresult.SetActive(false);
            popuprematch.SetActive(true);
        }
        else if (!rematch)
        {
            Application.LoadLevel("MenuScene");
        }

    }

    /// <summary>
    /// Accepts the opponent's request. It sends true, which they read as approval because their
    /// my_re is set, and sets isJoin so that Update rebuilds the round here too.
    /// </summary>
    public void RematchApprove()
    {

        popuprematch.SetActive(false);
        popupresult.SetActive(false);
        pv.RPC("RematchMessage", PhotonTargets.Others, true);
        ismyClear = false;
        isyouClear = false;


        isIng = true;
        isJoin = true;
    }

    /// <summary>
    /// Asks for a rematch and waits behind popupwait. my_re makes the true reply count as approval
    /// rather than a new request. If both players press at once, each has my_re set and each takes
    /// the other's message as approval.
    /// </summary>
    public void RematchRequest()
    {
        popupresult.SetActive(false);
        my_re = true;
        pv.RPC("RematchMessage", PhotonTargets.Others, true);
        popupwait.SetActive(true);

    }

    /// <summary>
    /// Closes both rematch popups, shows the out notice for 2 seconds, then returns to the menu.
    /// </summary>
    IEnumerator RematchReject_player()
    {
        popuprematch.SetActive(false);
        popupresult.SetActive(false);
        popupout.SetActive(true);
        yield return new WaitForSeconds(2f);
        popupout.SetActive(false);
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Tells the opponent no, which makes them load the menu too, then leaves as well.
    /// </summary>
    public void RematchReject()
    {
        pv.RPC("RematchMessage", PhotonTargets.Others, false);
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Resets everything for a new round. On the master it first draws fresh layout values and
    /// sends all four groups by RPC. The other client overwrites its copies when they arrive,
    /// before StartMult calls MakeGame. Both clients then zero the counts and flags, set the timer
    /// to 60, reset the three box controllers and destroy every object carrying one of the round's
    /// tags.
    /// </summary>
    public void RemoveAll()
    {
        if (PhotonNetwork.isMasterClient)

        {
            Debug.Log("I'm Master");
            GenRandObs();
            GenRandShape();
            GenRandBall();
            GenRandStar();
            pv.RPC("SendRandObs", PhotonTargets.Others, obs_rand_1, obs_rand_2, obs_rand_3, obs_rand_4, obs_rand_5,
                obs_rand_6, obs_rand_7, obs_rand_8, obs_rand_9, obs_rand_10, obs_rand_11, obs_rand_12, obs_rand_13, obs_rand_14,
                obs_rand_15, obs_rand_16, obs_rand_17, obs_rand_18);
            pv.RPC("SendRandShape", PhotonTargets.Others, shape_rand_1, shape_rand_2, shape_rand_3, shape_rand_4, shape_rand_5,
                shape_rand_6, shape_rand_7, shape_rand_8, shape_rand_9, shape_rand_10, shape_rand_11, shape_rand_12);
            pv.RPC("SendRandBall", PhotonTargets.Others, ball_rand_1, ball_rand_2, ball_rand_3, ball_rand_4, ball_rand_5,
                ball_rand_6);
            pv.RPC("SendRandStar", PhotonTargets.Others, star_rand);

        }


        mymovecount = 0;
        youmovecount = 0;
        countdownnum = 60;
        timertxt.text = "60";

        ismyClear = false;
        isyouClear = false;
        my_re = false;
        you_re = false;
        my_over = false;
        you_over = false;
        iscount = false;
        ismyTimeover = false;
        isyouTimeover = false;

        BoxCtrl_Mult2_1.moveReset();
        BoxCtrl_Mult2_2.moveReset();
        BoxCtrl_Mult2_3.moveReset();

        // Destroy takes effect at the end of the frame, so these objects can still be found by tag
        // until then.
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("OBSTACLE");

        foreach (GameObject e in obstacles)
            Destroy(e);

        GameObject[] walls = GameObject.FindGameObjectsWithTag("WALL");

        foreach (GameObject e in walls)
            Destroy(e);

        GameObject[] balls = GameObject.FindGameObjectsWithTag("BALL");

        foreach (GameObject ball in balls)
            Destroy(ball);

        // Old stars must be gone before the next board, because CheckClear treats a board with no
        // STAR object as cleared.
        GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
        foreach (GameObject star in stars)
            Destroy(star);

        GameObject[] balls2 = GameObject.FindGameObjectsWithTag("BALL2");
        foreach (GameObject ball in balls2)
            Destroy(ball);

        GameObject[] balls3 = GameObject.FindGameObjectsWithTag("BALL3");
        foreach (GameObject ball in balls3)
            Destroy(ball);

        GameObject[] map = GameObject.FindGameObjectsWithTag("MAP");
        foreach (GameObject tile in map)
            Destroy(tile);

    }

    /// <summary>
    /// Sending the app to the background abandons the match: it disconnects and loads the menu.
    /// bPaused makes the later resume call load the menu again.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            bPaused = true;

            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }

            Application.LoadLevel("MenuScene");
        }
        else
        {
            if (bPaused)
            {
                bPaused = false;

                Application.LoadLevel("MenuScene");
            }
        }
    }

    /// <summary>
    /// Only logs the connection to the master server.
    /// </summary>
    public void OnConnectedToMaster()
    {
        Debug.Log("MastR");
    }

    /// <summary>
    /// Runs on the player already in the room when another enters. It sends that player's current
    /// layout values so the newcomer holds a set even before RemoveAll sends the next one.
    /// </summary>
    public void OnPhotonPlayerConnected()
    {
        Debug.Log("Other come");

        pv.RPC("SendRandObs", PhotonTargets.Others, obs_rand_1, obs_rand_2, obs_rand_3, obs_rand_4, obs_rand_5,
                obs_rand_6, obs_rand_7, obs_rand_8, obs_rand_9, obs_rand_10, obs_rand_11, obs_rand_12, obs_rand_13, obs_rand_14,
                obs_rand_15, obs_rand_16, obs_rand_17, obs_rand_18);
        pv.RPC("SendRandShape", PhotonTargets.Others, shape_rand_1, shape_rand_2, shape_rand_3, shape_rand_4, shape_rand_5,
            shape_rand_6, shape_rand_7, shape_rand_8, shape_rand_9,
            shape_rand_10, shape_rand_11, shape_rand_12);
        pv.RPC("SendRandBall", PhotonTargets.Others, ball_rand_1, ball_rand_2, ball_rand_3, ball_rand_4, ball_rand_5, ball_rand_6);
        pv.RPC("SendRandStar", PhotonTargets.Others, star_rand);
        
    }

    /// <summary>
    /// isIng decides whether the leaving opponent gives this player a win. Update sets it when a
    /// round starts, as does RematchApprove, and GameClear clears it.
    /// </summary>
    public void OnPhotonPlayerDisconnected()
    {
        if (isIng)
        {
            StartCoroutine(PlayerOut());
        }
        else
        {
            StartCoroutine(PlayerOut_only());
        }
    }

    /// <summary>
    /// Sent by the first player to clear, and starts this client's 60-second limit. Started by name
    /// so that GameClear can stop it.
    /// </summary>
    [PunRPC]
    public void StartCountDown()
    {
        Debug.Log("Start Count down");
        StartCoroutine("Countdown");
    }

    /// <summary>
    /// Shows coment for 1 second, then ticks once a second until this player clears or time runs
    /// out. Trace from 60: after 60 ticks the label reads 0, and the 61st tick sets ismyTimeover
    /// and shows Time Over. If the opponent has cleared and this player has not, this side records
    /// LOSE and sends TimeOut so the opponent records WIN. CheckClear also sets ismyTimeover, so a
    /// clear ends the loop too.
    /// </summary>
    IEnumerator Countdown()
    {
        coment.SetActive(true);
        yield return new WaitForSeconds(1f);
        coment.SetActive(false);
        Debug.Log("Countdown call");
        // Marks that the opponent finished first. Update then gives a tie in moves to the
        // opponent.
        if (!ismyClear)
            iscount = true;


        while (!ismyTimeover && !ismyClear)
        {

            yield return new WaitForSeconds(1f);

            if (countdownnum > 0)
            {
                countdownnum--;
                timertxt.text = string.Empty + countdownnum;
            }
            else if (countdownnum == 0)
            {
                ismyTimeover = true;
                timertxt.text = "Time Over";
                if (isyouClear && !ismyClear)
                {
                    pv.RPC("TimeOut", PhotonTargets.Others);
                    GameClear("LOSE");
                    popupresult.SetActive(true);
                }

            }

        }


    }

    /// <summary>
    /// Copies the master's 18 obstacle coordinates in order: parameter n goes to obs_rand_n.
    /// </summary>
    [PunRPC]
    public void SendRandObs(int ran1, int ran2, int ran3, int ran4, int ran5, int ran6, int ran7, int ran8, int ran9
        , int ran10, int ran11, int ran12, int ran13, int ran14, int ran15, int ran16, int ran17, int ran18)
    {

        obs_rand_1 = ran1;
        obs_rand_2 = ran2;
        obs_rand_3 = ran3;
        obs_rand_4 = ran4;
        obs_rand_5 = ran5;
        obs_rand_6 = ran6;
        obs_rand_7 = ran7;
        obs_rand_8 = ran8;
        obs_rand_9 = ran9;
        obs_rand_10 = ran10;
        obs_rand_11 = ran11;
        obs_rand_12 = ran12;
        obs_rand_13 = ran13;
        obs_rand_14 = ran14;
        obs_rand_15 = ran15;
        obs_rand_16 = ran16;
        obs_rand_17 = ran17;
        obs_rand_18 = ran18;
    }

    /// <summary>
    /// Copies the master's 12 shape codes in the same order.
    /// </summary>
    [PunRPC]
    public void SendRandShape(int ran1, int ran2, int ran3, int ran4, int ran5, int ran6, int ran7,
        int ran8, int ran9, int ran10, int ran11, int ran12)
    {
        shape_rand_1 = ran1;
        shape_rand_2 = ran2;
        shape_rand_3 = ran3;
        shape_rand_4 = ran4;
        shape_rand_5 = ran5;
        shape_rand_6 = ran6;
        shape_rand_7 = ran7;
        shape_rand_8 = ran8;
        shape_rand_9 = ran9;
        shape_rand_10 = ran10;
        shape_rand_11 = ran11;
        shape_rand_12 = ran12;
    }

    /// <summary>
    /// Copies the master's 6 ball coordinates.
    /// </summary>
    [PunRPC]
    public void SendRandBall(int ran1, int ran2, int ran3, int ran4, int ran5, int ran6)
    {
        ball_rand_1 = ran1;
        ball_rand_2 = ran2;
        ball_rand_3 = ran3;
        ball_rand_4 = ran4;
        ball_rand_5 = ran5;
        ball_rand_6 = ran6;
    }

    /// <summary>
    /// Copies the master's star offset.
    /// </summary>
    [PunRPC]
    public void SendRandStar(int ran)
    {
        star_rand = ran;
    }

    /// <summary>
    /// Integer UnityEngine.Random.Range excludes its upper bound, so Range(2, 5) yields 2, 3 or 4.
    /// Three identical groups of six ranges give 18 values. MakeGame places them so that every
    /// obstacle row lands inside the 10 x 15 grid.
    /// </summary>
    public void GenRandObs()
    {
        obs_rand_1 = UnityEngine.Random.Range(2, 5);
        obs_rand_2 = UnityEngine.Random.Range(6, 9);
        obs_rand_3 = UnityEngine.Random.Range(2, 4);
        obs_rand_4 = UnityEngine.Random.Range(11, 13);
        obs_rand_5 = UnityEngine.Random.Range(8, 10);
        obs_rand_6 = UnityEngine.Random.Range(5, 7);

        obs_rand_7 = UnityEngine.Random.Range(2, 5);
        obs_rand_8 = UnityEngine.Random.Range(6, 9);
        obs_rand_9 = UnityEngine.Random.Range(2, 4);
        obs_rand_10 = UnityEngine.Random.Range(11, 13);
        obs_rand_11 = UnityEngine.Random.Range(8, 10);
        obs_rand_12 = UnityEngine.Random.Range(5, 7);

        obs_rand_13 = UnityEngine.Random.Range(2, 5);
        obs_rand_14 = UnityEngine.Random.Range(6, 9);
        obs_rand_15 = UnityEngine.Random.Range(2, 4);
        obs_rand_16 = UnityEngine.Random.Range(11, 13);
        obs_rand_17 = UnityEngine.Random.Range(8, 10);
        obs_rand_18 = UnityEngine.Random.Range(5, 7);

    }
    /// <summary>
    /// 1 to 11, so star_rand + 2 is at most 13. That stays within the 22 obstacle cells MakeRandObs
    /// counts.
    /// </summary>
    public void GenRandStar()
    {
        star_rand = UnityEngine.Random.Range(1, 12);
    }
    /// <summary>
    /// Each code is 1 to 4, one of the four corner wall shapes in MakeRandObs.
    /// </summary>
    public void GenRandShape()
    {
        shape_rand_1 = UnityEngine.Random.Range(1, 5);
        shape_rand_2 = UnityEngine.Random.Range(1, 5);
        shape_rand_3 = UnityEngine.Random.Range(1, 5);
        shape_rand_4 = UnityEngine.Random.Range(1, 5);
        shape_rand_5 = UnityEngine.Random.Range(1, 5);
        shape_rand_6 = UnityEngine.Random.Range(1, 5);
        shape_rand_7 = UnityEngine.Random.Range(1, 5);
        shape_rand_8 = UnityEngine.Random.Range(1, 5);
        shape_rand_9 = UnityEngine.Random.Range(1, 5);
        shape_rand_10 = UnityEngine.Random.Range(1, 5);
        shape_rand_11 = UnityEngine.Random.Range(1, 5);
        shape_rand_12 = UnityEngine.Random.Range(1, 5);
    }
    /// <summary>
    /// Pairs 1-2, 3-4 and 5-6 become the x, y of balls one to three: x 0 to 1 and y 2 to 3, x 4 to
    /// 5 and y 6 to 7, and x 8 to 9 and y 0 to 13. The x ranges never overlap, so the balls never
    /// share a cell.
    /// </summary>
    public void GenRandBall()
    {
        ball_rand_1 = UnityEngine.Random.Range(0, 2);
        ball_rand_2 = UnityEngine.Random.Range(2, 4);
        ball_rand_3 = UnityEngine.Random.Range(4, 6);
        ball_rand_4 = UnityEngine.Random.Range(6, 8);
        ball_rand_5 = UnityEngine.Random.Range(8, 10);
        ball_rand_6 = UnityEngine.Random.Range(0, 14);
    }



    /// <summary>
    /// Builds the round's board from the shared random values, in this order: tiles, balls, the
    /// full fence grid, then the random corner walls with the stars. Both clients run it with the
    /// same values, so their boards match.
    /// </summary>
    public void MakeGame()
    {
        mapSize = new Vector2(10f, 15f);

        MakeMap();


        // Each row is (x, y, shape), and the literal coordinates are partly replaced below. Rows
        // 3, 6, 13 and 16 get a drawn x; every other row gets a drawn y. Every row gets a drawn
        // shape. With the drawn ranges, every row lands inside the grid and no two rows share a
        // cell.
        obsArr = new int[1, 22, 3] {{
            {0,1,1},
            {0,2,1},
            {0,3,1},
            {2,0,1},
            {2,4,1},
            {2,4,1},
            {2,14,1},
            {3,7,1},
            {3,8,1},
            {4,9,1},
            {4,10,1},
            {5,11,1},
            {5,12,1},
            {6,0,1},
            {6,14,1},
            {6,15,1},
            {6,14,1},
            {7,17,1},
            {7,18,1},
            {9,19,1},
            {9,20,1},
            {9,21,1}
            }};
        obsArr[0, 0, 1] = obs_rand_1;
        obsArr[0, 0, 2] = shape_rand_1;
        obsArr[0, 1, 1] = obs_rand_2;
        obsArr[0, 1, 2] = shape_rand_2;
        obsArr[0, 2, 1] = obs_rand_4;
        obsArr[0, 2, 2] = shape_rand_3;
        obsArr[0, 3, 0] = obs_rand_7;
        obsArr[0, 3, 2] = shape_rand_4;
        obsArr[0, 4, 1] = obs_rand_3;
        obsArr[0, 4, 2] = shape_rand_5;
        obsArr[0, 5, 1] = obs_rand_5;
        obsArr[0, 5, 2] = shape_rand_6;
        obsArr[0, 6, 0] = obs_rand_13;
        obsArr[0, 6, 2] = shape_rand_6;
        obsArr[0, 7, 1] = obs_rand_6;
        obsArr[0, 7, 2] = shape_rand_7;
        obsArr[0, 8, 1] = obs_rand_10;
        obsArr[0, 8, 2] = shape_rand_8;
        obsArr[0, 9, 1] = obs_rand_9;
        obsArr[0, 9, 2] = shape_rand_9;
        obsArr[0, 10, 1] = obs_rand_11;
        obsArr[0, 10, 2] = shape_rand_10;
        obsArr[0, 11, 1] = obs_rand_12;
        obsArr[0, 11, 2] = shape_rand_11;
        obsArr[0, 12, 1] = obs_rand_16;
        obsArr[0, 12, 2] = shape_rand_12;
        obsArr[0, 13, 0] = obs_rand_8;
        obsArr[0, 13, 2] = shape_rand_1;
        obsArr[0, 14, 1] = obs_rand_15;
        obsArr[0, 14, 2] = shape_rand_2;
        obsArr[0, 15, 1] = obs_rand_17;
        obsArr[0, 15, 2] = shape_rand_9;
        obsArr[0, 16, 0] = obs_rand_8;
        obsArr[0, 16, 2] = shape_rand_4;
        obsArr[0, 17, 1] = obs_rand_18;
        obsArr[0, 17, 2] = shape_rand_5;
        obsArr[0, 18, 1] = obs_rand_4;
        obsArr[0, 18, 2] = shape_rand_6;
        obsArr[0, 19, 1] = obs_rand_13;
        obsArr[0, 19, 2] = shape_rand_7;
        obsArr[0, 20, 1] = obs_rand_2;
        obsArr[0, 20, 2] = shape_rand_8;
        obsArr[0, 21, 1] = obs_rand_10;
        obsArr[0, 21, 2] = shape_rand_3;

        // 66 entries divided by 3 fields gives 22 rows.
        obsLength = obsArr.Length / 3;

        // Rows are (x, y). MakeBall spawns only for rows 0 to 2, and rows 3 and 4 repeat rows 0
        // and 1.
        ballArr = new int[5, 2] { { 0, 0 }, { 1, 1 }, { 2, 2 }, { 3, 3 }, { 4, 4 } };
        ballArr[0, 0] = ball_rand_1;
        ballArr[0, 1] = ball_rand_2;
        ballArr[1, 0] = ball_rand_3;
        ballArr[1, 1] = ball_rand_4;
        ballArr[2, 0] = ball_rand_5;
        ballArr[2, 1] = ball_rand_6;
        ballArr[3, 0] = ball_rand_1;
        ballArr[3, 1] = ball_rand_2;
        ballArr[4, 0] = ball_rand_3;
        ballArr[4, 1] = ball_rand_4;
        ballLength = ballArr.Length / 2;
        MakeBall();

        MakeObstacle();

        MakeRandObs();
    }

    /// <summary>
    /// Scans the grid column by column (i is x, j is y) and places fences, and possibly a star, for
    /// each obsArr row on the current cell. count numbers the matched rows in scan order, not array
    /// order. So with star_rand = 3, the stars go on the 3rd and 5th obstacle cells met. A row on
    /// the left or right column gets only a fence on its cell's bottom edge. A row on the top or
    /// bottom row gets only one on its left edge. Any other row gets two fences chosen by its
    /// shape.
    /// </summary>
    public void MakeRandObs()
    {
        int count = 0;

        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                for (int k = 0; k < obsLength; k++)
                {
                    if (obsArr[0, k, 0] == i && obsArr[0, k, 1] == j)
                    {
                        count++;

                        if (count == star_rand)
                        {
                            // Cell centre. With tileSize 2 and mapSize 10 x 15, cell (0, 0) sits
                            // at (-9, -14) from GenPos and cell (9, 14) at (9, 14). The z of -0.1
                            // sets stars apart from the tiles at z 0.
                            Vector3 p = new Vector3(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize * .5f + tileSize * j + GenPos.y, -0.1f);
                            Transform star_tm = Instantiate(star, p, Quaternion.identity) as Transform;
                            star_tm.localScale = Vector2.one * tileSize * 0.8f;
                        }
                        if (count == (star_rand + 2))
                        {
                            Vector3 p = new Vector3(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize * .5f + tileSize * j + GenPos.y, -0.1f);
                            Transform star_tm = Instantiate(star, p, Quaternion.identity) as Transform;
                            star_tm.localScale = Vector2.one * tileSize * 0.8f;
                        }

                        // Example: a row at (0, 3) gets one horizontal fence at x -9, y -9 from
                        // GenPos, the bottom edge of that cell, whatever its shape.
                        if (i == 0 || i == mapSize.x - 1)
                        {
                            Vector2 obsPos = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + j * tileSize + GenPos.y);

                            Transform fence_h = Instantiate(obsPrefab_h_r, obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                            fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                        }
                        else if (j == 0 || j == mapSize.y - 1)
                        {
                            Vector2 obsPos = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);


                            Transform fence_v = Instantiate(obsPrefab_v_r, obsPos, Quaternion.identity) as Transform;
                            fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                        }
                        else if (obsArr[0, k, 2] == 1)
                        {

                            // Shape 1 walls the bottom edge (y offset 0) and the left edge (x
                            // offset 0). Shape 2 moves the horizontal fence up one tile to the top
                            // edge. Shape 3 moves the vertical fence right one tile to the right
                            // edge. Shape 4 does both, so the four shapes are the four corners of
                            // the cell.
                            Vector2 obsPos_h = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                             -mapSize.y / 2 * tileSize + j * tileSize + GenPos.y);
                            Vector2 obsPos_v = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);

                            Transform fence_h = Instantiate(obsPrefab_h_r, obsPos_h, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                            fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                            Transform fence_v = Instantiate(obsPrefab_v_r, obsPos_v, Quaternion.identity) as Transform;
                            fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                        }
                        else if (obsArr[0, k, 2] == 2)
                        {

                            Vector2 obsPos_h = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize + j * tileSize + GenPos.y);
                            Vector2 obsPos_v = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);

                            Transform fence_h = Instantiate(obsPrefab_h_r, obsPos_h, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                            fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                            Transform fence_v = Instantiate(obsPrefab_v_r, obsPos_v, Quaternion.identity) as Transform;
                            fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                        }
                        else if (obsArr[0, k, 2] == 3)
                        {

                            Vector2 obsPos_h = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + j * tileSize + GenPos.y);
                            Vector2 obsPos_v = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);

                            Transform fence_h = Instantiate(obsPrefab_h_r, obsPos_h, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                            fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                            Transform fence_v = Instantiate(obsPrefab_v_r, obsPos_v, Quaternion.identity) as Transform;
                            fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                        }
                        else if (obsArr[0, k, 2] == 4)
                        {

                            Vector2 obsPos_h = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize + j * tileSize + GenPos.y);
                            Vector2 obsPos_v = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + tileSize + GenPos.x,
                            -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);

                            Transform fence_h = Instantiate(obsPrefab_h_r, obsPos_h, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                            fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                            Transform fence_v = Instantiate(obsPrefab_v_r, obsPos_v, Quaternion.identity) as Transform;
                            fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                        }

                    }
                }

            }
        }
    }

    /// <summary>
    /// Places stars on starArr cells while scanning the whole grid. Only rows 0 and 1 of starArr
    /// spawn a star, both from the same prefab. Later rows are matched but spawn nothing.
    /// </summary>
    public void MakeStar()
    {
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector3 p = new Vector3(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                    -mapSize.y / 2 * tileSize + tileSize * .5f + tileSize * j + GenPos.y, -0.1f);

                for (int k = 0; k < starLength; k++)
                {
                    if (i == starArr[k, 0] && j == starArr[k, 1])
                    {
                        if (k == 0)
                        {
                            Transform star_tm = Instantiate(star, p, Quaternion.identity) as Transform;
                            star_tm.localScale = Vector2.one * tileSize * 0.8f;
                        }
                        else if (k == 1)
                        {
                            Transform star_tm = Instantiate(star, p, Quaternion.identity) as Transform;
                            star_tm.localScale = Vector2.one * tileSize * 0.8f;
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// For every cell, checks each ballArr row and spawns ball, ball2 or ball3 when row 0, 1 or 2
    /// names that cell. Each is scaled to 0.8 of a tile at z -1.5, a different depth from tiles and
    /// stars.
    /// </summary>
    public void MakeBall()
    {
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector3 p = new Vector3(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                    -mapSize.y / 2 * tileSize + tileSize * .5f + tileSize * j + GenPos.y, -1.5f);
                for (int k = 0; k < ballLength; k++)
                {
                    if (i == ballArr[k, 0] && j == ballArr[k, 1])
                    {
                        if (k == 0)
                        {
                            Transform ball_tm = Instantiate(ball, p, Quaternion.identity) as Transform;
                            ball_tm.localScale = Vector3.one * tileSize * 0.8f;
                        }
                        else if (k == 1)
                        {
                            Transform ball_tm = Instantiate(ball2, p, Quaternion.identity) as Transform;
                            ball_tm.localScale = Vector3.one * tileSize * 0.8f;
                        }
                        else if (k == 2)
                        {
                            Transform ball_tm = Instantiate(ball3, p, Quaternion.identity) as Transform;
                            ball_tm.localScale = Vector3.one * tileSize * 0.8f;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Places warp1 on the cell in warp_1 row 0 and warp2 on the cell in warp_2 row 0. Because of
    /// the else-if, if both name the same cell only warp1 appears there.
    /// </summary>
    public void MakeWarp()
    {
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector3 p = new Vector3(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                    -mapSize.y / 2 * tileSize + tileSize * .5f + tileSize * j + GenPos.y, -0f);
                if (i == warp_1[0, 0] && j == warp_1[0, 1])
                {
                    Transform warp1_tm = Instantiate(warp1, p, Quaternion.identity) as Transform;
                    warp1_tm.localScale = Vector2.one * tileSize * 0.8f;
                }
                else if (i == warp_2[0, 0] && j == warp_2[0, 1])
                {
                    Transform warp2_tm = Instantiate(warp2, p, Quaternion.identity) as Transform;
                    warp2_tm.localScale = Vector2.one * tileSize * 0.8f;
                }

            }
        }
    }

    /// <summary>
    /// Lays one tile per cell, 150 for a 10 x 15 map, each scaled to tileSize and centred on its
    /// cell.
    /// </summary>
    public void MakeMap()
    {
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector2 tilePos = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                    -mapSize.y / 2 * tileSize + tileSize * .5f + j * tileSize + GenPos.y);

                Transform tile = Instantiate(tilePrefab, tilePos, Quaternion.identity) as Transform;

                tile.localScale = Vector2.one * tileSize;

            }
        }
    }

    /// <summary>
    /// Lays a fence on every cell edge. The first pass covers vertical edges, with i running 0 to
    /// mapSize.x inclusive (11 lines for 10 columns) over each row. The second pass covers
    /// horizontal edges, with j running 0 to mapSize.y inclusive. Border lines always use the _r
    /// prefab. An inner edge uses _r if its (i, j) appears in obsArr_v or obsArr_h, and the _f
    /// prefab otherwise.
    /// </summary>
    public void MakeObstacle()
    {
        for (int i = 0; i <= mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                // Vertical edge i sits on the left side of column i: x = -10 + 2i with the default
                // sizes. So i = 0 gives -10 and i = 10 gives 10, centred on row j.
                Vector2 obsPos = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + GenPos.x,
                    -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);

                if (i == 0)
                {
                    Transform fence_v = Instantiate(obsPrefab_v_r, obsPos, Quaternion.identity) as Transform;
                    fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                }
                else if (i == mapSize.x) //끝 세로
                {

                    Transform fence_v = Instantiate(obsPrefab_v_r, obsPos, Quaternion.identity) as Transform;
                    fence_v.transform.localScale = new Vector3(2f, tileSize, 5);

                }

                else
                {
                    for (int k = 0; k < obsLength_v; k++)
                    {
                        // Any matching row sets check; several matches still give one fence.
                        if (obsArr_v[k, 0] == i && obsArr_v[k, 1] == j)
                        {
                            check = 1;
                        }
                    }
                    if (check == 1)
                    {
                        Transform fence_v = Instantiate(obsPrefab_v_r, obsPos, Quaternion.identity) as Transform;
                        fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                        // Reset so that the next edge starts out unlisted.
                        check = 0;

                    }
                    else if (check == 0)
                    {
                        Transform fence_v = Instantiate(obsPrefab_v_f, obsPos, Quaternion.identity) as Transform;
                        fence_v.transform.localScale = new Vector3(2f, tileSize, 5);
                    }
                }

            }
        }

        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j <= mapSize.y; j++)
            {
                // Horizontal edge j sits on the bottom of row j, centred on column i. j = 15 is
                // the top border, at y 15.
                Vector2 obsPos = new Vector2(-mapSize.x / 2 * tileSize + tileSize * .5f + i * tileSize + GenPos.x,
                    -mapSize.y / 2 * tileSize + j * tileSize + GenPos.y);

                if (j == 0)
                {
                    Transform fence_h = Instantiate(obsPrefab_h_r, obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                    fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                }
                else if (j == mapSize.y)
                {
                    Transform fence_h = Instantiate(obsPrefab_h_r, obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                    fence_h.transform.localScale = new Vector3(2f, tileSize, 5);

                }
                else
                {
                    for (int k = 0; k < obsLength_h; k++)
                    {
                        if (obsArr_h[k, 0] == i && obsArr_h[k, 1] == j)
                        {
                            check = 1;
                        }
                    }
                    if (check == 1)
                    {
                        Transform fence_h = Instantiate(obsPrefab_h_r, obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                        fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                        check = 0;
                    }
                    else if (check == 0)
                    {
                        Transform fence_h = Instantiate(obsPrefab_h_f, obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                        fence_h.transform.localScale = new Vector3(2f, tileSize, 5);
                    }
                }

            }
        }
    }



    /// <summary>
    /// Polls once per physics step until this player clears. The test is that no STAR object exists
    /// while isStart is true. On clearing, it stops play locally (ismyTimeover also ends any
    /// running Countdown), shows the waiting screen and sends the final move count. If the opponent
    /// has not cleared yet, it also starts the opponent's countdown. If they have, Update settles
    /// the result.
    /// </summary>
    IEnumerator CheckClear()
    {
        while (!ismyClear)
        {
            if (GameObject.FindGameObjectWithTag("STAR") == null && isStart)
            {
                Debug.Log("Star null");
                ismyClear = true;
                ismyTimeover = true;
                isStart = false;
                waiting.SetActive(true);
                timertxt.text = "Wait...";
                pv.RPC("SendMovenum", PhotonTargets.Others, mymovecount);
                // ismyClear is already true here, so this only tests whether the opponent is still
                // playing.
                if (ismyClear && !isyouClear)
                {
                    Debug.Log("Send Timer");
                    pv.RPC("StartCountDown", PhotonTargets.Others);

                }
                
            }
            yield return new WaitForFixedUpdate();
        }


    }

    /// <summary>
    /// Each frame handles Escape, starts a round once two players are in, runs star pickup and
    /// warps for each of the three balls, and scores once both sides have cleared.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Leaving with Escape while a round is running is recorded as a loss.
            if(isStart)
            {
                MenuCtrl.user_lose++;
                EncryptedPlayerPrefs.SetInt("LOSE", MenuCtrl.user_lose);
            }
           
            Application.LoadLevel("MenuScene");
        }
        if (!ismyClear)
        {
            // playerList counts the players in the room, so the round starts on the frame the
            // second player appears, or after a rematch sets isJoin again. isJoin is cleared first
            // so that the round starts only once.
            if (isJoin && PhotonNetwork.playerList.Length == 2)
            {
                isJoin = false;
                Debug.Log("game made");
                isIng = true;
                my_re = false;
                you_re = false;

                RemoveAll();

                StartCoroutine(StartMult());
            }
        }

        int self_star = EncryptedPlayerPrefs.GetInt("STAR", 0);
        // Star and warp handling for the first ball runs only while its controller reports
        // isArrived, this player has not cleared, and both a BALL and a STAR exist. Every star
        // within 5 units of the ball is destroyed. With tileSize 2, a star two cells away (4
        // units) is also taken.
        if (BoxCtrl_Mult2_1.isArrived && !ismyClear && GameObject.FindGameObjectWithTag("BALL") != null
            && GameObject.FindGameObjectWithTag("STAR") != null)
        {
            GameObject[] list = GameObject.FindGameObjectsWithTag("STAR");
            foreach (GameObject star in list)
            {
                if (Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL").transform.position, star.transform.position) < 5f)
                {
                    Debug.Log("Arrived in star");

                    Destroy(star);

                }
            }

            // Warp latch: on reaching WARP1, the ball moves to WARP2 unless isWarp_2 is already
            // set. Next frame it is near WARP2, which sets isWarp_2 but does not send it back,
            // because isWarp_1 is set. Both flags clear only once the ball is more than 5 units
            // from both warps, so each visit teleports once.
            if (GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL").transform.position, GameObject.FindGameObjectWithTag("WARP1").transform.position) < 5f)
            {
                BoxCtrl_Mult2_1.isWarp_1 = true;
                if (!BoxCtrl_Mult2_1.isWarp_2)
                {
                    GameObject.FindGameObjectWithTag("BALL").transform.position = GameObject.FindGameObjectWithTag("WARP2").transform.position;
                }
            }
            else if (GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL").transform.position, GameObject.FindGameObjectWithTag("WARP2").transform.position) < 5f)
            {
                BoxCtrl_Mult2_1.isWarp_2 = true;
                if (!BoxCtrl_Mult2_1.isWarp_1)
                {
                    GameObject.FindGameObjectWithTag("BALL").transform.position = GameObject.FindGameObjectWithTag("WARP1").transform.position;
                }
            }
            else
            {
                BoxCtrl_Mult2_1.isWarp_1 = false;
                BoxCtrl_Mult2_1.isWarp_2 = false;
            }
        }

        // The same star and warp handling for the second ball, using BoxCtrl_Mult2_2's flags.
        if (BoxCtrl_Mult2_2.isArrived && !ismyClear && GameObject.FindGameObjectWithTag("BALL2") != null
            && GameObject.FindGameObjectWithTag("STAR") != null)
        {
            GameObject[] list = GameObject.FindGameObjectsWithTag("STAR");
            foreach (GameObject star in list)
            {
                if (Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL2").transform.position, star.transform.position) < 5f)
                {
                    Debug.Log("Arrived in star");

                    Destroy(star);

                }
            }

            if (GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL2").transform.position, GameObject.FindGameObjectWithTag("WARP1").transform.position) < 5f)
            {
                BoxCtrl_Mult2_2.isWarp_1 = true;
                if (!BoxCtrl_Mult2_2.isWarp_2)
                {
                    GameObject.FindGameObjectWithTag("BALL2").transform.position = GameObject.FindGameObjectWithTag("WARP2").transform.position;
                }
            }
            else if (GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL2").transform.position, GameObject.FindGameObjectWithTag("WARP2").transform.position) < 5f)
            {
                BoxCtrl_Mult2_2.isWarp_2 = true;
                if (!BoxCtrl_Mult2_2.isWarp_1)
                {
                    GameObject.FindGameObjectWithTag("BALL2").transform.position = GameObject.FindGameObjectWithTag("WARP1").transform.position;
                }
            }
            else
            {
                BoxCtrl_Mult2_2.isWarp_1 = false;
                BoxCtrl_Mult2_2.isWarp_2 = false;
            }
        }

        // The same again for the third ball, using BoxCtrl_Mult2_3's flags.
        if (BoxCtrl_Mult2_3.isArrived && !ismyClear && GameObject.FindGameObjectWithTag("BALL3") != null
            && GameObject.FindGameObjectWithTag("STAR") != null)
        {
            GameObject[] list = GameObject.FindGameObjectsWithTag("STAR");
            foreach (GameObject star in list)
            {
                if (Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL3").transform.position, star.transform.position) < 5f)
                {

                    Destroy(star);

                }
            }

            if (GameObject.FindGameObjectWithTag("WARP1") != null && Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL3").transform.position, GameObject.FindGameObjectWithTag("WARP1").transform.position) < 5f)
            {
                BoxCtrl_Mult2_3.isWarp_1 = true;
                if (!BoxCtrl_Mult2_3.isWarp_2)
                {
                    GameObject.FindGameObjectWithTag("BALL3").transform.position = GameObject.FindGameObjectWithTag("WARP2").transform.position;
                }
            }
            else if (GameObject.FindGameObjectWithTag("WARP2") != null && Vector2.Distance(GameObject.FindGameObjectWithTag(
                    "BALL3").transform.position, GameObject.FindGameObjectWithTag("WARP2").transform.position) < 5f)
            {
                BoxCtrl_Mult2_3.isWarp_2 = true;
                if (!BoxCtrl_Mult2_3.isWarp_1)
                {
                    GameObject.FindGameObjectWithTag("BALL3").transform.position = GameObject.FindGameObjectWithTag("WARP1").transform.position;
                }
            }
            else
            {
                BoxCtrl_Mult2_3.isWarp_1 = false;
                BoxCtrl_Mult2_3.isWarp_2 = false;
            }
        }

        // Scores once both sides have cleared. GameClear resets both flags, so this runs once per
        // round. Fewer moves wins. Tie example: both used 12 moves, so the player whose Countdown
        // ran (iscount true, the later finisher) records LOSE and the other records WIN.
        if(ismyClear && isyouClear)
        {
            if(mymovecount > youmovecount)
            {
                GameClear("LOSE");
                popupresult.SetActive(true);
            }else if(mymovecount < youmovecount)
            {
                GameClear("WIN");
                popupresult.SetActive(true);
            }else if(mymovecount == youmovecount)
            {
                if (!iscount)
                {
                    GameClear("WIN");
                   
                }
                else if (iscount)
                {
                    GameClear("LOSE");
                }
                popupresult.SetActive(true);
            }
        }
    }
}
