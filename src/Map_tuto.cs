/*
 * Builds and runs the in-game tutorial: once a language is picked, it lays out small tile grids
 * centered on the Gen object, walls every cell edge, and spawns boxes and stars from per-stage
 * coordinate tables. Progress lives in the encrypted TUTO preference, and Update moves it from 2
 * to 3 or from 8 to 9 when the first box (tag BALL) arrives with no stars left. FixedUpdate reacts
 * to the odd values 1, 3, 5 and 7 by starting SetUpText, which bumps TUTO to the next even value
 * and swaps the hint texts; at step 3 it also rebuilds the board as stage 2. Value 9 ends the
 * tutorial and returns to the menu. Static flags on BoxCtrl_tuto and BoxCtrl2_tuto are read here
 * to detect arrivals and warps, and are also set here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Expects an AudioSource on the same GameObject, fetched in Start, and an ad array holding at
/// least two clips (indexes 0 and 1 are played).
/// </summary>
public class Map_tuto : MonoBehaviour
{
    /// <summary>
    /// MakeMap spawns this once per cell and scales it to tileSize in x and y.
    /// </summary>
    public Transform tilePrefab;
    /// <summary>
    /// The _r prefabs are used for solid edges (the outer border and edges listed in the tables),
    /// and the _f prefabs for every other interior edge. The h variants are spawned turned 90
    /// degrees about z.
    /// </summary>
    public Transform obsPrefab_h_r;
    public Transform obsPrefab_v_r;
    public Transform obsPrefab_h_f;
    public Transform obsPrefab_v_f;
    /// <summary>
    /// MakeBall instantiates this for the first row of ballArr, and ball2 for the second row.
    /// </summary>
    public Transform ball;
    public Transform ball2;
    /// <summary>
    /// MakeWarp places warp1 and warp2 at the cells named by warp_1 and warp_2.
    /// </summary>
    public Transform warp1;
    public Transform warp2;
    public Transform star;
    /// <summary>
    /// Grid size in cells (x columns, y rows). Its float components are compared directly against
    /// the int loop counters.
    /// </summary>
    public Vector2 mapSize;
    /// <summary>
    /// Rows of {i, j}. A row in obsArr_h marks the horizontal edge at the bottom of cell (i, j),
    /// between rows j-1 and j. Only 0 &lt; j &lt; mapSize.y has an effect, because j = 0 and j =
    /// mapSize.y are always border walls.
    /// </summary>
    public int[,] obsArr_h;
    /// <summary>
    /// A row in obsArr_v marks the vertical edge at the left of cell (i, j). Only 0 &lt; i &lt;
    /// mapSize.x has an effect.
    /// </summary>
    public int[,] obsArr_v;
    public int[,] obsArr;
    public int[,] ballArr;
    public int[,] starArr;
    public int[,] warp_1;
    public int[,] warp_2;
    /// <summary>
    /// The row counts are set from Length / 2 because each row holds two ints, e.g. a 3-row table
    /// has Length 6 and gives 3.
    /// </summary>
    public int obsLength_h;
    public int obsLength_v;
    public int obsLength;
    public int ballLength;
    public int starLength;
    /// <summary>
    /// Scratch flag shared by both passes of MakeObstacle. It is set to 1 when an edge appears in a
    /// table and put back to 0 once that wall is spawned.
    /// </summary>
    public int check;
    /// <summary>
    /// Static, so it is shared across instances and kept between scene loads. It is set when the
    /// current board has no stars left, and cleared by Start and RemoveAll.
    /// </summary>
    public static bool isClear;
    /// <summary>
    /// Set whenever a star is picked up; only Start resets it.
    /// </summary>
    public bool isClear_pre;
    /// <summary>
    /// World position where MakeBall spawned the first box; ResetPosition_BALL2 holds the second
    /// box's.
    /// </summary>
    public static Vector3 ResetPosition;
    public static Vector3 ResetPosition_BALL2;
    public static Vector3 ResetPosition_BALL3;
    public static Vector3 ResetPosition_BALL4;
    public static Vector3 ResetPosition_BALL5;
    /// <summary>
    /// World width of one cell; every grid position below is built from multiples of it.
    /// </summary>
    public float tileSize = 2f;
    public static float boxsize = 1;
    /// <summary>
    /// Its position, read once in Start, becomes the center of every grid.
    /// </summary>
    public GameObject Gen;
    public Vector2 GenPos;
    private AudioSource sfx;
    public AudioClip[] ad;

    public GameObject up;
    public GameObject down;
    public GameObject eng;
    public GameObject kor;
    public GameObject popupexit;
    public GameObject popuptutoclear;
    public GameObject particle;
    public UnityEngine.UI.Text maintxt;
    public UnityEngine.UI.Text subtxt;
    public UnityEngine.UI.Text tiptxt;

    /// <summary>
    /// Gates all of Update's checks. It stays false until a language button calls SetEng or SetKor.
    /// </summary>
    public bool istutostart;

    // Use this for initialization
    void Start()
    {
        // The key list is assigned here, before any EncryptedPlayerPrefs read or write in this
        // class, since Start runs before the first FixedUpdate and Update.
        EncryptedPlayerPrefs.keys =
        new string[]{ "KEY_PLACEHOLDER_1" ,
                    "KEY_PLACEHOLDER_2"  ,
                    "KEY_PLACEHOLDER_3" ,
                    "KEY_PLACEHOLDER_4" ,
                    "KEY_PLACEHOLDER_5"};

        istutostart = false;

        // Box size is 80% of a tile (1.6 with tileSize 2); boxes, stars and warps are scaled to it.
        boxsize = tileSize * 0.8f;
        // isClear is static, so without this reset a true value from an earlier load of the scene
        // would carry over.
        isClear = false;
        isClear_pre = false;

        // Cached once, so moving Gen afterwards does not shift later boards.
        GenPos =  Gen.transform.position;

        /* Related to Arrow input */
        BoxCtrl_tuto.moveReset();
        BoxCtrl2_tuto.moveReset();

        // SetEng, SetKor and the warp branches of Update all play through this source.
        sfx = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Language-button handler. It stores LANG 1, which SetUpText later reads to pick English
    /// hints, shows the step-1 texts, hides both language buttons, shows the up/down controls and
    /// builds stage 1. istutostart is set last, so Update only starts checking once the board
    /// exists.
    /// </summary>
    public void SetEng()
    {
        sfx.clip = ad[1];
        sfx.Play();

        EncryptedPlayerPrefs.SetInt("LANG", 1);
        maintxt.text = "1. Slide Green BOX to Right";
        subtxt.text = "You can also move by clicking the Box and clicking direction again";
        tiptxt.text = "Black WALL is obstacle";
        eng.SetActive(false);
        kor.SetActive(false);
        up.SetActive(true);
        down.SetActive(true);

        setStageLevel(1);
        istutostart = true;
    }

    /// <summary>
    /// Same sequence as SetEng, but stores LANG 2 and shows the Korean texts.
    /// </summary>
    public void SetKor()
    {
        sfx.clip = ad[1];
        sfx.Play();
        
        EncryptedPlayerPrefs.SetInt("LANG", 2);
        maintxt.text = "1. 초록 박스를 오른쪽으로 이동시키세요";
        subtxt.text = "슬라이드 또는 상자 클릭 후 원하는 방향 클릭으로 이동할 수 있어요";
        tiptxt.text = "검은색 벽은 장애물 입니다";

        eng.SetActive(false);
        kor.SetActive(false);
        up.SetActive(true);
        down.SetActive(true);
        setStageLevel(1);
        istutostart = true;
    }

    /// <summary>
    /// Clears the board for a new stage: resets isClear and both box controllers' movement, then
    /// destroys every object tagged OBSTACLE, WALL, BALL, STAR, BALL2 or MAP. Unity defers Destroy
    /// to the end of the frame, so tag searches made later in the same frame still find these
    /// objects.
    /// </summary>
    public void RemoveAll()
    {
        isClear = false;
        BoxCtrl_tuto.moveReset();
        BoxCtrl2_tuto.moveReset();
        /* Remove Obstacles */
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("OBSTACLE");

        foreach (GameObject obstacle in obstacles)
            Destroy(obstacle);

        GameObject[] walls = GameObject.FindGameObjectsWithTag("WALL");

        foreach (GameObject wall in walls)
            Destroy(wall);

        /* Remove Balls */
        GameObject[] balls = GameObject.FindGameObjectsWithTag("BALL");

        foreach (GameObject ball in balls)
            Destroy(ball);

        /* Remove Stars */
        GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");

        foreach (GameObject star in stars)
            Destroy(star);

        /* Remove Balls2 */

        GameObject[] balls2 = GameObject.FindGameObjectsWithTag("BALL2");

        foreach (GameObject ball2 in balls2)
            Destroy(ball2);

        /* Remove Map */
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("MAP");

        foreach (GameObject tile in tiles)
            Destroy(tile);
    }

    /// <summary>
    /// Builds a board in a fixed order: tiles, walls, boxes, then stars. Each step reads mapSize
    /// and the table assigned just before it, so that order must be kept. A stage number other than
    /// 1, 2 or 3 builds nothing.
    /// </summary>
    public void setStageLevel(int stage)
    { //Move Map & Items
        if (stage == 1)
        {
            mapSize = new Vector2(2, 2);
            MakeMap();

            // Column 0 is a border, so the interior pass of MakeObstacle never reaches this entry.
            // Stage 1 therefore gets only its outer walls plus the edge from obsArr_h.
            obsArr_v = new int[,]{
                    {0,1},
            };
            // {0,1} walls the edge between cells (0,0) and (0,1).
            obsArr_h = new int[,]{
                    {0,1},
            };
            obsLength_v = obsArr_v.Length / 2;
            obsLength_h = obsArr_h.Length / 2;

            MakeObstacle();
            ballArr = new int[,] {
                    {0,1},
            };

            ballLength = ballArr.Length / 2;
            MakeBall();

            // A new 1x2 int array is zero-filled, so stage 1 gets a single star at cell (0,0).
            starArr = new int[1, 2];

            starLength = starArr.Length / 2;
            MakeStar();
        }
        else if (stage == 2)
        {
            // Stage 2 places the first box at (0,0) and the second at (2,2), with one star at
            // (2,1). obsArr_h {2,2} walls the edge between that star and the second box, and
            // obsArr_v {2,0} walls the edge between (1,0) and (2,0).
            mapSize = new Vector2(3, 3);
            MakeMap();

            obsArr_v = new int[,]{
                    {2,0},
            };
            obsArr_h = new int[,]{
                    {2,2},
            };
            obsLength_v = obsArr_v.Length / 2;
            obsLength_h = obsArr_h.Length / 2;

            MakeObstacle();
            ballArr = new int[,] {
                    {0,0},
                    {2,2},
            };
            ballLength = ballArr.Length / 2;

            MakeBall();

            starArr = new int[,] {
                    {2,1},
            };

            starLength = starArr.Length / 2;
            MakeStar();
        }
        else if (stage == 3)
        {
            mapSize = new Vector2(4, 4);
            MakeMap();

            obsArr_v = new int[,]{
                    {2,1},
                    {2,3},
            };
            obsArr_h = new int[,]{
                    {0,3},
                    {1,2},
                    {3,2},
            };
            obsLength_v = obsArr_v.Length / 2;
            obsLength_h = obsArr_h.Length / 2;

            MakeObstacle();
            ballArr = new int[,] {
                    {1,1},
            };

            ballLength = ballArr.Length / 2;
            MakeBall();

            starArr = new int[,] {
                    {3,3},
            };

            starLength = starArr.Length / 2;
            MakeStar();
        }
    }

    /////////////////////////////////////////////////////////////////////// 
    // Make Item
    ///////////////////////////////////////////////////////////////////////
    public void MakeStar()
    {
        // Visits every cell and spawns a star wherever a row of starArr names that cell, at z -0.1
        // and scaled to boxsize. Only rows 0 to 2 are matched by the branches below, so any later
        // row spawns nothing.
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector3 Pos = new Vector3(-mapSize.x / 2 * tileSize + tileSize * 0.5f + i * tileSize + GenPos.x, -mapSize.y / 2 * tileSize + tileSize * 0.5f + tileSize * j + GenPos.y, -0.1f);

                for (int k = 0; k < starLength; k++)
                {
                    if (i == starArr[k, 0] && j == starArr[k, 1])
                    {
                        if (k == 0)
                        {
                            Transform _star1 = Instantiate(star, Pos, Quaternion.identity) as Transform;
                            _star1.localScale = Vector2.one * boxsize;
                        }

                        else if (k == 1)
                        {
                            Transform _star1 = Instantiate(star, Pos, Quaternion.identity) as Transform;
                            _star1.localScale = Vector2.one * boxsize;
                        }
                        else if (k == 2)
                        {
                            Transform _star1 = Instantiate(star, Pos, Quaternion.identity) as Transform;
                            _star1.localScale = Vector2.one * boxsize;
                        }
                    }
                }
            }
        }
    }

    public void MakeBall()
    {
        // Row 0 of ballArr spawns the ball prefab and row 1 spawns ball2, each recording its spawn
        // point in the matching static reset position. Further rows are ignored. Boxes sit at z
        // -1.5, lower than stars (-0.1) and tiles (0).
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector3 Pos = new Vector3(-mapSize.x / 2 * tileSize + tileSize * 0.5f + i * tileSize + GenPos.x, -mapSize.y / 2 * tileSize + tileSize * 0.5f + tileSize * j + GenPos.y, -1.5f);

                for (int k = 0; k < ballLength; k++)
                {
                    if (i == ballArr[k, 0] && j == ballArr[k, 1])
                    {
                        if (k == 0)
                        {
                            ResetPosition = Pos;
                            Transform _ball = Instantiate(ball, Pos, Quaternion.identity) as Transform;
                            _ball.localScale = Vector3.one * boxsize;

                        }
                        else if (k == 1)
                        {
                            ResetPosition_BALL2 = Pos;
                            Transform _ball = Instantiate(ball2, Pos, Quaternion.identity) as Transform;
                            _ball.localScale = Vector3.one * boxsize;
                        }

                    }
                }
            }
        }
    }

    public void MakeWarp()
    {
        // Places warp1 at the cell in the first row of warp_1 and warp2 at the first row of
        // warp_2, so both arrays must be assigned before the call. Because of the else, a cell
        // named by both gets only warp1.
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector3 Pos = new Vector3(-mapSize.x / 2 * tileSize + tileSize * 0.5f + i * tileSize + GenPos.x, -mapSize.y / 2 * tileSize + tileSize * 0.5f + tileSize * j + GenPos.y, 0);

                if (i == warp_1[0, 0] && j == warp_1[0, 1])
                {
                    Transform _warp = Instantiate(warp1, Pos, Quaternion.identity) as Transform;
                    _warp.localScale = Vector2.one * boxsize;
                }
                else if (i == warp_2[0, 0] && j == warp_2[0, 1])
                {
                    Transform _warp = Instantiate(warp2, Pos, Quaternion.identity) as Transform;
                    _warp.localScale = Vector2.one * boxsize;
                }
            }
        }
    }
    public void MakeMap()
    {
        // Cell centers come from x = -mapSize.x/2*tileSize + tileSize/2 + i*tileSize + GenPos.x.
        // For mapSize 3 and tileSize 2 this gives -2, 0 and 2 around GenPos.x, so the grid is
        // centered on Gen; y is built the same way from j.
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector2 _tilePos = new Vector2(-mapSize.x / 2 * tileSize + tileSize * 0.5f + i * tileSize + GenPos.x, -mapSize.y / 2 * tileSize + tileSize * 0.5f + j * tileSize + GenPos.y);

                Transform _tile = Instantiate(tilePrefab, _tilePos, Quaternion.identity) as Transform;
                _tile.localScale = Vector2.one * tileSize;
            }
        }
    }
    public void MakeObstacle()
    {
        // The first pass walls the vertical edges. i runs up to mapSize.x inclusive because n
        // columns have n+1 edges, each at x = -mapSize.x/2*tileSize + i*tileSize. For mapSize 2
        // and tileSize 2 that is -2, 0 and 2 plus GenPos.x, each centered on row j.
        for (int i = 0; i <= mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                Vector2 _obsPos = new Vector2(-mapSize.x / 2 * tileSize + i * tileSize + GenPos.x, -mapSize.y / 2 * tileSize + tileSize / 2 + j * tileSize + GenPos.y);


                // The two outer edges are always solid, whatever obsArr_v holds.
                if (i == 0)
                {
                    Transform _spawns1 = Instantiate(obsPrefab_v_r, _obsPos, Quaternion.identity) as Transform;
                    _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);
                }
                else if (i == mapSize.x)
                {
                    Transform _spawns1 = Instantiate(obsPrefab_v_r, _obsPos, Quaternion.identity) as Transform;
                    _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);
                }
                else
                {
                    // For an interior edge the whole table is scanned, so duplicate rows simply
                    // set check to 1 again.
                    for (int k = 0; k < obsLength_v; k++)
                    {
                        if (obsArr_v[k, 0] == i && obsArr_v[k, 1] == j)
                        {
                            check = 1;
                        }

                    }
                    // check returns to 0 after a match so the next edge starts unmarked. An edge
                    // with no match leaves check at 0 and gets the filler prefab.
                    if (check == 1)
                    {
                        Transform _spawns1 = Instantiate(obsPrefab_v_r, _obsPos, Quaternion.identity) as Transform;
                        _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);

                        check = 0;
                    }
                    else if (check == 0)
                    {
                        Transform _spawns1 = Instantiate(obsPrefab_v_f, _obsPos, Quaternion.identity) as Transform;
                        _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);

                    }

                }
            }
        }

        // The second pass mirrors the first for horizontal edges. j runs up to mapSize.y
        // inclusive, and each edge sits at y = -mapSize.y/2*tileSize + j*tileSize. The prefabs are
        // turned 90 degrees about z, so the same scale (2, tileSize, 5) lies along x.
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j <= mapSize.y; j++)
            {
                Vector2 _obsPos = new Vector2(-mapSize.x / 2 * tileSize + tileSize * 0.5f + i * tileSize + GenPos.x, -mapSize.y / 2 * tileSize + j * tileSize + GenPos.y);

                // The bottom and top rows of edges are always solid.
                if (j == 0)
                {
                    Transform _spawns1 = Instantiate(obsPrefab_h_r, _obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                    _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);
                }
                else if (j == mapSize.y)
                {
                    Transform _spawns1 = Instantiate(obsPrefab_h_r, _obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                    _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);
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
                        Transform _spawns1 = Instantiate(obsPrefab_h_r, _obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                        _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);

                        check = 0;
                    }
                    else if (check == 0)
                    {
                        Transform _spawns1 = Instantiate(obsPrefab_h_f, _obsPos, Quaternion.Euler(new Vector3(0, 0, 90))) as Transform;
                        _spawns1.transform.localScale = new Vector3(2f, tileSize, 5f);
                    }
                }
            }
        }
    }

    ///////////////////////////////////////////////////////////////////////

    public void AppExit()
    {
        // Quits the built player; Unity ignores this call in the editor.
        Application.Quit();
    }

    /// <summary>
    /// Shows the hint for the next step and moves TUTO from an odd value to the following even one
    /// before the 0.2 s wait, so FixedUpdate starts this step only once. The "up" control stays
    /// hidden during the wait.
    /// </summary>
    IEnumerator SetUpText()
    {
        // tutoch keeps the value read before the bump, so the branches below match on the odd
        // value that started this run.
        int tutoch = EncryptedPlayerPrefs.GetInt("TUTO", 0);
        int langch = EncryptedPlayerPrefs.GetInt("LANG", 0);
        up.SetActive(false);
        EncryptedPlayerPrefs.SetInt("TUTO", tutoch + 1);
        yield return new WaitForSeconds(0.2f);

        if (tutoch == 1)
        {
            if (langch == 1)
            {
                maintxt.text = "2. Move to STAR";
                subtxt.text = "One move needs one star";
                tiptxt.text = "You can fill STAR at STAR station";
            }
            else if (langch == 2)
            {
                maintxt.text = "2. 박스를 움직여 별을 획득하세요";
                subtxt.text = "한 번 움직이는데 별 하나가 사용됩니다";
                tiptxt.text = "모든 별을 소모하면 충전소에서 충전할 수 있습니다";
            }
            // Writes the even value again after the wait, overwriting any change made to TUTO in
            // the meantime.
            EncryptedPlayerPrefs.SetInt("TUTO", 2);
        }
        else if (tutoch == 3)
        {
            if (langch == 1)
            {
                maintxt.text = "3. Move blue BOX to Left";
                subtxt.text = "You can use every BOX to get STAR";
                tiptxt.text = "Using other BOX is very important";
            }
            else if (langch == 2)
            {
                maintxt.text = "3. 파란 박스를 왼쪽으로 이동하세요";
                subtxt.text = "모든 박스를 사용할 수 있습니다";
                tiptxt.text = "다른 박스를 이용하는 것은 매우 중요합니다";
            }
            // Only step 3 changes the board. Stage-1 objects are destroyed and stage 2 is built in
            // the same frame, so both sets exist until the frame ends.
            RemoveAll();
            setStageLevel(2);
            EncryptedPlayerPrefs.SetInt("TUTO", 4);

        }
        else if (tutoch == 5)
        {
            if (langch == 1)
            {
                maintxt.text = "4. Move Green BOX to Up";
                subtxt.text = "You should have gotten star within Mission number";
                tiptxt.text = "Finding minimum path is key";
            }
            else if (langch == 2)
            {
                maintxt.text = "4. 초록 박스를 위로 이동하세요";
                subtxt.text = "스테이지 클리어를 위해 Mission 숫자안에 별을 먹어야 합니다";
                tiptxt.text = "최소의 이동으로 별을 먹는 것이 중요합니다";
            }
            EncryptedPlayerPrefs.SetInt("TUTO", 6);

        }
        else if(tutoch == 7)
        {
            if (langch == 1)
            {
                maintxt.text = "5. Move Green BOX to STAR";
                subtxt.text = "If you get STAR less than best move count, your move count will be best record in World";
                tiptxt.text = "You can get star according to your move count";
            }
            else if(langch == 2)
            {
                maintxt.text = "5. 초록 박스를 움직여 별을 획득하세요";
                subtxt.text = "Best 보다 적은 움직임으로 획득하면 World Best기록에 올라갑니다";
                tiptxt.text = "움직인 횟수에 따라서 별을 보상받게 됩니다";
            }
            EncryptedPlayerPrefs.SetInt("TUTO", 8);
        }

        // Showing up again ends the hidden window that began before the wait.
        up.SetActive(true);

    }

    /// <summary>
    /// Polls TUTO every physics step and starts a coroutine for the odd step values and for 9. Each
    /// coroutine changes TUTO before it first yields, which stops the next physics step from
    /// starting it again. Even values and 10 do nothing here.
    /// </summary>
    void FixedUpdate()
    {
        int tutoch = EncryptedPlayerPrefs.GetInt("TUTO", 0);
        if(tutoch==1)
        {
            StartCoroutine(SetUpText());
            
        }
        else if(tutoch == 3)
        {
            StartCoroutine(SetUpText());
        }
        else if (tutoch == 5)
        {
            StartCoroutine(SetUpText());
        }
        else if (tutoch == 7)
        {
            StartCoroutine(SetUpText());
        }
        else if (tutoch == 9)
        {
            StartCoroutine(TutoEnd());
        }
    }

    /// <summary>
    /// Writes 10 before the wait so FixedUpdate stops matching 9. It then shows the clear popup and
    /// particles for 3 seconds and loads MenuScene.
    /// </summary>
    IEnumerator TutoEnd()
    {
        EncryptedPlayerPrefs.SetInt("TUTO", 10);
        popuptutoclear.SetActive(true);
        particle.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel("MenuScene");
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }

        // Update runs its checks only after a language is chosen. Each box has its own block,
        // which acts only on frames when that box's controller reports isArrived and the board is
        // not yet cleared.
        if (istutostart)
        {
            if (BoxCtrl_tuto.isArrived&&!isClear)
            {
                int tutoch = EncryptedPlayerPrefs.GetInt("TUTO", 0);
                // This check comes before this frame's pickup. A star destroyed below stays
                // findable until the frame ends, so the clear is detected on a later frame while
                // isArrived is still true.
                if (GameObject.FindGameObjectWithTag("STAR") == null)
                {
                    isClear = true;
                    // Only steps 2 and 8 advance from here: 2 becomes 3 (stage 1 cleared, which
                    // triggers the rebuild in SetUpText) and 8 becomes 9 (ending the tutorial). At
                    // any other value isClear is set and TUTO is left unchanged.
                    if(tutoch == 2)
                    {
                        EncryptedPlayerPrefs.SetInt("TUTO" , 3);
                    }
                    else if (tutoch == 8)
                    {
                        EncryptedPlayerPrefs.SetInt("TUTO", 9);
                    }
                }

                // Pickup and warps are handled only while at least one star remains.
                if (GameObject.FindGameObjectWithTag("BALL") != null
                    && GameObject.FindGameObjectWithTag("STAR") != null)
                {
                    GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
                    foreach (GameObject star in stars)
                    {
                        // On arrival, every star within 10 world units of the first box is
                        // destroyed; that is five tile widths at tileSize 2.
                        if (Vector2.Distance(GameObject.FindGameObjectWithTag("BALL").transform.position, star.transform.position) < 10)
                        {
                            isClear_pre = true;
                            Destroy(star);
                        }
                    }


                    // Arriving within 1 unit of WARP1 moves the box to WARP2's x and y, keeping
                    // its z. The flags prevent a bounce back: after the jump the box sits on
                    // WARP2, so the next frame sets isWarp_2 while isWarp_1 is still true, and no
                    // jump happens. Leaving both warps clears both flags.
                    if (GameObject.FindGameObjectWithTag("WARP1") != null
                        && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL").transform.position, GameObject.FindGameObjectWithTag("WARP1").transform.position) < 1)
                    {
                        BoxCtrl_tuto.isWarp_1 = true;

                        if (BoxCtrl_tuto.isWarp_2 == false)
                        {
                            sfx.clip = ad[0];
                            sfx.Play();
                            GameObject.FindGameObjectWithTag("BALL").transform.position
                            = new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x, GameObject.FindGameObjectWithTag("WARP2").transform.position.y, GameObject.FindGameObjectWithTag("BALL").transform.position.z);

                            BoxCtrl_tuto.moveReset();
                        }
                    }
                    else if (GameObject.FindGameObjectWithTag("WARP2") != null
                        && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL").transform.position, GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1)
                    {
                        BoxCtrl_tuto.isWarp_2 = true;

                        if (BoxCtrl_tuto.isWarp_1 == false)
                        {
                            sfx.clip = ad[0];
                            sfx.Play();
                            GameObject.FindGameObjectWithTag("BALL").transform.position =
                                new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x, GameObject.FindGameObjectWithTag("WARP1").transform.position.y, GameObject.FindGameObjectWithTag("BALL").transform.position.z);

                            BoxCtrl_tuto.moveReset();
                        }
                    }
                    else
                    {
                        BoxCtrl_tuto.isWarp_1 = false;
                        BoxCtrl_tuto.isWarp_2 = false;
                    }
                }


            }


            // Applies the same pickup and warp rules to the second box, but clearing here only
            // sets isClear and never changes TUTO.
            if (BoxCtrl2_tuto.isArrived&&!isClear)
            {
                if (GameObject.FindGameObjectWithTag("STAR") == null)
                {
                    isClear = true;
                }

                if (GameObject.FindGameObjectWithTag("BALL2") != null
                   && GameObject.FindGameObjectWithTag("STAR") != null)
                {
                    GameObject[] stars = GameObject.FindGameObjectsWithTag("STAR");
                    foreach (GameObject star in stars)
                    {
                        if (Vector2.Distance(GameObject.FindGameObjectWithTag("BALL2").transform.position, star.transform.position) < 10)
                        {
                            isClear_pre = true;
                            Destroy(star);
                        }

                    }


                    if (GameObject.FindGameObjectWithTag("WARP1") != null
                        && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL2").transform.position, GameObject.FindGameObjectWithTag("WARP1").transform.position) < 1)
                    {
                        BoxCtrl2_tuto.isWarp_1 = true;

                        if (BoxCtrl2_tuto.isWarp_2 == false)
                        {
                            sfx.clip = ad[0];
                            sfx.Play();
                            GameObject.FindGameObjectWithTag("BALL2").transform.position =
                            new Vector3(GameObject.FindGameObjectWithTag("WARP2").transform.position.x, GameObject.FindGameObjectWithTag("WARP2").transform.position.y, GameObject.FindGameObjectWithTag("BALL2").transform.position.z);

                            BoxCtrl2_tuto.moveReset();
                        }
                    }
                    else if (GameObject.FindGameObjectWithTag("WARP2") != null
                        && Vector2.Distance(GameObject.FindGameObjectWithTag("BALL2").transform.position, GameObject.FindGameObjectWithTag("WARP2").transform.position) < 1)
                    {
                        BoxCtrl2_tuto.isWarp_2 = true;

                        if (BoxCtrl2_tuto.isWarp_1 == false)
                        {
                            sfx.clip = ad[0];
                            sfx.Play();
                            GameObject.FindGameObjectWithTag("BALL2").transform.position =
                                new Vector3(GameObject.FindGameObjectWithTag("WARP1").transform.position.x, GameObject.FindGameObjectWithTag("WARP1").transform.position.y, GameObject.FindGameObjectWithTag("BALL2").transform.position.z);

                            BoxCtrl2_tuto.moveReset();
                        }
                    }
                    else
                    {
                        BoxCtrl2_tuto.isWarp_1 = false;
                        BoxCtrl2_tuto.isWarp_2 = false;
                    }
                }
            }
        }
    }
}
