/*
 * Runs one play session: it fills object pools and looks up UI and audio objects, starts the run
 * when the play message arrives, and in FixedUpdate spawns falls and clouds as earlier falls move
 * down. CreateNewFall takes a fall, and sometimes a bear, a vortex and a row of waves, from the
 * pools, and lets the current step function set spacing, cloud pace and tide type by how many
 * falls exist. Collision and escape calls from other objects feed back through SetCollideFall,
 * EscapeFall and the vortex methods to drive score and salmon control. KillSalmon, or passing
 * level 101 via HappyEnd, blocks input, saves the top score and shows the result panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Input gate read by AbleUxInput and AbleActionInput; BLOCK is set by both end paths so neither
/// check passes afterwards.
/// </summary>
public enum IN_STAT
{
	PLAY, READY, BLOCK,
}

/// <summary>
/// Signature of the difficulty steps Step1 to Step10; idx is the fallsInfo slot being filled.
/// </summary>
public delegate void StepFunction(int idx);

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Current difficulty step. CreateNewFall swaps it only at set fall counts, so every fall
	/// between two thresholds reuses the same step.
	/// </summary>
	private StepFunction stepFunc;
	private bool bPlaying;

	/// <summary>
	/// Count of falls created so far. It picks the difficulty step and spawn odds, and modulo
	/// fallSize it gives the ring slot in fallsInfo.
	/// </summary>
	private int fallIdx;
	/// <summary>
	/// Latches the fall collision so LoseCtrl and RecoverCtrl are each sent once per contact rather
	/// than every FixedUpdate.
	/// </summary>
	private bool fallCollision;
	
	private GameObject salmon;
	private GameObject chaser;
	/// <summary>
	/// Newest spawned fall. FixedUpdate spawns the next one once this has moved far enough down.
	/// Null before play and after the final fall, which stops spawning.
	/// </summary>
	private GameObject lastFall;
	/// <summary>
	/// Set by SetCollideFall and cleared by ResetCollideFall; FixedUpdate reads it to knock the
	/// salmon back.
	/// </summary>
	private GameObject collidingFall;
	/// <summary>
	/// Most recent point animation, kept so a collision can cancel a score popup that is still
	/// showing.
	/// </summary>
	private GameObject lastPoint;
	private GameObject uiMenu;
	private GameObject menuObj;
	private GameObject resultObj;
	private GameObject creditObj;
	private bool uxMenu;
	
	private int cloudType;
	/// <summary>
	/// Time of the last cloud. It stays 0 until OnPlay sets it, and FixedUpdate treats 0 as no
	/// clouds yet.
	/// </summary>
	private float tmLastCloud;
	private float tmCloudInterval;
	
	/// <summary>
	/// Pools are first-in, first-out: Pop takes index 0 and Push appends at the end. A Pop on an
	/// empty pool returns null.
	/// </summary>
	private ArrayList mSplashAnims;
	private ArrayList mPointAnims;
	private ArrayList mFalls;
	private ArrayList mVortexes;
	private ArrayList mBears;
	private ArrayList mClouds;
	private ArrayList mWaves;
	private ArrayList mWavePosX;
	private ArrayList mWavePosY;

	private Vector3 posMenu;
	
	/// <summary>
	/// World-space corners of the screen, computed once in Awake from the main camera.
	/// </summary>
	public static Vector3 camLeftDown;
	public static Vector3 camRightUp;

	// ui display
	private TextMesh textScore;
	private TextMesh textScoreBk;
	private SpriteRenderer uiSound;
	private SpriteRenderer uiFB;

	private int statScore;
	
	/// <summary>
	/// Ring of fallSize slots, reused every six falls. Each slot holds a fall's level, object,
	/// spacing and tide type, so EscapeFall can score by object.
	/// </summary>
	private FallInfo[] fallsInfo;
	
	private TDSTAT prevFallType;

	private AudioSource audTouch;
	private AudioSource audBGM;
	private AudioSource audStart;
	private AudioSource audFail;
	
	/// <summary>
	/// Sound mode: 2 means music and effects, 1 means effects only, any other value means mute.
	/// Shared through statics.
	/// </summary>
	public static int bgmFx = 2;
	public static bool onBGM = true;
	public static bool onFX = true;
	/// <summary>
	/// Static, so it survives the scene reload in OnReplay. That is why OnReplay clears it before
	/// reloading.
	/// </summary>
	public static bool bEnd = false;
	
	// 설정 및 상수
	public static Vector3 readyPos = new Vector3(5.5f, 30.0f);
	public static Vector3 readyPosBurst = new Vector3(-10.0f, -1.0f); // 위치 조정을 위해
	public static Vector3 readyPosPoint = new Vector3(-10.0f, -1.0f); // 위치 조정을 위해
	/// <summary>
	/// Position for hidden panels; the menu, result and credit panels are moved here to hide them
	/// and moved to a visible spot to show them.
	/// </summary>
	public static Vector3 readyPosUI = new Vector3(-15.0f, 6.0f);

	/// <summary>
	/// Z depths used to order sprites; lower values are nearer the camera.
	/// </summary>
	public static float layerBlock = 1.0f;
	public static float layerBlSkin = 0.5f;
	public static float layerSkin = -1.0f;
	public static float layerMask = -2.0f;
	public static float layerFx = -2.5f;
	public static float layerUI = -2.0f;
	public static float layerPoint = -3.0f;
	
	/// <summary>
	/// Vertical gap before the next fall. The large start value is replaced by Step1 in the first
	/// CreateNewFall, before FixedUpdate ever compares it.
	/// </summary>
	private float nextOffset = 999.0f;
	private int fallSize = 6;
	public static Vector3 startPos = new Vector3(5.5f,20.0f,0);
	public static Vector3 uiCenter = new Vector3(5.5f,6,-2.0f);

	public IN_STAT inputStat;
	
	void Awake () 
	{		
		Debug.logger.logEnabled = false;

		Application.targetFrameRate = 30; // 30;60
		QualitySettings.vSyncCount= 2;
		Random.seed = System.DateTime.Now.Millisecond;
		
		// define function
		stepFunc = new StepFunction(Step1);
		fallsInfo = new FallInfo[ fallSize ];
		fallsInfo[0] = new FallInfo(0);
		fallsInfo[1] = new FallInfo(1);
		fallsInfo[2] = new FallInfo(2);
		fallsInfo[3] = new FallInfo(3);
		fallsInfo[4] = new FallInfo(4);
		fallsInfo[5] = new FallInfo(5);
		
		salmon = GameObject.Find( "Salmon" );
		chaser = GameObject.Find( "Chaser" );
		menuObj = GameObject.Find( "MenuObject" );
		resultObj = GameObject.Find( "ResultObject" );
		creditObj = GameObject.Find( "CreditObject" );
		uiMenu = GameObject.Find( "UIBtnMenu" );
		// Saves the menu button's scene position so OnMenuCancel can put it back after OnMenu
		// parks it.
		posMenu = uiMenu.transform.position;
		
		camLeftDown = Camera.main.ScreenToWorldPoint( Vector3.zero );
		camRightUp = Camera.main.ScreenToWorldPoint( new Vector3(Screen.width, Screen.height) );
		
		// turn off ui
		menuObj.transform.position = readyPosUI;
		resultObj.transform.position = readyPosUI;
		creditObj.transform.position = readyPosUI;

		// This seed replaces the one set a few lines above, so only this one takes effect.
		Random.seed = (int)System.DateTime.Now.Ticks;
		
	}
	
	void Start () 
	{
		StartCoroutine( "PrepareLevelRoutine" );
	}
	
	IEnumerator PrepareLevelRoutine()
	{
		// Resumes on a later frame, so the lookups below happen after the frame that ran Start.
		yield return new WaitForSeconds(0.0f);
		
		textScore = GameObject.Find("UIValueScore").GetComponent<TextMesh>();
		textScoreBk = GameObject.Find("UIValueScoreBK").GetComponent<TextMesh>();
		uiSound = GameObject.Find( "UIBtnSound" ).GetComponent<SpriteRenderer>();
		uiFB = GameObject.Find("UIBtnFBIO").GetComponent<SpriteRenderer>();		
		audTouch = GameObject.Find( "AudioTouch" ).GetComponent<AudioSource>();
		audBGM = GameObject.Find( "AudioBGM" ).GetComponent<AudioSource>();		
		audStart = GameObject.Find( "AudioStart" ).GetComponent<AudioSource>();		
		audFail = GameObject.Find( "AudioFail" ).GetComponent<AudioSource>();		

		// Relies on FB_STAT ordering: any status after LOGOUT2 gets the logged-in icon.
		if ( FbManager.GetFbStat() > FB_STAT.LOGOUT2 ) { // in
			uiFB.sprite = GameObject.Find( "FB_IN" ).GetComponent<SpriteRenderer>().sprite;
		}else{ // out
			uiFB.sprite = GameObject.Find( "FB_OUT" ).GetComponent<SpriteRenderer>().sprite;
		}		
		

		if ( FB.IsLoggedIn ) {
			FbManager.CallGetScores(this.gameObject, 3);
		}
		
		// Keeps the touch sound's object across scene loads, so it is not destroyed when OnReplay
		// reloads the scene.
		DontDestroyOnLoad (audTouch);
		
		mSplashAnims = new ArrayList();
		mPointAnims = new ArrayList();
		mFalls = new ArrayList();
		mVortexes = new ArrayList();
		mBears = new ArrayList();
		mClouds = new ArrayList();
		mWaves = new ArrayList();
		mWavePosX = new ArrayList();
		mWavePosY = new ArrayList();
		
		// Pool sizes: 4 splash and point animations, 8 falls, vortexes and bears, 16 clouds and 50
		// waves. A Pop on an exhausted pool returns null.
		for( int i=0; i<4; ++i ) {

			mSplashAnims.Add (Instantiate(Resources.Load("SplashDrops"), readyPosBurst, Quaternion.LookRotation(Vector3.up,Vector3.back)) as GameObject );
			mPointAnims.Add (Instantiate(Resources.Load("PointAnim"), readyPosPoint, Quaternion.identity) as GameObject );
		}
		
		for( int i=0; i<8; ++i ) {
			mFalls.Add (Instantiate(Resources.Load("WaterFall"), readyPos, Quaternion.identity) as GameObject );
			mVortexes.Add (Instantiate(Resources.Load("Twist"), readyPos, Quaternion.identity) as GameObject );
			mBears.Add (Instantiate(Resources.Load("Bear"), readyPos, Quaternion.identity) as GameObject );
		}
		
		for( int i=0; i<16; ++i ) {
			mClouds.Add (Instantiate(Resources.Load("Cloud"), readyPos, Quaternion.identity) as GameObject );
		}
		
		for( int i=0; i<50; ++i ) {
			mWaves.Add ( Instantiate(Resources.Load("Wave"), readyPos, Quaternion.identity) as GameObject );
		}
		// wave
		mWavePosX.Add( 4.0f); mWavePosY.Add( 0.5f);
		mWavePosX.Add( 7.0f); mWavePosY.Add( 0.5f);
		mWavePosX.Add( 5.5f); mWavePosY.Add( 0.4f);
		mWavePosX.Add( 5.5f); mWavePosY.Add( 0.6f);
		mWavePosX.Add( 2.5f); mWavePosY.Add( 0.35f);
		mWavePosX.Add( 8.5f); mWavePosY.Add( 0.35f);
		mWavePosX.Add( 2.5f); mWavePosY.Add( 0.7f);
		mWavePosX.Add( 8.5f); mWavePosY.Add( 0.7f);
		mWavePosX.Add( 7.0f); mWavePosY.Add( 0.15f);
		mWavePosX.Add( 4.0f); mWavePosY.Add( 0.9f);
	

		yield return new WaitForSeconds(0.0f);
		
		
		DisplayInfo();
		UpdateConfSound();

		// Waits until the first scene in the manager's list has finished loading before it touches
		// the banner.
		while ( !SceneManager.GetSceneAt(0).isLoaded ) {
			yield return null;
		}

		if (AdManager.BannerNull()) {
			AdManager.BannerReload();
		}

		AdManager.BannerOn();
		
		yield return null; // 나머지 작업
	}
	
	void UpdateConfSound()
	{
		// Maps the stored mode to the two flags and the button sprite. The music source is started
		// only in mode 2 and stopped only in mode 1.
		bgmFx = ConfManager.GetSound();
		
		if ( bgmFx == 2 ) {
			onBGM = true;
			onFX = true;
			audBGM.Play();
			uiSound.sprite = GameObject.Find( "BTNS_SOUND" ).GetComponent<SpriteRenderer>().sprite;
		}else if ( bgmFx == 1 ) {
			onBGM = false;
			onFX = true;
			audBGM.Stop();
			uiSound.sprite = GameObject.Find( "BTNS_FX" ).GetComponent<SpriteRenderer>().sprite;
		}else{
			onBGM = false;
			onFX = false;
			uiSound.sprite = GameObject.Find( "BTNS_MUTE" ).GetComponent<SpriteRenderer>().sprite;
		}
	}

	void FixedUpdate () 
	{
		// The first clause keeps clouds off until OnPlay stamps tmLastCloud. After that, one cloud
		// is made each time the interval chosen by the current step passes.
		if ( tmLastCloud != 0 && Time.time > tmLastCloud + tmCloudInterval ) {
			CreateNewCloud();
			tmLastCloud = Time.time;
		}

		if ( lastFall != null ) {
			// With startPos.y 20 and nextOffset 12, the next fall spawns once the last one has
			// moved below y 8.
			if ( startPos.y - nextOffset > lastFall.transform.position.y ) {
				CreateNewFall();
			}
		}			
		
		// collide 처리부분
		if ( collidingFall != null ) {
			// 추락시키기
			// 약간 전진시키기 충돌을 피함
			if ( salmon.transform.position.y < collidingFall.transform.position.y + 0.5f && !fallCollision ) {
				fallCollision = true;
				salmon.SendMessage("LoseCtrl");

				salmon.transform.position += Vector3.down * 0.5f;
			}else{
				// do nothing
			}
		}else{
			// When the collision clears, control is restored once and the latch is reset.
			if (fallCollision ) {
				fallCollision = false;
				salmon.SendMessage("RecoverCtrl");
			}else{
				// do nothing
			}
		}
		
	}

	public void SplashWater() 
	{
		GameObject anim = PopSplashAnim();
		anim.transform.position = salmon.transform.position + 0.5f * Vector3.down;
		anim.SendMessage("Splash");
	}
	
	public void HappyEnd()
	{
		// Input is blocked at once, although the end sequence waits in HappyEndRoutine.
		inputStat = IN_STAT.BLOCK;
		
		ConfManager.AddEndingCount();
		
		Debug.Log ("HappyEnd");
		if ( onFX ) {
		}
		salmon.SendMessage("Ending");
		chaser.SendMessage("Ending");
		
		// Upload Score
		StartCoroutine( "HappyEndRoutine" );
	}
	
	IEnumerator HappyEndRoutine()
	{
		// Waits 5 seconds before the ending skin plays, then 3 more before showing the banner and
		// the score panel.
		yield return new WaitForSeconds(5.0f);
		
		// end:1 dead:0
		int type = 1;
		GameObject.Find( "EndingSkin" ).SendMessage( "PlayEnd", type );

		// send button reset
		GameObject.Find("UIBtnBoost").transform.position = readyPos;
		GameObject.Find("UIBtnJump").transform.position = readyPos;
		GameObject.Find("JumpMeter").transform.position = readyPos;
		
		bEnd = true;
		
		yield return new WaitForSeconds(3.0f);

		AdManager.BannerOn();
		
		GameObject.Find("RecordVluScore").GetComponent<TextMesh>().text = statScore.ToString();
		// Passes the run's score to ConfManager, then reads back the top score for the post and
		// the best-score label.
		ConfManager.SetTopScore( statScore );
		if ( FB.IsLoggedIn ) {
			FbManager.CallPostScore(this.gameObject, ConfManager.GetTopScore());
		}
		GameObject.Find("RecordVluBest").GetComponent<TextMesh>().text = string.Empty + ConfManager.GetTopScore();
		
		resultObj.transform.position = uiCenter;
			
		yield return null;
	}
	
	public void KillSalmon () 
	{
		inputStat = IN_STAT.BLOCK;
		
		bPlaying = false;
		Debug.Log ("KillSalmon");
		if ( onBGM ) {
			audBGM.Stop();
		}

		if ( onFX ) {
			audFail.Play();
			Handheld.Vibrate();
		}
		
		AdManager.BannerOn();
		
		// ui
		GameObject.Find("RecordVluScore").GetComponent<TextMesh>().text = statScore.ToString();
		ConfManager.SetTopScore( statScore );
		if ( FB.IsLoggedIn ) {
			FbManager.CallPostScore(this.gameObject, ConfManager.GetTopScore());
		}
		GameObject.Find("RecordVluBest").GetComponent<TextMesh>().text = string.Empty + ConfManager.GetTopScore();

		resultObj.transform.position = uiCenter;

		// send endskin
		int type = 0;
		GameObject.Find( "EndingSkin" ).SendMessage( "PlayEnd", type );

		// Parks the salmon far off screen at (-100, -200) after pausing it.
		salmon.SendMessage("PauseObj"); // 연어는 더이상 inputstat 체크하지 않음
		salmon.transform.position = new Vector3(-100.0f, -200.0f);
		
		GameObject.Find("UIBtnBoost").transform.position = readyPos;
		GameObject.Find("UIBtnJump").transform.position = readyPos;
		GameObject.Find("JumpMeter").transform.position = readyPos;

		bEnd = true;
	}
	
	private void Step1 (int idx) 
	{
		cloudType = 0;
		// Each step sets the cloud type, a cloud interval in seconds, the next gap and the tide
		// type of slot idx, then starts the fall with an action level.
		tmCloudInterval = Random.Range(7.0f,9.0f);
		nextOffset = 12.0f;
		fallsInfo[idx].type = TDSTAT.NONE;
		lastFall.SendMessage("GoAction",1);
	}
		
	private void Step2 (int idx) 
	{
		cloudType = 0;
		tmCloudInterval = Random.Range(4.0f,6.0f);
		// The integer Random.Range excludes its maximum, so this gives 10, 11 or 12.
		nextOffset = Random.Range(10,13);
		fallsInfo[idx].type = TDSTAT.NONE;
		lastFall.SendMessage("GoAction",1);
	}
		
	private void Step3 (int idx) 
	{
		cloudType = 0;
		tmCloudInterval = Random.Range(3.0f,5.0f);
		nextOffset = Random.Range(9,12);
		// Integer range 0 to 2, cast to TDSTAT. If the roll repeats the previous type it is rolled
		// once more, so a repeat is less likely but still possible.
		TDSTAT check = (TDSTAT)Random.Range(0,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(0,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",1);
	}
		
	private void Step4 (int idx) 
	{
		cloudType = 1;
		tmCloudInterval = Random.Range(3.0f,5.0f);
		nextOffset = Random.Range(8,10);
		TDSTAT check = (TDSTAT)Random.Range(0,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(0,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",2);
	}	
	
	private void Step5 (int idx) 
	{
		cloudType = 1;
		tmCloudInterval = Random.Range(2.0f,3.0f);
		nextOffset = Random.Range(7,10);
		TDSTAT check = (TDSTAT)Random.Range(0,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(0,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",2);
	}
		
	private void Step6 (int idx) 
	{
		cloudType = 2;
		tmCloudInterval = Random.Range(3.0f,5.0f);
		nextOffset = Random.Range(6,9);
		TDSTAT check = (TDSTAT)Random.Range(0,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(0,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",3);
	}
		
	private void Step7 (int idx) 
	{
		cloudType = 2;
		tmCloudInterval = Random.Range(2.0f,3.0f);
		nextOffset = Random.Range(5,8);
		TDSTAT check = (TDSTAT)Random.Range(0,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(0,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",4);
	}
		
	private void Step8 (int idx) 
	{
		cloudType = 3;
		tmCloudInterval = Random.Range(5.0f,7.0f);
		nextOffset = Random.Range(4,6);
		TDSTAT check = (TDSTAT)Random.Range(0,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(0,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",4);
	}
		
	private void Step9 (int idx) 
	{
		cloudType = 3;
		tmCloudInterval = Random.Range(3.5f,5.5f);
		// Float range here, so the gap can be any value from 3.5 to 4.5, unlike the whole-number
		// gaps of earlier steps.
		nextOffset = Random.Range(3.5f,4.5f);
		// Range 1 to 2, so from this step on TDSTAT value 0 is never chosen.
		TDSTAT check = (TDSTAT)Random.Range(1,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(1,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",5);
	}
		
	private void Step10 (int idx) 
	{
		cloudType = 4;
		tmCloudInterval = Random.Range(8.0f,10.0f);
		nextOffset = 4.0f;
		TDSTAT check = (TDSTAT)Random.Range(1,3);
		if ( prevFallType == check ) {
			fallsInfo[idx].type = (TDSTAT)Random.Range(1,3);
		}else{
			fallsInfo[idx].type = check;
		}
		prevFallType = fallsInfo[idx].type;
		lastFall.SendMessage("GoAction",5);
	}
		

	private void CreateNewFall()
	{
		// Ring slot for this fall. For example, fallIdx 13 writes slot 1 and overwrites the info
		// of fall 7.
		int idx = fallIdx % fallSize;
		
		// Switches step only at these counts. Falls 0 to 2 use Step1, 3 to 5 Step2, 6 to 9 Step3
		// and so on; from 99 on, Step1 returns.
		switch( fallIdx ) {
			case 0:
				stepFunc = new StepFunction( Step1 );
				break;
			case 3:
				stepFunc = new StepFunction( Step2 );
				break;
			case 6:
				stepFunc = new StepFunction( Step3 );
				break;
				
			case 10:
				stepFunc = new StepFunction( Step4 );
				break;
			case 20:
				stepFunc = new StepFunction( Step5 );
				break;
				
			case 30:
				stepFunc = new StepFunction( Step6 );
				break;
			case 40:
				stepFunc = new StepFunction( Step7 );
				break;
				
			case 50:
				stepFunc = new StepFunction( Step8 );
				break;
			case 60:
				stepFunc = new StepFunction( Step9 );
				break;
				
			case 80:
				stepFunc = new StepFunction( Step10 );
				break;			
		
			case 99:
				stepFunc = new StepFunction( Step1 );
				break;
				
			// The 101st fall is placed 10 above the spawn height with level 101 and action 6, and
			// gets no bear, vortex or waves. lastFall is set to null, so FixedUpdate stops
			// spawning and fallIdx stays at 100.
			case 100:
				lastFall = PopFall();
				lastFall.transform.position = startPos + 10.0f * Vector3.up;
				fallsInfo[idx].lvl = fallIdx+1;
				fallsInfo[idx].fall = lastFall;
				fallsInfo[idx].length = nextOffset;
				lastFall.SendMessage("GoAction",6);
				lastFall = null;			
				return; // case 100; end
			default:	
				break;
		}
		

		lastFall = PopFall();
		// Regular falls spawn at the start height with x random between 3 and 8.
		lastFall.transform.position = new Vector3( Random.Range(3.0f,8.0f), startPos.y, startPos.z );
		
		
		// stage lvl이 99까지가 기본능력(new)
		
		stepFunc( idx );
		// Level is one-based: fall 0 is level 1, so the final fall at count 100 has level 101.
		fallsInfo[idx].lvl = fallIdx+1;
		fallsInfo[idx].fall = lastFall;
		fallsInfo[idx].length = nextOffset;
		
		bool isCreateBear = false;
		bool isCreateVortex = false;
		
		// Bear odds grow with the count: none below 10, then 1 in 8, 7, 5 and 4, then 1 in 3 from
		// 90, except none at 99.
		if(fallIdx < 10){
			isCreateBear = false;
		}else if(fallIdx < 35){
			isCreateBear = Random.Range(0,8) == 0;
		}else if(fallIdx < 55){
			isCreateBear = Random.Range(0,7) == 0;
		}else if(fallIdx < 75){
			isCreateBear = Random.Range(0,5) == 0;
		}else if(fallIdx < 90){
			isCreateBear = Random.Range(0,4) == 0;
		}else if(fallIdx == 99){
		   	isCreateBear = false;
		}else{
			isCreateBear = Random.Range(0,3) == 0;
		}
		 
		
		// Vortex odds rise from 1 in 6 below 20 to 1 in 3 below 70; from 70 on no vortex is made.
		if(fallIdx < 20){
			isCreateVortex = Random.Range(0,6) == 0;
		}else if(fallIdx < 35){
			isCreateVortex = Random.Range(0,5) == 0;
		}else if(fallIdx < 55){
			isCreateVortex = Random.Range(0,4) == 0;
		}else if(fallIdx < 70){
			isCreateVortex = Random.Range(0,3) == 0;
		}
		
		if(isCreateBear == true){
			float bearX = Random.Range(3.0f, 8.0f);
			// Placed between 30% and 70% of the gap above the spawn height; with nextOffset 10
			// that is y 23 to 27.
			float bearY = startPos.y + Random.Range(nextOffset * 0.3f , nextOffset * 0.7f);
			bool dir;
			// dir is always true below 20. Later the chance of false rises from 1 in 5, to 1 in 4,
			// to 1 in 3. It is sent as 1 or 0.
			if(fallIdx < 20){
				dir = true;
			}else if(fallIdx < 50){
				dir = !(Random.Range(0,5) == 0);
			}else if(fallIdx < 80){
				dir = !(Random.Range(0,4) == 0);
			}else{
				dir = !(Random.Range(0,3) == 0);
			}
			int intdir = dir ? 1 : 0;
			GameObject bear = PopBear();
			bear.transform.position = new Vector3(bearX, bearY, -0.1f);
			bear.SendMessage("GoAction",intdir);
		}
		
		if(isCreateVortex == true){
			float vortexX = Random.Range(3.0f, 8.0f);
			float vortexY = startPos.y + Random.Range(nextOffset * 0.3f , nextOffset * 0.7f);
			GameObject vortex = PopVortex();
			vortex.transform.position = new Vector3(vortexX, vortexY, 0);
			vortex.SendMessage("GoAction");
		}
		// line
		float lineGap = 1.1f; // 1.1f
		// Fills the gap with waves every 1.1 units from startPos.y + 1.1 up to the gap top, with z
		// starting 2 back and growing 0.1 each. With nextOffset 12 that gives ten waves, from y
		// 21.1 to 31.0.
		float waveP = startPos.y + nextOffset;
		Vector3 nextwaveP = (startPos + Vector3.up*lineGap + Vector3.forward*2.0f );
		while( nextwaveP.y < waveP ) {
			GameObject wave = PopWave();
			wave.transform.position = nextwaveP;
			// Each wave gets the tide type chosen by the step function for this fall.
			wave.SendMessage("GoAction",fallsInfo[idx].type);
			nextwaveP += Vector3.up * lineGap + Vector3.forward * 0.1f;
		}
		
		// Advanced only on the regular path, after the slot and all spawns use the old count.
		fallIdx++;
	}
	
	private void CreateNewCloud()
	{		
		GameObject cloud = PopCloud();
		cloud.SendMessage("GoAction",cloudType);
	}
	 
	// UI
	void OnHwMenu(){
		Debug.Log ("<color=green>OnHwMenu</color>" );

		// The hardware menu key toggles the menu panel.
		if ( !uxMenu ) {
			OnMenu();
		}else{
			OnMenuCancel();
		}
	}
	
	void OnHwEscape(){
		Debug.Log ("<color=green>OnHwEscape</color>" );
		// Back closes an open menu; with no menu and no run started it quits; during a run it does
		// nothing.
		if ( uxMenu ) {
			OnMenuCancel();
		}else if ( !bPlaying ) {
			// 게임 시작전 뒤로가기는 종료임
			OnExit();
		}
	}
	
	void OnMenu()
	{
		if ( onFX ) {
			audTouch.Play();			
		}
		uxMenu = true;
		// Parks the menu button and shows the panel at the origin; OnMenuCancel reverses both.
		uiMenu.transform.position = readyPos;
		menuObj.transform.position = Vector3.zero;
	}
	
	void OnMenuCancel()
	{
		uxMenu = false;
		uiMenu.transform.position = posMenu;
		menuObj.transform.position = readyPosUI;
	}
	
	void OnExit()
	{
		// Saves preferences before exiting, so settings written through PlayerPrefs are kept.
		PlayerPrefs.Save();
		UT.ApplicationExit();
	}
	
	void OnSound()
	{
		// Cycles 2, 1, 0, then back to 2. The touch sound plays only when entering a mode with
		// effects, and it is played directly because onFX is not updated until UpdateConfSound
		// runs.
		switch( bgmFx ) {
		case 0:
			bgmFx = 2;
			audTouch.Play(); // BGM,Fx
			break;
		case 1:
			bgmFx = 0;
			break;
		case 2:
			bgmFx = 1;
			audTouch.Play(); // BGM,Fx
			break;
		}

		ConfManager.SetSound( bgmFx );
		UpdateConfSound();
	}
	
	void OnTalvifen()
	{
		if ( onFX ) {
			audTouch.Play();
		}
		Application.OpenURL("https://studio.example/");
	}
	
	void OnCredit()
	{
		if ( onFX ) {
			audTouch.Play();
		}
		creditObj.transform.position = uiCenter;
	}
	
	void OnCreditOut()
	{
		creditObj.transform.position = readyPosUI;
	}	
	
	void OnFacebook()
	{
		if ( onFX ) {
			audTouch.Play();
		}
		
		// The icon is switched at once, before the login or logout result arrives; OnFbLoginCB
		// sets it again from the real state.
		if ( FB.IsLoggedIn ) {
			FbManager.CallFBLogout(this.gameObject);
			uiFB.sprite = GameObject.Find( "FB_OUT" ).GetComponent<SpriteRenderer>().sprite;
		}else{	
			FbManager.CallFBLogin(this.gameObject);
			uiFB.sprite = GameObject.Find( "FB_IN" ).GetComponent<SpriteRenderer>().sprite;
		}
	}

	void OnFbLoginCB( bool result ) {
		
		if ( FB.IsLoggedIn ) {
			uiFB.sprite = GameObject.Find( "FB_IN" ).GetComponent<SpriteRenderer>().sprite;
			// After login, asks for three scores, as PrepareLevelRoutine does.
			FbManager.CallGetScores(this.gameObject, 3);
		}else{	
			uiFB.sprite = GameObject.Find( "FB_OUT" ).GetComponent<SpriteRenderer>().sprite;
		}	
		
	}

	void OnFbPostScoreCB( bool result ) {
		
		if ( result == false ) {
			return;
		}
		
	}
	
	void OnFbGetScoresCB( bool result ) {
		if ( result == false ) {
			return;
		}
	}
	
	
	void OnFbGetPhotoCB( int number ) {
		// Numbers 1 to 3 fill that ranking slot from FbManager. Any other number resets all three
		// slots to the PERSON sprite and a score of 0.
		switch( number ) {
		case 1:
			GameObject.Find("Photo1").GetComponent<SpriteRenderer>().sprite = FbManager.photo1;
			GameObject.Find("Point1").GetComponent<TextMesh>().text = FbManager.score1.ToString();
			break;
			
		case 2:
			GameObject.Find("Photo2").GetComponent<SpriteRenderer>().sprite = FbManager.photo2;
			GameObject.Find("Point2").GetComponent<TextMesh>().text = FbManager.score2.ToString();
			break;
			
		case 3:
			GameObject.Find("Photo3").GetComponent<SpriteRenderer>().sprite = FbManager.photo3;
			GameObject.Find("Point3").GetComponent<TextMesh>().text = FbManager.score3.ToString();
			break;
			
		default:
			Sprite spr = GameObject.Find("PERSON").GetComponent<SpriteRenderer>().sprite;
			GameObject.Find("Photo1").GetComponent<SpriteRenderer>().sprite = spr;
			GameObject.Find("Photo2").GetComponent<SpriteRenderer>().sprite = spr;
			GameObject.Find("Photo3").GetComponent<SpriteRenderer>().sprite = spr;
			GameObject.Find("Point1").GetComponent<TextMesh>().text = "0";
			GameObject.Find("Point2").GetComponent<TextMesh>().text = "0";
			GameObject.Find("Point3").GetComponent<TextMesh>().text = "0";
			break;
		}
	}
	
	
	void OnFbFeed()
	{
		FbManager.CallFeed( this.gameObject, statScore);
	}
	
	void OnFbFeedCB( bool result ) {
		if ( result == false ) {
			return;
		}
	}
	
	void OnPlay()
	{
		if ( onFX ) {
			audStart.Play();
		}

		// The title object is destroyed, not parked, so a new run needs the scene reload in
		// OnReplay.
		Destroy (GameObject.Find("TitleObject"));
		
		// start
		inputStat = IN_STAT.READY;
		
		bPlaying = true;
		int fallOfs = 2;
		// The first call runs with fallIdx 0, so Step1 sets nextOffset and lastFall is set, which
		// lets FixedUpdate start spawning.
		CreateNewFall();
		// Stamping a nonzero time turns on cloud spawning in FixedUpdate.
		tmLastCloud = Time.time;
		salmon.SendMessage( "GoAction" );
		chaser.SendMessage( "GoAction", fallOfs );
		
		StartCoroutine( "CloseAdRoutine" );
	}

	IEnumerator CloseAdRoutine() {
		// After one second the banner is hidden and a new one is loaded for the next end screen.
		yield return new WaitForSeconds(1.0f);
		AdManager.BannerOff();
		AdManager.BannerReload();
	}
	
	void OnReplay()
	{
		if ( onFX ) {
			audTouch.Play();
		}
		
		bEnd = false;
		// Reloads the active scene, which rebuilds this manager and its pools; statics keep their
		// values, hence the reset above.
		SceneManager.LoadScene( SceneManager.GetActiveScene().name );
	}
	
	private void OnBtnBoost()
	{
		salmon.SendMessage("BoostUp");
	}

	private void OnBtnJump()
	{
		salmon.SendMessage("Jump");
	}
	
	public void SetCollideFall( GameObject fall )
	{		
		// 실패 했을 때 점수가 뜨지 않으려면 꼭 존재해야 함	
		if ( lastPoint ) {
			// Cancels the score popup already showing, then shows the oops popup.
			lastPoint.SendMessage("CancelAction");
		}
		
		DisplayOops();
		collidingFall = fall;
	}
	
	public void ResetCollideFall()
	{
		collidingFall = null;
	}
	
	public void EscapeFall( GameObject fall )
	{
		// Scans every slot for the fall that was escaped. If the salmon is above it, the fall
		// counts as passed; otherwise the tide comes from the previous ring slot, wrapping slot 0
		// to slot 5.
		for( int i=0; i<fallSize; ++i ) {
			if ( fallsInfo[i].fall == fall ) {
				// over
				if ( salmon.transform.position.y > fall.transform.position.y ) {
					
					// Level 101 is only ever given to the final fall made at count 100, so passing
					// it ends the game.
					if ( fallsInfo[i].lvl == 101 ) {
						HappyEnd();						
						fall.transform.position = readyPos;
						break;
					}
			
					// Score is 100 per past ending plus the level passed; with 2 endings, passing
					// level 37 gives 237.
					statScore = ConfManager.GetEndingCount() * 100 + fallsInfo[i].lvl;
					DisplayInfo();
					salmon.SendMessage("SetTide",fallsInfo[i].type);
				}else{
					if ( i == 0 ) {
						salmon.SendMessage("SetTide",fallsInfo[fallSize - 1].type);
					}else{
						salmon.SendMessage("SetTide",fallsInfo[i-1].type);
					}
				}
			}
			
		}		
	}
	
	public void SetCollideVortex()
	{
		salmon.SendMessage("EnterVortex");
	}
	
	public void ResetCollideVortex()
	{
		salmon.SendMessage("LeaveVortex");
	}
		
	
	private void LogBurstType( string str ) {
	}
	
	public void DisplayOops()
	{
		int kind = 0;
		GameObject anim = PopPointAnim();
		// Shown at the salmon's position with kind 0, one unit nearer than the point layer (z -4).
		anim.transform.position = new Vector3( salmon.transform.position.x, salmon.transform.position.y, GameManager.layerPoint - 1.0f);
		anim.SendMessage( "JumpPoint", kind );
		// Remembered so SetCollideFall can cancel it.
		lastPoint = anim;
	}
	
	public void DisplayJumpBeauty( int point ) {
		GameObject anim = PopPointAnim();
		anim.transform.position = new Vector3( salmon.transform.position.x, salmon.transform.position.y + 0.5f, GameManager.layerPoint );
		anim.SendMessage( "JumpPoint", point );
		lastPoint = anim;
	}
	
	void DisplayPoint( Vector2 pos, EN_KND kind, int point )
	{
		// Truncates to whole units before the int overload adds 1 to each axis; (3.7, 5.2) is
		// drawn at (4, 6).
		DisplayPoint( (int)pos.x, (int)pos.y, kind, point );
	}
	
	void DisplayPoint( int x, int y, EN_KND kind, int point )
	{
		GameObject anim = PopPointAnim();
		anim.transform.position = new Vector3( x+1, y+1, GameManager.layerPoint );
		anim.SendMessage( "SetKind", kind );
		anim.SendMessage( "DrawPoint", point );
		
		DisplayInfo();
	}
	
	void DisplayPoint( Vector3 pos, EN_KND kind, int point )
	{
		GameObject anim = PopPointAnim();
		anim.transform.position = new Vector3( pos.x, pos.y, GameManager.layerPoint );
		anim.SendMessage( "SetKind", kind );
		anim.SendMessage( "DrawPoint", point );
		
		DisplayInfo();
	}

	
	void DisplayInfo()
	{
		// Writes the score to both the main and backing text meshes.
		textScore.text = string.Empty + statScore;
		textScoreBk.text = string.Empty + statScore;

	}
	
	public void PushFall( GameObject fall )
	{
		// Parked off screen before going back to the end of the pool.
		fall.transform.position = readyPos;
		mFalls.Add( fall );
	}
	
	public GameObject PopFall()
	{
		if ( mFalls.Count <= 0 ) {
			return null;
		}
		
		GameObject fall = mFalls[0] as GameObject;
		mFalls.RemoveAt(0);
		return fall;
	}
	
	public void PushVortex( GameObject vortex )
	{
		vortex.transform.position = readyPos;
		mVortexes.Add( vortex );
	}
	
	public GameObject PopVortex( )
	{
		if ( mVortexes.Count <= 0 ) {
			return null;
		}
		
		GameObject vortex = mVortexes[0] as GameObject;
		mVortexes.RemoveAt(0);
		return vortex;
	}
	
	public void PushBear( GameObject bear )
	{
		bear.transform.position = readyPos;
		mBears.Add( bear );
	}
	
	public GameObject PopBear( )
	{
		if ( mBears.Count <= 0 ) {
			return null;
		}
		GameObject bear = mBears[0] as GameObject;
		mBears.RemoveAt(0);
		return bear;
	}
	
	public void PushCloud( GameObject cloud )
	{
		cloud.transform.position = readyPos;
		mClouds.Add( cloud );
	}
	
	public GameObject PopCloud()
	{
		if ( mClouds.Count <= 0 ) {
			return null;
		}
		
		GameObject cloud = mClouds[0] as GameObject;
		mClouds.RemoveAt(0);
		return cloud;
	}	
	
	public void PushWave( GameObject wave )
	{
		wave.transform.position = readyPos;
		mWaves.Add( wave );
	}
	
	public GameObject PopWave()
	{
		if ( mWaves.Count <= 0 ) {
			return null;
		}
		
		GameObject wave = mWaves[0] as GameObject;
		mWaves.RemoveAt(0);
		return wave;
	}		
	
	public void PushSplashAnim( GameObject anim )
	{
		mSplashAnims.Add( anim );
	}
	
	public GameObject PopSplashAnim()
	{
		if ( mSplashAnims.Count <= 0 ) {
			return null;
		}
		
		GameObject anim = mSplashAnims[0] as GameObject;
		mSplashAnims.RemoveAt(0);
		return anim;
	}		
	
	public void PushPointAnim( GameObject anim ) {
		mPointAnims.Add( anim );		
	}
	
	public GameObject PopPointAnim() {
		if ( mPointAnims.Count <= 0 ) {
			return null;
		}
		
		GameObject anim = mPointAnims[0] as GameObject;
		mPointAnims.RemoveAt(0);		
		return anim;	
	}
	
	public bool AbleUxInput()
	{
		// UI input is allowed in PLAY or READY; action input in AbleActionInput only in READY.
		if ( inputStat == IN_STAT.PLAY || inputStat == IN_STAT.READY ) {
			return true;
		}
		return false;
	}
	
	public bool AbleActionInput()
	{
		if ( inputStat == IN_STAT.READY ) {
			return true;
		}
		return false;
	}
	
	public void BeginTouch () 
	{
		
	}
	
	public void MoveTouch () 
	{
		
	}
	
	public void EndTouch () 
	{
		
	}
}
