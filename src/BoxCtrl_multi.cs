/*
 * Drives one networked player piece on a grid board: a swipe that begins on a BALL-tagged object
 * picks a direction, and the piece slides until it sits next to the nearest OBSTACLE that way.
 * Update casts rays in four directions each frame to remember the nearest obstacles, then reads
 * the touch and sets the shared static direction flags and the move counter. On the owning client,
 * FixedUpdate tweens toward the remembered obstacle and sends the counter by RPC. On other clients
 * it tweens toward the position received through OnPhotonSerializeView. All input handling waits
 * until the MapMult component reports isStart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BoxCtrl_multi : MonoBehaviour {

    public LayerMask collisionMask;
    
    /// <summary>
    /// These are static, so one set of direction flags is shared by every instance. Update sets
    /// exactly one of them per recognised swipe, FixedUpdate reads them, and moveReset clears all
    /// four.
    /// </summary>
    public static bool touch_move_up = false;
    public static bool touch_move_down = false;
    public static bool touch_move_right = false;
    public static bool touch_move_left = false;

    /// <summary>
    /// World positions of the last OBSTACLE hit by the ray in each direction. A value stays from
    /// earlier frames when its ray misses or hits something with another tag.
    /// </summary>
    public Vector3 Up_Position;
    public Vector3 Down_Position;
    public Vector3 Right_Position;
    public Vector3 Left_Position;
    public Vector3 StartPosition;
    public Vector3 EndPosition;

    public Vector2 startPos;
    public Vector2 direction;

    public bool directionChosen;

    public MapMult script;
    public MapMult script2;

    public Transform targetStar;

    private UICtrl gameUI;

    /// <summary>
    /// Latest position received from the owner. Only remote copies use it, as the tween target in
    /// FixedUpdate.
    /// </summary>
    Vector3 currPos = Vector3.zero;
    public int playerID = -1;

    /// <summary>
    /// Number of swipes on this client that went far enough to count. It is shown in count and sent
    /// to the other clients every physics step.
    /// </summary>
    public int movecount;
    public int movecount_you;
    int touch_offset;

    public float speed = 50f;

    public bool balltouch;

    private PhotonView pv;

    public float tilesize;
    private Transform tr;

    public Text count;

    public bool up_short;
    public bool down_short;
    public bool right_short;
    public bool left_short;

    public bool isStart_1_2;

    private AudioSource sfx;

    void Awake(){

        // The game mode decides whether script or script2 holds the MapMult, and Update and
        // FixedUpdate pick the field by the same test.
        if (MenuCtrl.multmode == 1)
        {
            script = GameObject.Find("PhotonInit").GetComponent<MapMult>();
        }
        else if (MenuCtrl.multmode == 2)
        {
            script2 = GameObject.Find("PhotonInit").GetComponent<MapMult>();
        }

        gameUI = GameObject.Find("GameUI").GetComponent<UICtrl>();
        sfx = GetComponent<AudioSource>();
        movecount = 0;
        tr = GetComponent<Transform>();
        pv = GetComponent<PhotonView>();
        // Registering this component as the first observed component is what makes Photon call
        // OnPhotonSerializeView. UnreliableOnChange sends only when the written data changes.
        pv.synchronization = ViewSynchronization.UnreliableOnChange;
        pv.ObservedComponents[0] = this;
        // count must already be assigned in the Inspector, since it is written here for both owned
        // and remote copies.
        count.text = "" + movecount;

        if(pv.isMine)
        {
            Debug.Log("is mine");
        }
        else
        {
            // The other player's copy gets the YOU tag, which CountUp uses to find where to show
            // the opponent's count. It also loses its collider, so local raycasts pass through it.
            gameObject.tag = "YOU";
            Object.Destroy(GetComponent<Collider>()); //상대는 충돌 없도록
        }
        currPos = tr.position;
        playerID = pv.ownerId;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The owner writes its position and remote copies read it back into currPos, one Vector3
        // per message.
        if(stream.isWriting)
        {
            stream.SendNext(tr.position);
        }
        else
        {
            currPos = (Vector3)stream.ReceiveNext();
        }
    }

    IEnumerator Clicked()
    {
        // Enlarges the object threefold for 0.3 seconds, then sets unit scale rather than
        // restoring the previous scale.
        transform.localScale = new Vector3(3, 3, 3);
        yield return new WaitForSeconds(0.3f);
        transform.localScale = new Vector3(1, 1, 1);
    }

    public static void moveReset()
    {
        touch_move_up = false;
        touch_move_down = false;
        touch_move_right = false;
        touch_move_left = false;
    }

    void Update()
    {
        if (MenuCtrl.multmode == 1)
            isStart_1_2 = script.isStart;
        else if (MenuCtrl.multmode == 2)
            isStart_1_2 = script2.isStart;

        if (isStart_1_2)
        {

            // The four rays have no distance limit and no layer mask. Each one records the first
            // collider in its direction only if that collider is tagged OBSTACLE.
            RaycastHit hit;
            if (Physics.Raycast(transform.position, -transform.up, out hit, float.PositiveInfinity))
            {
                if (hit.collider.CompareTag("OBSTACLE"))
                {
                    Down_Position = hit.collider.gameObject.transform.position;
                }
            }

            RaycastHit hit2;
            if (Physics.Raycast(transform.position, transform.right, out hit2, float.PositiveInfinity))
            {
                if (hit2.collider.CompareTag("OBSTACLE"))
                {
                    Right_Position = hit2.collider.gameObject.transform.position;
                }
            }

            RaycastHit hit3;
            if (Physics.Raycast(transform.position, -transform.right, out hit3, float.PositiveInfinity))
            {
                if (hit3.collider.CompareTag("OBSTACLE"))
                {
                    Left_Position = hit3.collider.gameObject.transform.position;
                }
            }

            RaycastHit hit4;
            if (Physics.Raycast(transform.position, transform.up, out hit4, float.PositiveInfinity))
            {
                if (hit4.collider.CompareTag("OBSTACLE"))
                {
                    Up_Position = hit4.collider.gameObject.transform.position;
                }
            }

            if (Input.touchCount == 1)
            {

                RaycastHit hit5;
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                if (Physics.Raycast(ray, out hit5, float.PositiveInfinity))
                {
                    // balltouch stays set once any frame's touch ray hits a BALL object. startPos
                    // is taken only on the frame the touch begins, so a swipe needs to start on
                    // the ball to have a meaningful origin.
                    if (hit5.collider.CompareTag("BALL"))
                    {
                        balltouch = true;
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            sfx.Play();
                            startPos = Input.GetTouch(0).position;
                        }
                    }
                }

                if (balltouch)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // Example: start (100, 200) and end (110, 260) give direction (10, 60);
                        // since |60| > |10| + touch_offset and y > 0, this is an up swipe. An
                        // exact diagonal such as (30, 30) matches no branch and leaves balltouch
                        // set.
                        direction = Input.GetTouch(0).position - startPos;
                        // 위
                        if ((Mathf.Abs(direction.y) > Mathf.Abs(direction.x) + touch_offset) && direction.y > 0)
                        {
                            touch_move_up = true;
                            touch_move_down = false;
                            touch_move_right = false;
                            touch_move_left = false;
                            balltouch = false;

                            if (tr.CompareTag("BALL"))
                            {
                                Debug.Log("dist : " + Vector2.Distance(new Vector2(tr.position.x, tr.position.y), new Vector2(Up_Position.x, Up_Position.y)));
                                // A move counts only when the ball's x-y distance to the obstacle
                                // exceeds 12 units. A ball at (0, 0) with the obstacle at (0, 20)
                                // gives 20, which counts, while an obstacle at (0, 8) does not.
                                if (Vector2.Distance(new Vector2(tr.position.x, tr.position.y), new Vector2(Up_Position.x, Up_Position.y)) > 12)
                                {
                                    movecount++;
                                }
                            }
                        }
                        // 아래
                        else if ((Mathf.Abs(direction.y) > Mathf.Abs(direction.x) + touch_offset) && direction.y < 0)
                        {
                            touch_move_up = false;
                            touch_move_down = true;
                            touch_move_right = false;
                            touch_move_left = false;
                            balltouch = false;

                            if (tr.CompareTag("BALL"))
                            {
                                if (Vector2.Distance(new Vector2(tr.position.x, tr.position.y), new Vector2(Down_Position.x, Down_Position.y)) > 12)
                                {
                                    movecount++;
                                }
                            }
                        }
                        // 오른쪽
                        else if ((Mathf.Abs(direction.x) > Mathf.Abs(direction.y) + touch_offset) && direction.x > 0)
                        {
                            touch_move_up = false;
                            touch_move_down = false;
                            touch_move_right = true;
                            touch_move_left = false;
                            balltouch = false;

                            if (tr.CompareTag("BALL"))
                            {
                                if (Vector2.Distance(new Vector2(tr.position.x, tr.position.y), new Vector2(Right_Position.x, Right_Position.y)) > 12)
                                {
                                    movecount++;
                                }
                            }
                        }
                        // 왼쪽
                        else if ((Mathf.Abs(direction.x) > Mathf.Abs(direction.y) + touch_offset) && direction.x < 0)
                        {
                            touch_move_up = false;
                            touch_move_down = false;
                            touch_move_right = false;
                            touch_move_left = true;
                            balltouch = false;

                            if (tr.CompareTag("BALL"))
                            {
                                if (Vector2.Distance(new Vector2(tr.position.x, tr.position.y), new Vector2(Left_Position.x, Left_Position.y)) > 12)
                                {
                                    movecount++;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    [PunRPC]
    void CountUp(int countN)
    {
        // Runs on receiving clients. The count is written to the first object found with the YOU
        // tag, which is the local copy of the sender.
        GameObject.FindGameObjectWithTag("YOU").GetComponent<BoxCtrl_multi>().count.text = countN.ToString();
    }

    void FixedUpdate(){

        if (MenuCtrl.multmode == 1)
            tilesize = script.tileSize;
        else if (MenuCtrl.multmode == 2)
            tilesize = script2.tileSize;

        if(pv.isMine)
        {
            if (touch_move_up)
            {
                // The target stops half a tile short of the obstacle's centre: an obstacle at y =
                // 20 with tilesize 10 gives y = 15, the neighbouring cell. The flag stays set, so
                // this tween is reissued every physics step until moveReset clears it.
                iTween.MoveTo(gameObject, iTween.Hash("x", transform.position.x, "y", Up_Position.y - (tilesize / 2), "z", -0.1f, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeOutExpo));

            }
            else if (touch_move_down)
            {
                // Down and left add half a tile instead, because the obstacle lies on the negative
                // side.
                iTween.MoveTo(gameObject, iTween.Hash("x", transform.position.x, "y", Down_Position.y + (tilesize / 2), "z", -0.1f, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeOutExpo));

            }
            else if (touch_move_right)
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", Right_Position.x - (tilesize / 2), "y", transform.position.y, "z", -0.1f, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeOutExpo));
                
            }
            else if (touch_move_left)
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", Left_Position.x + (tilesize / 2), "y", transform.position.y, "z", -0.1f, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeOutExpo));
                
            }
            count.text=""+movecount;
            // The RPC is sent every physics step, whether or not the count changed.
            pv.RPC("CountUp", PhotonTargets.Others, movecount);
        }
        else
        {
            // Remote copies ease toward the last received position over 0.3 seconds, which smooths
            // the motion between network messages.
            iTween.MoveTo(gameObject, iTween.Hash("x", currPos.x, "y", currPos.y, "z", currPos.z, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeOutExpo));
        }
    }
}
