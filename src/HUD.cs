/*
 * In-game counters: once a second, and every frame while time is frozen, it shows lives and, when
 * gold has changed, the gold and three stars for the share of starting gold still held.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
	public UILabel live;
	public UILabel money;
	
	public UISprite[] starts;
	
	
	
	/// <summary>
	/// -1 makes the first update redraw the gold and the stars.
	/// </summary>
	protected int _coins = -1;
	
	void Start(){
		InvokeRepeating("UpdateStatus",0.1f,1);
	}
	
	void Update(){
		// Repeated invokes pause at zero time scale, so the update runs here instead.
		if(Time.timeScale == 0){
			UpdateStatus();	
		}
	}

	void UpdateStatus(){
		
		if (!OH.oh) {
			return;	
		}

		live.text = OH.oh.live.ToString();
		if (_coins != GameController.gameController.money) {
			_coins = GameController.gameController.money;
			money.text = GameController.gameController.money.ToString();
			
			float percent = OH.oh.SuccessPercent / 2.0f;
			// e.g. 30 gold left of 60 initial coins gives pp 0.5.
			float pp = (GameController.gameController.money * 1.0f) / (GameController.gameController.initialCoins *1.0f);
			starts[0].spriteName = PlayLevelMenu.starSprite[pp > 0.0f ? 1 : 0];
			starts[1].spriteName = PlayLevelMenu.starSprite[pp > percent ? 1 : 0];
			starts[2].spriteName = PlayLevelMenu.starSprite[pp > percent*2 ? 1 : 0];
		}
	}
}
