/*
 * In-game UI built on BaseUI's menu stack. It registers itself as UIGameplay.instance, shows lives
 * and gold, toggles pause with Escape, and opens the revive and end-game menus from the game's
 * callbacks. While the level runs and the player holds no ball, it points the navigator at the
 * nearest ball, searching at most every half second while none is tracked.
 */
using UnityEngine;

public class PlayUI : BaseUI , IUIGameplay {
	public UILabel live;
	public UILabel money;
	public UIToggle pauseToggle;
	
	public Menu pause;
	public ReviveMenu revive;
	public EndGameMenu endGame;
	
	public GameObject navigator;
	
	
	public static PlayUI ui;
	
	protected GameObject _nearestBall;
	protected float _nextFind;
	
	void Awake(){
		UIGameplay.instance = this;	
	}
	
	// Use this for initialization
	void Start () {
		_menu = null;
		
		if(OH.oh){
			live.text = OH.oh.live.ToString();
			money.text = OH.oh.money.ToString();
		}
		
		ui = this;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape turns the pause toggle on when no menu is open and off otherwise.
			pauseToggle.value = _menu == null;	
		}
		if(GameController.gameController && !GameController.gameController.complete && !GameController.gameController.playerScript.hasBall){
			BallBase[] balls = GameObject.FindObjectsOfType<BallBase>();
			PlayerMove player = GameController.gameController.playerScript;
			float min = float.MaxValue;
			
			// A destroyed ball compares equal to null, so losing the tracked ball starts a new
			// search.
			if((_nearestBall == null) && (_nextFind < Time.time)){
				for (int i = 0; i < balls.Length; i++) {
					float dist = Vector3.Distance(balls[i].transform.position, player.transform.position);
					if (dist < min) {
						_nearestBall = balls[i].gameObject;	
						min = dist;
					}
				}
				_nextFind = Time.time + 0.5f;
			}
			
			if(player && _nearestBall){
				Vector3 v1 = _nearestBall.transform.position - (player.transform.position + player.transform.up);
				Vector3 v = player.transform.forward;
				// This is the rotation from the player's forward to the direction of the ball,
				// seen from one unit above the player along its up, expressed relative to forward
				// so it fits the navigator's local rotation.
				Quaternion q = Quaternion.Inverse(Quaternion.LookRotation(v)) * Quaternion.LookRotation(v1);

				navigator.transform.localRotation = q;
				
				navigator.gameObject.SetActive(true);
			}
		} else {
			navigator.gameObject.SetActive(false);
		}
	}
	
	public void onDead(){
		revive.dead = true;
		open(revive);
	}
	
	public void onFail(float pp, RestartReason reason){
		revive.dead = false;
		revive.pp = pp;
		revive.reason = reason;
		open(revive);
	}
	
	/// <summary>
	/// Turning the toggle on opens the pause menu; turning it off closes every menu and locks the
	/// cursor.
	/// </summary>
	public void onPause(){
		if (UIToggle.current.value) {
			open(pause);	
		} else {
			closeAll();	
		}
	}
	
	public void onMenu(){
		Application.LoadLevel("MainMenu");
	}
	
	public void ShowEndGame(float pp){
		endGame.pp = pp;
		open(ui.endGame);
	}
	
	/// <summary>
	/// The end-game menu and the revive menu both get pp, so either screen shows the same stars.
	/// </summary>
	public void ShowRestartGame(float pp, RestartReason reason){
		endGame.pp = pp;
		onFail(pp, reason);	
	}
}
