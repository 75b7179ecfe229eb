/*
 * Runs one stage of a grid-crossing game. The boy steps one cell per arrow key or button, while
 * the cells to his left, front and right flicker between blue (solid) and pink (not solid). When
 * the static state becomes 1, CheckWhereBoyGo judges the tile named by hitTileTag and either
 * spawns the next three neighbors through SetPanelAttr or drops him through BoyFallingDown. Start
 * builds the scene with SetupBoyPosTable and starts BoyMake1stStep; OnGUI runs the countdown, gold
 * tiles and bonus-stage row deletion. Every ending goes through ShowGameOptions, and replay or
 * next stage rebuild with ClearObjects, SetupBoyPosTable and BoyMake1stStep in that order.
 */
using UnityEngine;
using System.Collections;

public class MainGame : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance. This class writes only 0 to it, and reads 1 both to stop the
	/// neighbor tiles' flicker loops and, in Update, to start CheckWhereBoyGo.
	/// </summary>
	public static int state = 0;
    //state = 0 : Tile is changing now continuously
    //state = 1 : Stop the time changing until player action

	public static string hitTileTag;
	/// <summary>
	/// In normal stages SetPanelAttr destroys the tile carrying this tag each time it spawns new
	/// neighbors.
	/// </summary>
	public static string beforeHitTileTag;
	/// <summary>
	/// Zero-based index into the per-stage tables below, shown to the player as stage+1;
	/// PressNextStage keeps it at most 18.
	/// </summary>
	public static int stage;
	
	public GameObject boy;
	public AudioClip soundWalk;
	public AudioClip soundGold;
	public AudioClip soundFall;
	public AudioClip soundBackOn;
	public AudioClip soundGameDone;
	public AudioClip soundHawk;
	public AudioClip soundOhNo;
	public AudioClip soundOops;
	
	public GameObject resultUI;
	public GameObject stageLabel;
	public GameObject bird;
	
	/// <summary>
	/// Counts result screens; ShowGameOptions shows an interstitial when it is 0, 3, 6 and so on.
	/// </summary>
	private int gameCnt = 0;

	private int sAngle;
	/// <summary>
	/// Rows per stage. A row index (Z) runs from 0 to this minus 1, and stepping past the last row
	/// wins the stage. All three tables here have 19 entries, one for each stage 0 to 18.
	/// </summary>
	private int[] tileQtyDistance = {8, 8, 9, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13, 14, 14, 15, 15, 18, 16};
	/// <summary>
	/// Columns per stage. A column index (X) runs from 0 to this minus 1, and the start column is
	/// always 2.
	/// </summary>
	private int[] tileQtyWidth = {5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6};
	
	/// <summary>
	/// Facing codes are 1 north (0°), 2 east (90°), 3 south (180°) and 4 west (270°). boyAngle
	/// holds the last code applied to the model, boyDirection the one just requested.
	/// </summary>
	private int boyAngle = 1;
	private int boyDirection;
	private int boyPosX0, boyPosZ0;
	/// <summary>
	/// Grid cell of the boy, with X the column and Z the row. A cell maps to world x = -2 + X and z
	/// = 10.5 + Z, so the start cell (2, 0) sits at x 0, z 10.5.
	/// </summary>
	private int boyPosX, boyPosZ;
	
	/// <summary>
	/// elapsedTime is Time.time - startTime, and the stage ends once it passes playTime.
	/// BoyFallingDown moves startTime forward to give time back.
	/// </summary>
	private float startTime;
	private float elapsedTime; 
	private int passSec;
	private float playTime;
	
	private Camera mCamera;
	private float screenW, screenH;
	
	/// <summary>
	/// Tags of the current gold tile and the three neighbor tiles, in the form TILE_row_col, or
	/// empty when there is none, e.g. no left tile in column 0.
	/// </summary>
	private string bonusTag;
	private string leftTile;
	private string rightTile;
	private string frontTile;
	private string leftTile0;
	private string rightTile0;
	private string frontTile0;
	
	/// <summary>
	/// Loaded from PlayerPrefs under GOLDCOIN. Six coins buy one rescue from a fall.
	/// </summary>
	private int qtyGoldCoin;
	/// <summary>
	/// Movement per frame, not per second, because it is taken from the deltaTime of one frame.
	/// </summary>
	private float eagleSpeed;
	/// <summary>
	/// Seconds between flips of a flickering tile, per stage; shorter periods leave less time to
	/// step.
	/// </summary>
	private float[] tileChangeTime = {0.9f, 0.8f, 0.7f, 0.7f, 0.6f, 0.6f, 0.6f, 0.5f, 0.5f, 0.5f, 0.4f, 0.4f, 0.4f, 0.3f, 0.3f, 0.3f, 0.3f, 0.2f, 0.2f};
	/// <summary>
	/// Seconds per row. It sets playTime and, in bonus stages, how often the rearmost row is
	/// deleted.
	/// </summary>
	private float timeInterval;
	/// <summary>
	/// One-based number of the next row to delete in bonus stages. Row deletionIdx-1 goes once
	/// elapsedTime reaches timeInterval * deletionIdx.
	/// </summary>
	private int deletionIdx;
	
	/// <summary>
	/// True on every third stage. The whole grid is then prebuilt in gray, and tiles are looked up
	/// by tag instead of being created and destroyed.
	/// </summary>
	private bool isBonusGame;
	private bool isGameBegun;
	private bool isGameOver;
	private bool isMoving;
	/// <summary>
	/// Set by SetPanelAttr and cleared at the end of BoyMove, so repeated calls between two moves
	/// spawn the neighbors only once.
	/// </summary>
	private bool isPerforming;
	/// <summary>
	/// True while a gold tile is up. SetBonusTile sets it before its first yield, so OnGUI cannot
	/// start a second gold tile.
	/// </summary>
	private bool isBonusRunning;
	/// <summary>
	/// True when the matching neighbor is blue or gray and can be stood on. Each stays at its last
	/// value once its flicker loop stops.
	/// </summary>
	private bool isLeftTileSolid;
	private bool isRightTileSolid;
	private bool isFrontTileSolid;
	private bool isFallingDown;
	private bool isLastRowDeleting;
	private bool isTilting;
	private bool youWin;
	/// <summary>
	/// Keeps one gold tile from being counted again by the several CheckWhereBoyGo coroutines that
	/// Update starts while state is 1.
	/// </summary>
	private bool isQtyCounting;
    
    private Texture2D tex_blue;
    private Texture2D tex_pink;
    private Texture2D tex_gray;
    private Texture2D tex_gold;
    
    private Vector3 eaglePos;
	
	
	private bool isLeaderboardPressed = false;

	/// <summary>
	/// Reads the saved volume and gold and loads the four tile textures, then builds the stage and
	/// starts the opening walk. SetupBoyPosTable must run first because it sets isBonusGame, which
	/// BoyMake1stStep reads.
	/// </summary>
	void Start ()
	{
		screenW = Screen.width;
		screenH = Screen.height;
		
		audio.volume = PlayerPrefs.GetFloat("Volume_SE");
		
		mCamera = Camera.main;
		tex_gray = Resources.Load("Textures/gray_texture") as Texture2D;
		tex_blue = Resources.Load("Textures/skyblue_texture") as Texture2D;
		tex_pink = Resources.Load("Textures/pink_texture") as Texture2D;
		tex_gold = Resources.Load("Textures/goldcoin_texture") as Texture2D;

		qtyGoldCoin = PlayerPrefs.GetInt("GOLDCOIN");
		
		eaglePos = bird.transform.position;    
		
		// Computed once from this frame's deltaTime; Update recomputes it only when the eagle
		// turns.
		eagleSpeed = 3f * Time.deltaTime;	

		SetupBoyPosTable ();
		StartCoroutine(BoyMake1stStep());
	}

	/// <summary>
	/// Each frame: starts a landing check while state is 1, turns and walks the boy on arrow keys,
	/// flies the eagle between x -15 and 15, sometimes plays the hawk cry, and pans the camera by
	/// device tilt.
	/// </summary>
	void Update ()
	{
		if(isGameBegun && !isGameOver && state == 1){
            // Starts again on every frame while state stays 1, so several checks can be in flight.
            // The guards in CheckWhereBoyGo and SetPanelAttr keep them from acting twice.
            StartCoroutine(CheckWhereBoyGo());
		}
		if (Input.GetKeyDown (KeyCode.UpArrow)){
			boyDirection = 1;
	    	// Turns by the difference of facing codes times 90 degrees: from west (4) to north (1)
	    	// that is -270, the same heading as +90. boyAngle is updated even when BoyMove
	    	// declines to start, and BoyMove sets the final rotation from boyDirection in any
	    	// case.
	    	sAngle = boyDirection - boyAngle;
			boy.transform.Rotate (new Vector3(0f, sAngle * 90, 0f));
            StartCoroutine(BoyMove(1));
			boyAngle = boyDirection;
	    }
	    else if (Input.GetKeyDown (KeyCode.RightArrow)){
			boyDirection = 2;
	    	sAngle = boyDirection - boyAngle;
			boy.transform.Rotate(new Vector3(0f, sAngle * 90, 0f));
            StartCoroutine(BoyMove(1));
			boyAngle = boyDirection;
	    }
	    else if (Input.GetKeyDown (KeyCode.LeftArrow)){
			boyDirection = 4;
	    	sAngle = boyDirection - boyAngle;
			boy.transform.Rotate(new Vector3(0f, sAngle * 90, 0f));
            StartCoroutine(BoyMove(1));
			boyAngle = boyDirection;
	    }
	    else if (Input.GetKeyDown (KeyCode.DownArrow)){
			boyDirection = 3;
	    	sAngle = boyDirection - boyAngle;
			boy.transform.Rotate(new Vector3(0f, sAngle * 90, 0f));
            StartCoroutine(BoyMove(1));
			boyAngle = boyDirection;
	    }
		
		bird.animation.Play("EagleWingsBeat_ANIM");
		// Past x 15 the eagle turns west and flies back at y 62; past -15 it turns east at y 58,
		// so the two passes use different heights.
		if(bird.transform.position.x > 15f) {
			bird.transform.rotation = Quaternion.Euler (0, 270, 0);
			eaglePos = bird.transform.position;
			eaglePos.y = 62.0f;
			bird.transform.position = eaglePos;
			eagleSpeed = -3f * Time.deltaTime;
		}
		else if(bird.transform.position.x < -15f) {
			bird.transform.rotation = Quaternion.Euler (0, 90, 0);
			eaglePos = bird.transform.position;
			eaglePos.y = 58.0f;
			bird.transform.position = eaglePos;
			eagleSpeed = 3f * Time.deltaTime;
		}
		
		bird.transform.Translate(Vector3.right * eagleSpeed, Space.World);

		// Range with int arguments excludes 500, so the cry has a 1 in 500 chance each frame.
		int rand = UnityEngine.Random.Range(0, 500);
		if(rand == 6) {
			audio.PlayOneShot(soundHawk);
		}

		float accelerationX = Input.acceleration.x;
		
        // Tilting past 0.3 on either side pans the camera, one pan at a time. Tilting to the right
        // (positive x) pans it left.
        if (accelerationX >= 0.3f)
        {
            if (!isTilting)
            {
                isTilting = true;
                StartCoroutine(MovingLeft());
            }
        }
        else if (accelerationX <= -0.3f)
        {
            if (!isTilting)
            {
                isTilting = true;
                StartCoroutine(MovingRight());
            }
        }
        else
        {
        	isTilting = false;
        }
	}
	
	/// <summary>
	/// While a stage is live, draws the countdown and gold count, ends the stage at the time limit,
	/// starts gold tiles and, in bonus stages, deletes rows from the back. It also shows the
	/// leaderboard notice.
	/// </summary>
	void OnGUI()
	{
		if(isGameBegun && !isGameOver) 
		{
			// GetStyle returns the skin's own Label style, so these settings change it in place,
			// and later lines reset size, weight and alignment for the gold label. Font size grows
			// in whole steps of screen width / 320: 640 pixels wide gives 56.
			GUIStyle txtStyle1 = GUI.skin.GetStyle("Label");
			txtStyle1.alignment = TextAnchor.MiddleLeft;
			txtStyle1.fontSize = 28 * (int)(screenW/320);
			txtStyle1.fontStyle = FontStyle.Bold;
			txtStyle1.normal.textColor = Color.blue;
			
			// OnGUI can run more than once per frame, so these checks can repeat; the flags and
			// counters each branch updates keep them from acting twice.
			elapsedTime = Time.time - startTime;
			if(elapsedTime > playTime) {
				isGameOver = true;
                ShowGameOptions(1);
			}
			else
			{
				passSec = (int)elapsedTime % 60;
				if(elapsedTime <= playTime) {
					GUI.Label(new Rect(6.0f ,  3.0f, screenW * 0.4f, screenH * 0.12f), (playTime - elapsedTime).ToString("F2"), txtStyle1);
				}
					//when the bonus game mode is on
					if (isBonusGame)
					{
						// A gold tile starts on every fourth whole second in bonus stages and
						// every sixth otherwise, but only if none is up.
						if((passSec % 4 == 0) && !isBonusRunning) 
						{
							StartCoroutine(SetBonusTile());
						}
					}
					else
					{
						if(!isBonusRunning && (passSec % 6 == 0)){
							StartCoroutine(SetBonusTile());
						}
					}
				
					if(isBonusGame) 
					{
						// Row k is deleted at (k+1) * timeInterval seconds. On stage 2, at 2.0 s
						// per row, row 0 goes at 2 s and row 8, the last, at 18 s, which equals
						// playTime. A boy standing on a deleted row falls.
						if(elapsedTime >= timeInterval * deletionIdx && !isLastRowDeleting) 
						{
							isLastRowDeleting = true;
							for(int i=0; i<tileQtyWidth[stage]; i++)
							{
								string tr = "TILE_" + (deletionIdx-1) + "_" + i;
								Destroy(GameObject.FindGameObjectWithTag(tr));
								if(hitTileTag == tr) {
									isGameOver = true;
									audio.PlayOneShot(soundFall);
                                    ShowGameOptions(2);
								}
							}
	        				deletionIdx++;
	        				isLastRowDeleting = false;
						}
					}
			}
			
			txtStyle1.fontSize = 24 * (int)(screenW/320);
			txtStyle1.fontStyle = FontStyle.Normal;
			txtStyle1.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(screenW - screenW * 0.31f, 3, screenW * 0.3f, screenH * 0.12f), "Gold " + qtyGoldCoin, txtStyle1);
		}
		
		if (isLeaderboardPressed)
		{
			GUIStyle txtStyle = GUI.skin.GetStyle("Label");
			txtStyle.alignment = TextAnchor.MiddleCenter;
			txtStyle.fontSize = 22 * (Screen.width/320);
			txtStyle.fontStyle = FontStyle.Normal;
			txtStyle.normal.textColor = Color.green;
			
			GUI.Label(new Rect(Screen.width*0.5f - Screen.width*0.3f ,  Screen.height*0.7f, Screen.width*0.6f, Screen.height*0.2f), "Under Construction", txtStyle);
		}
	}
	
	/// <summary>
	/// Walks the boy about one cell forward with the camera following, then snaps him to the tile
	/// at his new cell, or ends the stage if there is none. Mode 1 updates the grid cell first;
	/// mode 0, the opening walk, leaves that to BoyMake1stStep. Does nothing during a move or a
	/// fall, or after the game is over.
	/// </summary>
	IEnumerator BoyMove (int mode)
	{
		if(!isMoving && !isFallingDown && !isGameOver) 
		{
			float distance = 0.0f;
			audio.PlayOneShot(soundWalk);
			
			isMoving = true;
			boy.animation.Play("walk1");

			while(!isGameOver) {

				// Moves at 2.4 units per second until more than 1.1 units are covered, about half
				// a second. The snap below removes the overshoot past one cell.
				if(distance > 1.1f) {
					break;
				}

				float delta = 2.4f * Time.deltaTime;
				distance += delta;

				boy.transform.Translate(Vector3.forward * delta);
                Vector3 mPos = boy.transform.position;
                // The camera sits 5 above and 3.15 behind the boy, the same offset BoyMake1stStep
                // uses.
                mPos.y += 5f;
                mPos.z -= 3.15f;

                mCamera.transform.position = mPos;
				yield return 0;
			}
			
	        if(mode == 1)
	        {
	        	//update the position of the boy after it had moved
	        	setBoyPosition();
	        }

	        // The last row and the win case skip the lookup. A missing tile at the new cell means
	        // the boy stepped into a gap.
	        if(!isFallingDown && boyPosZ < tileQtyDistance[stage] - 1)
	        {
    	    	GameObject curTile = GameObject.FindGameObjectWithTag ("TILE_" + boyPosZ + "_" + boyPosX);	
                if(curTile == null)
                {
                	isGameOver = true;
                	isFallingDown = true;
	        		audio.PlayOneShot(soundFall);
	        		ShowGameOptions(2);
                }
                else
                {
        	    	boy.transform.position = curTile.transform.position;
				}
	        }
			
			isMoving = false;
            // Clearing isPerforming here lets the next SetPanelAttr spawn new neighbors.
            isPerforming = false;
			
			boy.animation.Play("Idle");

			if(boyDirection == 1) {
				boy.transform.rotation = Quaternion.Euler (0, 0, 0);
			}
			else if(boyDirection == 2) {
				boy.transform.rotation = Quaternion.Euler (0, 90, 0);
			}
			else if(boyDirection == 3) {
				boy.transform.rotation = Quaternion.Euler (0, 180, 0);
			}
			else {
				boy.transform.rotation = Quaternion.Euler (0, 270, 0);
			}
		}	
	}
	
	/// <summary>
	/// Moves the grid cell one step in boyDirection, then checks the edges. Past the last row is a
	/// pass (mode 3), past a side edge is a fall (mode 2), and below row 0 only sets isGameOver. On
	/// stage 0 (8 rows), moving north from row 7 gives row 8 and a pass.
	/// </summary>
	private void setBoyPosition() 
	{
		if(boyDirection == 1){
			//North
			boyPosZ++;
		}
		else if(boyDirection == 2){
			//East
			boyPosX++;
		}
		else if(boyDirection == 3){
			//South
			boyPosZ--;
		}
		else {
			//West
			boyPosX--;
		}
		
		if(boyPosZ >= tileQtyDistance[stage]){
            isGameOver = true;
            ShowGameOptions(3);
		}
			
		if(boyPosZ < 0){
            isGameOver = true;
		}
			
		if(boyPosX < 0 || boyPosX >= tileQtyWidth[stage]){
            isGameOver = true;
            isFallingDown = true;
        	audio.PlayOneShot(soundFall);
        	ShowGameOptions(2);
		}
	}
	
	
	//To find the next direction to go, only called when the state == 1 
	IEnumerator CheckWhereBoyGo ()
	{
		// After 0.2 s, credits a coin if the boy is on the gold tile, then judges the tile named
		// by hitTileTag. A neighbor tile passes only if its solid flag, frozen when state became
		// 1, is true; any other tile lets play go on.
		yield return new WaitForSeconds(0.2f);

		//Check whether the boy picks up the gold coin
		if(isBonusRunning && hitTileTag == bonusTag && !isQtyCounting) 
		{
			isQtyCounting = true;
			audio.PlayOneShot(soundGold);
			qtyGoldCoin++;
			
			// This sets isPerforming, so the SetPanelAttr call in the branch below has no effect
			// until the next move.
			SetPanelAttr();
		}
		
		if(hitTileTag == leftTile) 
		{
            if (isLeftTileSolid) {
                SetPanelAttr();
            }
            else {
                BoyFallingDown();
            }
		}
		else if(hitTileTag == rightTile) 
		{
            if (isRightTileSolid) {
                SetPanelAttr();
            }
            else {
                BoyFallingDown();
            }
		}
		else if(hitTileTag == frontTile) 
		{
			if (isFrontTileSolid) {
                SetPanelAttr();
            }
            else {
                BoyFallingDown();
            }
		}
		else 
		{
            SetPanelAttr();
		}
	}
	
    /// <summary>
    /// Retires the three current neighbors and spawns new ones around the boy's cell. Each old
    /// neighbor turns gray and is marked solid; in normal stages each one except the tile under
    /// hitTileTag is destroyed, along with the beforeHitTileTag tile. Setting state to 0 before the
    /// new flicker coroutines start keeps them from stopping at once.
    /// </summary>
    void SetPanelAttr()
    {
    	if(!isGameBegun) {
    		return;
    	}
        if (isGameOver){
            return;
        }
    	if(isPerforming) {
    		return;
    	}
    	
        isPerforming = true;

        state = 0;

		//Destroy all the previous tiles
        if(leftTile != string.Empty) 
        {
        	GameObject target = GameObject.FindGameObjectWithTag(leftTile);
            if (target != null)
            {
            	target.transform.renderer.material.mainTexture = tex_gray;
            	isLeftTileSolid = true;   
				if(!isBonusGame && hitTileTag != leftTile) {
		        	Destroy(target);
		        }
			}
        }
        
        if(rightTile != string.Empty) 
        {
        	GameObject target = GameObject.FindGameObjectWithTag(rightTile);
        	if (target != null)
            {
            	target.transform.renderer.material.mainTexture = tex_gray;
            	isRightTileSolid = true;
            	if(!isBonusGame && hitTileTag != rightTile) { 
		        	Destroy(target);
		        }
			}
        }
        
        if(frontTile != string.Empty) 
        {
        	GameObject target = GameObject.FindGameObjectWithTag(frontTile);
        	if (target != null)
            {
            	target.transform.renderer.material.mainTexture = tex_gray;
            	isFrontTileSolid = true;
            	if(!isBonusGame && hitTileTag != frontTile) {
		        	Destroy(target);
		        }
			}
        }

		if(!isBonusGame)
        {
        	GameObject target = GameObject.FindGameObjectWithTag(beforeHitTileTag);
        	if (target != null)
            {
            	Destroy(target);
			}
        }

        // A neighbor is spawned only inside the grid: left when X > 0, front when Z < rows - 1,
        // right when X < columns - 1. On stage 0, column 4 gets no right tile and rightTile
        // becomes empty, which the checks above skip.
        if(boyPosX > 0)
        {
        	StartCoroutine(SetLeftTile());
        }
        else
        {
        	leftTile = string.Empty;
        }
        
        if(boyPosZ < tileQtyDistance[stage] - 1)
        {
        	StartCoroutine(SetFrontTile());
		}
        else
	    {
        	frontTile = string.Empty;
        }
        
        if(boyPosX < tileQtyWidth[stage] - 1)
        {
        	StartCoroutine(SetRightTile());
        }
        else
        {
        	rightTile = string.Empty;
        }
    }

	/// <summary>
	/// Creates (normal stage) or finds (bonus stage) the tile left of the boy and records its tag.
	/// It then flips the tile between blue solid and pink not solid every tileChangeTime[stage]
	/// seconds until state is 1 or the game ends. A gold tile in a bonus stage stays solid and does
	/// not flicker.
	/// </summary>
	IEnumerator SetLeftTile ()
	{
        string tag = "TILE_" + boyPosZ + "_" + (boyPosX-1);		
		GameObject tile;
        if(isBonusGame)
        {
        	tile = GameObject.FindGameObjectWithTag(tag);
        }
        else
        {
    		tile = Instantiate (Resources.Load ("Prefabs/tile2")) as GameObject;
	        tile.transform.position = new Vector3 (-2f + 1f * (boyPosX-1), 59.95f, 10.5f + 1f * boyPosZ);
	        tile.transform.tag = tag;			
		}

		leftTile = tag;
        isLeftTileSolid = false;
		
		float sTimer = Time.time;
		Texture2D tex;
		
		if (isBonusGame && leftTile == bonusTag)
        {
            isLeftTileSolid = true;
        }
        else
        {
			// A random start phase, so the three neighbors don't flip together. Moving sTimer back
			// by elapsed brings the first flip after period - elapsed: odds 0 flips to blue on the
			// next frame, odds 1 starts blue and flips after two thirds of the period, odds 2
			// starts pink and flips after one third. At 0.9 s on stage 0, odds 1 flips at about
			// 0.6 s.
			int odds = UnityEngine.Random.Range (0, 3);
			float elapsed;
			
			if (odds == 0) {
				elapsed = tileChangeTime [stage];
			} else if (odds == 1) {
				elapsed = tileChangeTime [stage] * 0.33f;
				isLeftTileSolid = true;
				tex = tex_blue;
				tile.transform.renderer.material.mainTexture = tex;
			} else {
				elapsed = tileChangeTime [stage] * 0.66f;
				tex = tex_pink;
				tile.transform.renderer.material.mainTexture = tex;
			}
			
			sTimer -= elapsed;

			// Breaking on state 1 leaves isLeftTileSolid at its last value, and CheckWhereBoyGo
			// reads that value.
			while (true) {
				if (isGameOver) {
                	break;
            	}
            		
                if(state == 1) {
					break;
				}
				
				if (Time.time - sTimer > tileChangeTime [stage]) {
					isLeftTileSolid = !isLeftTileSolid;
					
					if(isLeftTileSolid) {
						tex = tex_blue;
					}
					else {
						tex = tex_pink;
					}
					tile.transform.renderer.material.mainTexture = tex;
					sTimer = Time.time;
				}
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Works like SetLeftTile for the cell right of the boy, except that the solid flag starts true
	/// and only odds 2 clears it. So with odds 0, the first flip, on the next frame, turns the tile
	/// pink and not solid.
	/// </summary>
	IEnumerator SetRightTile ()
	{
        string tag = "TILE_" + boyPosZ + "_" + (boyPosX+1);		
		GameObject tile;
        if(isBonusGame)
        {
        	tile = GameObject.FindGameObjectWithTag(tag);        	
        }
        else
        {
			tile = Instantiate (Resources.Load ("Prefabs/tile2")) as GameObject;
			tile.transform.position = new Vector3 (-2f + 1f * (boyPosX+1), 59.95f, 10.5f + 1f * boyPosZ);
			tile.transform.tag = tag;			
		}

		rightTile = tag;
		isRightTileSolid = true;
        
		float sTimer = Time.time;
		Texture2D tex;
		
		if (isBonusGame && rightTile == bonusTag)
        {  
            isRightTileSolid = true;
        }
        else
        {
			int odds = UnityEngine.Random.Range (0, 3);
			float elapsed;
			
			if (odds == 0) {
				elapsed = tileChangeTime [stage];
			} else if (odds == 1) {
				elapsed = tileChangeTime [stage] * 0.33f;
				tex = tex_blue;
				tile.transform.renderer.material.mainTexture = tex;
			} else {
				elapsed = tileChangeTime [stage] * 0.66f;
				isRightTileSolid = false;
				tex = tex_pink;
				tile.transform.renderer.material.mainTexture = tex;
			}
			
			sTimer -= elapsed;
		
			while (true) {
				if (isGameOver) {
                	break;
            	}
            		
                if(state == 1) {
					break;
				}
				
				if (Time.time - sTimer > tileChangeTime [stage]) {
					isRightTileSolid = !isRightTileSolid;
					
					if(isRightTileSolid) {
						tex = tex_blue;
					}
					else {
						tex = tex_pink;
					}
					tile.transform.renderer.material.mainTexture = tex;
					sTimer = Time.time;
				}
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Works like SetLeftTile for the cell one row ahead of the boy.
	/// </summary>
	IEnumerator SetFrontTile ()
	{		
        string tag = "TILE_" + (boyPosZ+1) + "_" + boyPosX;		
		GameObject tile;
        if(isBonusGame)
        {
        	tile = GameObject.FindGameObjectWithTag(tag);
        }
        else
        {
			tile = Instantiate (Resources.Load ("Prefabs/tile2")) as GameObject;
			tile.transform.position = new Vector3 (-2f + 1f * boyPosX, 59.95f, 10.5f + 1f * (boyPosZ+1));
			tile.transform.tag = tag;			
		}

        isFrontTileSolid = false;
		frontTile = tag;
 
		float sTimer = Time.time;
		Texture2D tex;
		
        if (isBonusGame && frontTile == bonusTag)
        {
            isFrontTileSolid = true;
        }
        else
        {
			int odds = UnityEngine.Random.Range (0, 3);
			float elapsed;
			
			if (odds == 0) {
				elapsed = tileChangeTime [stage];
			} else if (odds == 1) {
				elapsed = tileChangeTime [stage] * 0.33f;
				isFrontTileSolid = true;
				tex = tex_blue;
				tile.transform.renderer.material.mainTexture = tex;
			} else {
				elapsed = tileChangeTime [stage] * 0.66f;
				tex = tex_pink;
				tile.transform.renderer.material.mainTexture = tex;
			}
			
			sTimer -= elapsed;

			while (true) {
			    if (isGameOver) {
                	break;
            	}
            		
                if(state == 1) {
					break;
				}
				
				if (Time.time - sTimer > tileChangeTime [stage]) {
					isFrontTileSolid = !isFrontTileSolid;
					
					if(isFrontTileSolid) {
						tex = tex_blue;
					}
					else {
						tex = tex_pink;
					}
					tile.transform.renderer.material.mainTexture = tex;
					sTimer = Time.time;
				}
				yield return 0;
			}
		}
	}

    /// <summary>
    /// Shows a random cell, from the boy's row to the last row, as gold for 3.2 s (4 s in bonus
    /// stages). Then it grays the cell and, in normal stages, destroys it unless the boy is on it.
    /// Clearing bonusTag at the end closes the window in which CheckWhereBoyGo can credit it.
    /// </summary>
    IEnumerator SetBonusTile()
    {
        GameObject tile;
        while(true)
        {
        	// Draws again, without yielding, while the pick lands on the boy's own cell, its left
        	// or right neighbor, or the front cell; these are exactly the cells holding the
        	// flickering tiles.
        	int row = UnityEngine.Random.Range(boyPosZ, tileQtyDistance[stage]);
        	int col = UnityEngine.Random.Range(0, tileQtyWidth[stage]);
            
            if(row < 0) {
            	continue;
            }
            
            if(row == boyPosZ && col >= boyPosX-1 && col <= boyPosX+1)
            {
            	continue;
            }
            
            if(row == boyPosZ+1 && col == boyPosX)
            {
        		continue;
            }
            
            // Set before the first yield, so OnGUI sees it on the same call that started this
            // coroutine.
            isBonusRunning = true;
            
        	string tag = "TILE_" + row + "_" + col;
            
            if(isBonusGame) {
        		tile = GameObject.FindGameObjectWithTag(tag);
        	}
        	else {
        		tile = (GameObject)Instantiate (Resources.Load ("Prefabs/tile2"));
		        tile.transform.position = new Vector3 (-2f + 1f * col, 59.95f, 10.5f + 1f * row);
		        tile.transform.tag = tag;
			}
	
        	tile.transform.renderer.material.mainTexture = tex_gold;
            bonusTag = tag;

			float delayTime;
			if(isBonusGame) {
				delayTime = 4.0f;
			}
			else {
				delayTime = 3.2f;
			}
			yield return new WaitForSeconds(delayTime);
	        
	       	break;
        }
        
        if (tile != null) {
        	tile.transform.renderer.material.mainTexture = tex_gray;
		}
		
		if (tile != null && !isBonusGame && hitTileTag != tile.transform.tag) {
			Destroy(tile);
        }
        
        isBonusRunning = false;
        isQtyCounting = false;
        bonusTag = string.Empty;
    }

    /// <summary>
    /// Makes the tile under hitTileTag pink, 30% opaque and a trigger, so it no longer blocks the
    /// boy. With 6 or more coins the fall is bought back: the tile is destroyed, 6 coins are spent,
    /// startTime moves so that 1.4 s is added to the remaining time, and BoyGetBack lifts him. With
    /// fewer coins the stage ends as a fall.
    /// </summary>
    void BoyFallingDown() 
    {
    	if(isFallingDown) {
    		return;
    	}

		isFallingDown = true;

		GameObject tile = GameObject.FindGameObjectWithTag(hitTileTag);

		Vector3 lPos = tile.transform.position;
		
		tile.transform.renderer.material.mainTexture = tex_pink;
		tile.renderer.material.color = new Color (tile.renderer.material.color.r, tile.renderer.material.color.g, tile.renderer.material.color.b, 0.3f);
		tile.collider.isTrigger = true;
		
		if(qtyGoldCoin >= 6) {
        	Destroy(tile);
        	audio.PlayOneShot(soundOops);
			startTime += 1.4f;
        	StartCoroutine(BoyGetBack(lPos));
        	qtyGoldCoin -= 6;
        }
        else {
            audio.PlayOneShot(soundOhNo);
            isGameOver = true;
            ShowGameOptions(2);
        }
	}

	/// <summary>
	/// After 0.3 s, places a new tile carrying the fallen tile's tag 6 units below its old spot and
	/// puts the boy 1 unit above it. The tile then rises at 3 units per second until it reaches
	/// grid height 59.95, about 2 s. isFallingDown is cleared only after the lift, so BoyMove stays
	/// locked out until then.
	/// </summary>
	IEnumerator BoyGetBack (Vector3 lPos)
	{		
		yield return new WaitForSeconds(0.3f);
        
        GameObject newTile = Instantiate (Resources.Load ("Prefabs/tile2")) as GameObject;
	        newTile.transform.tag = hitTileTag;
		
		// All three solid flags are set true, so a later check of this tile against any neighbor
		// tag passes.
		isLeftTileSolid = true;
        isRightTileSolid = true;
        isFrontTileSolid = true;

		lPos.y -= 6;
        newTile.transform.position = lPos;
        lPos.y += 1;
        boy.transform.position = lPos;

        if(newTile == null) {
            isGameOver = true;
            ShowGameOptions(2);
        }
        else {
    		while(true) {
				if(newTile.transform.position.y >= 59.95f) {
					break;
				}
				newTile.transform.Translate(Vector3.up * Time.deltaTime * 3f);
				yield return 0;
				}

        	audio.PlayOneShot(soundBackOn);
        	if(boyDirection == 1) {
				boy.transform.rotation = Quaternion.Euler (0, 0, 0);
			}
			else if(boyDirection == 2) {
				boy.transform.rotation = Quaternion.Euler (0, 90, 0);
			}
			else if(boyDirection == 3) {
				boy.transform.rotation = Quaternion.Euler (0, 180, 0);
			}
			else {
				boy.transform.rotation = Quaternion.Euler (0, 270, 0);
			}
        
			isFallingDown = false;
		}
	}
	
	/// <summary>
	/// Builds a stage: every third stage (stage 2, 5, 8, ...) is a bonus stage, with its own
	/// scenery and a full prebuilt grid. The far building and the eagle move back one unit for each
	/// extra row. It also places the camera and the boy and sets timeInterval and playTime; stage 4
	/// gives 1.8 s per row * 9 rows = 16.2 s.
	/// </summary>
	private void SetupBoyPosTable ()
	{ 
		if((stage+1) % 3 == 0) {
			isBonusGame = true;
		}
		else {
			isBonusGame = false;
		}

		if(isBonusGame) 
		{
			GameObject _obj = Instantiate (Resources.Load ("Prefabs/Piramid_sqr")) as GameObject;
			_obj.transform.position = new Vector3 (0f, -40f, 0f);
			// ClearObjects finds the scenery again through the BUILDING_1 and BUILDING_2 tags.
			_obj.transform.tag = "BUILDING_1";
		
			GameObject _obj2 = Instantiate (Resources.Load ("Prefabs/Tower2")) as GameObject;
			_obj2.transform.position = new Vector3 (0.5f, -40f, (18f + 1f * (tileQtyDistance[stage] - 6)));
			_obj2.transform.tag = "BUILDING_2";
		}
		else {
			GameObject _obj = Instantiate (Resources.Load ("Prefabs/Building2Set")) as GameObject;
			_obj.transform.position = new Vector3 (0, -11.5f, -1.7f);
			_obj.transform.tag = "BUILDING_1";
		
			GameObject _obj2 = Instantiate (Resources.Load ("Prefabs/Building1Set")) as GameObject;
			_obj2.transform.position = new Vector3 (0, 21.25f, (23f + 1f * (tileQtyDistance[stage] - 6)));
			_obj2.transform.tag = "BUILDING_2";
		}
		
		mCamera.transform.position = new Vector3 (0.25f, 65f, 1.15f);
		mCamera.transform.rotation = Quaternion.Euler (14f, 0, 0);

		boy.transform.position = new Vector3 (0f, 60f, 9.6f);
		boy.transform.rotation = Quaternion.Euler (0, 0, 0);
		
		bird.transform.position = new Vector3 (-8.2f, 58, (15f + 1f * (tileQtyDistance[stage] - 8)));
		
		if(stage >= 15) {
			timeInterval = 1.2f;
		}
		else if(stage >= 11) {
			timeInterval = 1.4f;
		}
		else if(stage >= 7) {
			timeInterval = 1.6f;
		}
		else if(stage >= 3) {
			timeInterval = 1.8f;
		}
		else {
			timeInterval = 2.0f;
		}
		
		playTime = timeInterval * tileQtyDistance[stage];
		
		// Only the grid loops clamp stage to 18, the last index of the tables.
		int idx;
		if(stage > 18) {
			idx = 18;  
		}
		else {
			idx = stage;
		}

		Vector3 pos = new Vector3 (-2f, 59.95f, 10.5f);
	
		if(isBonusGame) 
		{
	    	// Each tile is tagged TILE_row_col. ClearObjects, the row deletion in OnGUI and the
	    	// neighbor lookups all rely on this form.
	    	for(int i = 0; i < tileQtyDistance[idx]; i++) 
	    	{
	       		for(int k = 0; k < tileQtyWidth[idx]; k++) 
	        	{
					GameObject _go = Instantiate (Resources.Load ("Prefabs/tile2")) as GameObject;
			        _go.transform.position = new Vector3 (pos.x + 1f * k, 59.95f, pos.z + 1f * i);
			        _go.transform.tag = "TILE_" + i + "_" + k;
					_go.transform.renderer.material.mainTexture = tex_gray;
	        	}
	    	}
	    }
	}

	/// <summary>
	/// Shows the stage label for 1 s, places the start tile at cell (2, 0) in normal stages, and
	/// waits 1.2 s. It then walks the boy onto that tile with BoyMove(0) while the camera switches
	/// to its follow view. One second later it resets the cell, neighbor tags, row deletion and
	/// clock, marks the game begun and spawns the first neighbors. The clock starts only here, so
	/// the opening walk costs no play time.
	/// </summary>
	IEnumerator BoyMake1stStep ()
	{
		stageLabel.SetActive(true);
		UILabel stageNumLbl = stageLabel.GetComponent<UILabel>();
		stageNumLbl.text = "Stage " + (stage+1).ToString();
		yield return new WaitForSeconds(1f);
		stageLabel.SetActive(false);

		if(!isBonusGame)
		{
			GameObject tile1 = Instantiate (Resources.Load ("Prefabs/tile2")) as GameObject;
			tile1.transform.position = new Vector3 (0, 59.95f, 10.5f);
			tile1.transform.tag = "TILE_0_2"; 
		}

		yield return new WaitForSeconds(1.2f);
		
		Vector3 bPos = boy.transform.position;
		bPos.y += 5f;
		bPos.z -= 3.15f;
		
  		mCamera.transform.position = bPos;		
		mCamera.transform.rotation = Quaternion.Euler (52f, 0, 0);
		
		boyPosX = 2;
        boyPosZ = 0;
        boyDirection = 1;
        
    	// Resetting these here lets replay and next stage start after a game over.
    	isGameOver = false;
    	isFallingDown = false;

		hitTileTag = string.Empty;
		StartCoroutine(BoyMove (0));

		boyAngle = boyDirection;

		yield return new WaitForSeconds(1f);
		
		boyPosX = 2;
        boyPosZ = 0;
        
    	// With the front flag set and all three tags empty, SetPanelAttr retires nothing stale
    	// before it spawns fresh neighbors.
    	isFrontTileSolid = true;
	    
		leftTile = string.Empty;
		frontTile = string.Empty;
		rightTile = string.Empty;

		deletionIdx = 1;
			
		startTime = Time.time;
    	isGameBegun = true;
        
        state = 0;
		SetPanelAttr ();
	}
    
    /// <summary>
    /// Ends the stage and fills in the result panel. Mode 3 is a pass, mode 2 a fall, and any other
    /// value (1, from the timer) is time up. Clearing isGameBegun stops the OnGUI timer and the
    /// landing checks in Update.
    /// </summary>
    void ShowGameOptions (int mode)
    {
        isGameBegun = false;
        resultUI.SetActive(true);
        
        UISprite title = GameObject.Find("txt_title").GetComponent<UISprite>();

        UISprite yourScore = GameObject.Find("txt_yourScore").GetComponent<UISprite>();
        
        //Boy Fading Away
        StartCoroutine(BoyFadingAway());

        // Pass titles step up as stage exceeds 2, 5, 8, 11 and 14. The next-stage button gets
        // hover and press scaling only on a pass; otherwise its scale stays 1, in line with
        // PressNextStage acting only after a pass.
        if(mode == 3) 
        {
            youWin = true;
            audio.PlayOneShot(soundGameDone);
            
            yourScore.spriteName = "txt_youPassed";
			
			if(stage > 14) {
				title.spriteName = "txt_unbelievable";
			}
			else if(stage > 11) {
        		title.spriteName = "text_awesome";
			}
			else if(stage > 8) {
         		title.spriteName = "txt_terrific";
			}
			else if(stage > 5) {
         		title.spriteName = "text_super";
			}
			else if(stage > 2) {
         		title.spriteName = "txt_nicelydone";
			}
			else {
         		title.spriteName = "txt_goodjob";
			}
			
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().hover.x = 1.1f;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().hover.y = 1.1f;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().pressed.x = 1.05f;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().pressed.y = 1.05f;
        }
        else if(mode == 2) 
        {
            youWin = false;
            title.spriteName = "txt_sorry";
            yourScore.spriteName = "txt_youfailed";
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().hover.x = 1;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().hover.y = 1;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().pressed.x = 1;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().pressed.y = 1;
        }
        else 
        {
            youWin = false;
            
			// Time up counts as close when the boy is within decVal rows of the end. On stage 7
			// (11 rows, decVal 2) that means row 9 or 10.
			int decVal;
			if(stage < 6) {
				decVal = 1;
			}
			else {
				decVal = 2;
			}
			
			if(boyPosZ >= tileQtyDistance[stage] - decVal) {
				title.spriteName = "txt_close";
			}
			else {
				title.spriteName = "txt_timesup";
			}
            
            yourScore.spriteName = "txt_youfailed";
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().hover.x = 1;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().hover.y = 1;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().pressed.x = 1;
			GameObject.Find("btn_nextStage").GetComponent<UIButtonScale>().pressed.y = 1;
        }
        
        GameObject.Find ("yourScore").GetComponent<UILabel>().text = "Stage " + (stage+1).ToString();
        
        // gameCnt starts at 0, so the interstitial shows on the 1st, 4th, 7th and later result
        // screens of this instance.
        if(gameCnt % 3 == 0) {
        	Chartboost.CBBinding.showInterstitial(null);
        }
        gameCnt++;
    }
    
    /// <summary>
    /// Moves the camera down and back by equal steps of 0.6 units per second, until it has gone
    /// just over 1 unit each way, about 1.7 s.
    /// </summary>
    IEnumerator BoyFadingAway ()
    {
    	float sum = 0f;
     	while(true) {
     		if(sum > 1.0f) {
     			break;
     		}
    		Vector3 temp = mCamera.transform.position;
     		float delta = 0.6f * Time.deltaTime;
    		temp.y -= delta;
    		temp.z -= delta;
     		mCamera.transform.position = temp;
     		sum += delta;
    		yield return 0;
	    }
    }

	/// <summary>
	/// The four button handlers repeat the arrow-key code in Update, with the same facing codes.
	/// </summary>
	void PressNorthBtn ()
	{
		boyDirection = 1;
        sAngle = boyDirection - boyAngle;
		boy.transform.Rotate (new Vector3(0f, sAngle * 90, 0f));
        StartCoroutine(BoyMove(1));
        boyAngle = boyDirection;
	}
	
	void PressEastBtn ()
	{
		boyDirection = 2;
        sAngle = boyDirection - boyAngle;
		boy.transform.Rotate (new Vector3(0f, sAngle * 90, 0f));
        StartCoroutine(BoyMove(1));
        boyAngle = boyDirection;
	}
	
	void PressWestBtn ()
	{
		boyDirection = 4;
        sAngle = boyDirection - boyAngle;
		boy.transform.Rotate (new Vector3(0f, sAngle * 90, 0f));
        StartCoroutine(BoyMove(1));
        boyAngle = boyDirection;
	}
	
	void PressSouthBtn ()
	{
		boyDirection = 3;
        sAngle = boyDirection - boyAngle;
		boy.transform.Rotate (new Vector3(0f, sAngle * 90, 0f));
        StartCoroutine(BoyMove(1));
        boyAngle = boyDirection;
	}
	
	/// <summary>
	/// The gold count is written to PlayerPrefs here, under the key Start reads, before the Cover
	/// scene loads.
	/// </summary>
	void PressBack()
	{
		PlayerPrefs.SetInt("GOLDCOIN", qtyGoldCoin);
		Application.LoadLevel("Cover");
	}

	/// <summary>
	/// Rebuilds the same stage. ClearObjects runs before SetupBoyPosTable because both use the same
	/// tile and building tags, and clearing afterwards would remove the new objects.
	/// </summary>
	void PressReplay()
	{
		resultUI.SetActive (false);
		ClearObjects ();
		SetupBoyPosTable (); 
		StartCoroutine(BoyMake1stStep());
	}

	void PressNextStage()
	{
        // Only acts after a pass.
        if (!youWin) {
            return;
        }

		resultUI.SetActive (false);
		// Past the last stage of the tables, the last stage is played again.
		if(stage < tileQtyDistance.Length - 1) stage++;
		ClearObjects ();
		SetupBoyPosTable ();
		StartCoroutine(BoyMake1stStep());
	}

    void PressLeaderBoard()
    {
    	StartCoroutine(ShowLeaderboard());
    }
    
    /// <summary>
    /// Shows the Under Construction label in OnGUI for 2 s.
    /// </summary>
    IEnumerator ShowLeaderboard ()
    {
    	isLeaderboardPressed = true;
        yield return new WaitForSeconds(2f);
    	isLeaderboardPressed = false;
    }
    
	/// <summary>
	/// Destroys the two scenery objects and every object whose tag contains TILE_: grid, neighbor,
	/// gold and start tiles.
	/// </summary>
	void ClearObjects ()
	{
		GameObject building = GameObject.FindGameObjectWithTag("BUILDING_1");
		Destroy (building);

		GameObject building2 = GameObject.FindGameObjectWithTag("BUILDING_2");
		Destroy (building2);

		GameObject[] objects = (GameObject[])FindObjectsOfType (typeof(GameObject));
		
		foreach (GameObject obj in objects) {
			if(obj.transform.tag.Contains ("TILE_")) {
				Destroy (obj);
			}
		}
	}
	
	/// <summary>
	/// Pans the camera left at 0.04 units per second while the tilt stays at 0.3 or more, stopping
	/// once x is below -0.3. Clearing isTilting at the end lets Update start another pan while the
	/// device is still tilted.
	/// </summary>
	IEnumerator MovingLeft ()
	{
    	if (isTilting)
        {
	        float delta = 0.0f;
	
	        while (true)
	        {
	        	if (!isTilting || Input.acceleration.x < 0.3f) {
	                break;
	            }
	            	
	            if (mCamera.transform.position.x < -0.3f)
	            {
	            	break;
	            }
	
	            Vector3 temp = mCamera.transform.position;
	            
	            delta = 0.04f * Time.deltaTime;
	            
	            temp.x -= delta;
	            mCamera.transform.position = temp;
	            yield return 0;
	        }
	    }
        
        isTilting = false;
    }
        
    /// <summary>
    /// Mirrors MovingLeft: pans right while the tilt stays at -0.3 or less, up to x 0.3.
    /// </summary>
    IEnumerator MovingRight ()
    {
    	if (isTilting)
        {
	        float delta = 0.0f;
	
	        while (true)
	        {
	        	if (!isTilting || Input.acceleration.x > -0.3f) {
	                break;
	            }
	            	
	            if (mCamera.transform.position.x > 0.3f)
	            {
	            	break;
	            }
	
	            Vector3 temp = mCamera.transform.position;
	            
	            delta = 0.04f * Time.deltaTime;
	            
	            temp.x += delta;
	            mCamera.transform.position = temp;
	            yield return 0;
	        }
	    }        
        
        isTilting = false;
    }
}
