/*
 * Shown after death or a failed run: on enable it lights stars from pp as the end-game menu does,
 * hides the reason label on death, and otherwise fills it with localized text for the reason.
 * Revive goes to GameController only while lives remain; restart always does.
 */
using UnityEngine;

public class ReviveMenu : Menu {
	public UILabel label;
	public UISprite[] stars;
	
	public float pp;
	public bool dead;
	public RestartReason reason;

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnEnable(){
		float percent = OH.oh.SuccessPercent / 2.0f;
		stars[0].spriteName = PlayLevelMenu.starSprite[ pp > 0 ? 1 : 0];
		stars[1].spriteName = PlayLevelMenu.starSprite[ pp > percent ? 1 : 0];
		stars[2].spriteName = PlayLevelMenu.starSprite[ pp > percent*2 ? 1 : 0];
		label.gameObject.SetActive(!dead);
		// A reason other than these five leaves the label text unchanged.
		if (reason == RestartReason.fewGold) {
			label.text = Localization.Get("NOT ENOUGHT GOLD");
		} else if( reason == RestartReason.enemy){
			label.text = Localization.Get("STOPPED BY DEFENDER");
		} else if( reason == RestartReason.obstacle){
			label.text = Localization.Get("CRASHED!");
		} else if( reason == RestartReason.sideOut){
			label.text = Localization.Get("OUT!");
		} else if( reason == RestartReason.noball){
			label.text = Localization.Get("NO BALL!");
		}
	}

	public void onRevice(){
		if (OH.oh.live > 0) {
			GameController.gameController.Revive();
		}
	}

	public void onRestart(){
		GameController.gameController.Restart();
	}
}
