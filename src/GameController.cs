/*
 * Runs one level. Start spawns the player prefab chosen in OH at the spawn with the lowest z,
 * points the FPS camera at it, and counts the scene's coins as the basis of the score. A coroutine
 * re-sorts enemies by distance every three seconds, and AutoAim walks them in that order. A run
 * ends through EndGame at the finish or Dead on death. Revive then places a new player at the last
 * spawn not past the death distance and spends a life. The score is collected money over the
 * starting coin count, checked against OH's SuccessPercent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Tagged enemies sorted nearest first by _EnemyScanner; AutoAim reads them through the static
	/// instance.
	/// </summary>
	public GameObject[] enemy = new GameObject[0];

	public float stopDieTime = 2;

	/// <summary>
	/// Assigned in Start, so other scripts can only reach the level through it once this object's
	/// Start has run.
	/// </summary>
	public static GameController gameController;

	public BallType ballType = BallType.RAKETA;

	public bool isUzi = false;

	GameObject playerPrefab;

	[System.NonSerialized]
	public CameraFPS cam;
	
	/// <summary>
	/// Exposed read-only through complete, which PlayerAudio checks before playing a sound.
	/// </summary>
	bool _complete = false;

	bool playerMoving = false;

	[System.NonSerialized]
	public PlayerMove playerScript; 

	/// <summary>
	/// Coin count taken once in Start, before any coin is collected; every score ratio divides by
	/// it.
	/// </summary>
	int _initialCoins = 0;

	protected GameObject _tutorialGO;

	/// <summary>
	/// Distance passed in by Dead, which Revive compares with spawn z values. A failed finish sets
	/// it to 0, so a revive then uses a spawn at or behind z 0, or the first one.
	/// </summary>
	protected float _dist = 0;

	protected int _money = 0;

	/// <summary>
	/// Finishes the level once; a second call after _complete is set does nothing, and Dead is
	/// ignored until Revive.
	/// </summary>
	public void EndGame(bool isBall = true)
	{
		if (_complete)
			return;
		{
			var gameobjects = GameObject.FindGameObjectsWithTag("Enemy");
			for (int i = 0; i < gameobjects.Length; i++)
				Destroy(gameobjects[i]);
		}

		_complete = true;
		// The level number is the scene name after the "Test_" prefix, for example "Test_7" gives
		// 7. Start shows the tutorial while this stored value is not above the level number.
		int level = int.Parse(Application.loadedLevelName.Substring("Test_".Length));
		PlayerPrefs.SetInt("_tutorial", level);

		// Score ratio: 6 coins' worth of money out of 10 starting coins gives 0.6.
		var p = (float)money / _initialCoins;

		playerMoving = false;
		ShadowRunnerRecorderScript.instance.FinishRecording(true);
		cam.target = null;
		if (_tutorialGO != null)
			_tutorialGO.SetActive(false);
		playerScript.StopTheWheels();

		// fewGold is the default reason. It becomes noball when the player holds no ball and the
		// caller passes isBall false.
		var r = RestartReason.fewGold;

		var haveBall = playerScript.hasBall || isBall;

		if (!haveBall)
			r = RestartReason.noball;

		if (cam && cam.hands)
			cam.hands.gameObject.SetActive(false);

		// With the default SuccessPercent of 0.6, a ratio of 0.5 shows the restart screen and
		// keeps nothing. A passing run unlocks the cursor, records the level and adds this level's
		// money to the saved total.
		if (p < OH.oh.SuccessPercent || !haveBall){
			_dist = 0;
			ShadowRunnerRecorderScript.instance.FinishRecording(true);
			UIGameplay.instance.ShowRestartGame (p, r);
		} else {
			ShadowRunnerRecorderScript.instance.FinishRecording(true);
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			UIGameplay.instance.ShowEndGame (p);
			OH.oh.LevelDone (level,p);
			OH.oh.money += money;
		}

	}

	void Awake()
	{
		// Time scale carries across scene loads, so a value lowered by SlowMo is put back here.
		Time.timeScale = 1;
		if (OH.oh == null) 
		{
			Application.LoadLevel ("FirstScene");
		}

		// The scene's main camera is switched off; play uses the camera tagged FPSCamera that
		// Start finds.
		var cam = GameObject.FindGameObjectWithTag ("MainCamera");
		cam.SetActive (false);

		// The model is taken only when the stored index is inside the models array; otherwise
		// playerPrefab stays null.
		if (OH.oh && OH.oh.models != null && OH.oh.models.Length > OH.oh.playerModel) {
			playerPrefab = OH.oh.models [OH.oh.playerModel].model;
		}
	}

	public GameObject player
	{
		get {
			if (playerScript)
				return playerScript.gameObject;
			return null;
		}
	}

	// Use this for initialization
	void Start () {
		gameController = this;
		StartCoroutine (_EnemyScanner ());
		int level = int.Parse(Application.loadedLevelName.Substring("Test_".Length));
		var tut = PlayerPrefs.GetInt ("_tutorial", 0);
		if (tut <= level)
		{
			Invoke("StartTutorial", 0.5f);
		}
		{
			// If the scene already holds a Player-tagged object, Start stops here: no player is
			// spawned, cam and playerScript stay unset, and no coins are counted.
			var player = GameObject.FindGameObjectWithTag ("Player");
			if (player)
				return;
		}
		var spawns = GameObject.FindGameObjectsWithTag("Respawn");
		// Compare sorts by z, so spawns[0] is the spawn with the lowest z.
		System.Array.Sort (spawns, Compare);

		Transform spawn = spawns [0].transform;

		cam = GameObject.FindGameObjectWithTag ("FPSCamera").GetComponentInChildren<CameraFPS> ();

		var go = Instantiate (playerPrefab, spawn.position, spawn.rotation);

		playerScript = go.GetComponentInChildren<PlayerMove> ();

		playerMoving = true;
		cam.target = go.transform;

		var coins = Object.FindObjectsOfType<Coin> ();
		_initialCoins = coins.Length;
	}

	/// <summary>
	/// While no player exists it retries every frame; otherwise it rescans every three seconds.
	/// </summary>
	IEnumerator _EnemyScanner()
	{
		while (Application.isPlaying)
		{
			if (!player)
			{
				yield return 1;
				continue;
			}
			enemy = GameObject.FindGameObjectsWithTag ("Enemy");
			float[] dist = new float[enemy.Length];
			var pp = player.transform.position;
			for (int i = 0; i < dist.Length; i++) {
				dist [i] = Vector3.Distance (pp, enemy[i].transform.position);
			}
			// Sorting with dist as keys reorders enemy in step, so enemy[0] is the nearest at scan
			// time. Entries may be destroyed before the next scan, which AutoAim checks.
			System.Array.Sort (dist, enemy);

			yield return new WaitForSeconds (3);
		}
	}

	void StartTutorial()
	{
		_tutorialGO = GetComponentInChildren<Tutorial>(true).gameObject;
		_tutorialGO.SetActive(true);
	}

	// Update is called once per frame
	void Update () 
	{
		if (Time.timeScale > OH.oh.maxTimeSpeed)
			Time.timeScale = OH.oh.maxTimeSpeed;
	}

	public void Dead(float dist, RestartReason reason)
	{
		if (_complete)
		    return;

		_dist = dist;
		playerMoving = false;

		if (_tutorialGO != null)
			_tutorialGO.SetActive(false);

		// Pulls the camera two units back along its view before the death effect.
		cam.transform.position = cam.transform.position - cam.transform.forward * 2;
		StartCoroutine(_Dead(reason));
	}

	public IEnumerator _Dead(RestartReason reason)
	{
		cam.Dead();

		yield return new WaitForSeconds(1.5f);

		// The 1.5 second wait lets cam.Dead play first; the ratio is computed as in EndGame.
		UIGameplay.instance.ShowRestartGame(((float)money / _initialCoins), reason);
	}

	public void Restart() 
	{
		OH.oh.LoadLevel (Application.loadedLevelName);
	}

	/// <summary>
	/// Orders by z only, so spawns with equal z have no defined order after sorting.
	/// </summary>
	int Compare(GameObject x, GameObject y)
	{
		Vector3 xv = x.transform.position;
		Vector3 yv = y.transform.position;
		return (xv.z.CompareTo(yv.z));
	}

	public void Revive()
	{
		// With no lives stored, nothing changes and the current screen stays.
		if (OH.oh.live <= 0)
			return;
		var spawns = GameObject.FindGameObjectsWithTag("Respawn");
		System.Array.Sort (spawns, Compare);

		Transform spawn = null;
		// Picks the last spawn whose z is not past the death distance. With spawns at z 0, 50 and
		// 100 and _dist 70, the loop breaks at 100 and uses 50.
		for (int i = 0; i < spawns.Length; i++) 
		{
			if (spawns [i].transform.position.z > _dist)
				break;
			spawn = spawns [i].transform;
		}
		if (spawn == null)
			spawn = spawns [0].transform;

		// A runner stopped at the finish is still there; it goes as a dead one does.
		if (playerScript)
			Destroy (playerScript.gameObject);
		if (cam && cam.hands)
			cam.hands.gameObject.SetActive(true);

		var go = Instantiate (playerPrefab, spawn.position, spawn.rotation);

		playerScript = go.GetComponentInChildren<PlayerMove> ();

		playerMoving = true;
		// A run failed at the finish is played again, so it can finish or die once more.
		_complete = false;

		PlayUI.ui.closeAll ();

		cam.target = go.transform;

		// The life is spent only after the new player has been placed.
		OH.oh.live--;
	}

	/// <summary>
	/// Returns the direction to the first enemy, in nearest-first order, within autoaimAngle
	/// degrees of forward, aimed one unit above its position. If none qualifies, forward is
	/// returned as passed, not normalized.
	/// </summary>
	public static Vector3 AutoAim (Vector3 origin, Vector3 forward, float autoaimAngle = 30)
	{
		var enemy = gameController.enemy;
		var fwdEnemy = forward;
		for (int i = 0; i < enemy.Length; i++) {
			var e = enemy [i];
			if (!e)
				continue;
			var vec = e.transform.position - origin + Vector3.up * 1.0f;
			var a = Vector3.Angle (forward, vec);
			if (a < autoaimAngle) {
				fwdEnemy = vec.normalized;
				break;
			}
		}
		return fwdEnemy;
	}

	public int money
	{
		get {
			return _money;
		}
		set {
			_money = value;
		}
	}

	public int initialCoins
	{
		get {
			return _initialCoins;
		}
		set {
			_initialCoins = value;
		}
	}

	public bool complete
	{
		get {
			return _complete;
		}
	}

	/// <summary>
	/// The coroutine runs on this controller, so the target can be inactive while it waits p
	/// seconds.
	/// </summary>
	public void Respawn(GameObject gameObject, float p)
	{
		StartCoroutine (_Respawn (gameObject, p));
	}

	IEnumerator _Respawn(GameObject gameObject, float p)
	{
		yield return new WaitForSeconds (p);

		gameObject.SetActive (true);
	}

}
