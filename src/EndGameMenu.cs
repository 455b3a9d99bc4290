/*
 * End-of-level menu: on enable it takes the level number from the scene name, shows the localized
 * gold text, lights up to three stars from the score pp, and enables Continue only when a next
 * scene exists and pp reaches the success percent.
 */
using UnityEngine;

public class EndGameMenu : Menu {
	public UILabel money;
	public UIButton con;
	public string key = "GOLD_END";
	
	protected string format;
	
	public float pp;
	public UISprite[] stars;
	
	void OnEnable(){
		int id = int.Parse(Application.loadedLevelName.Substring("Test_".Length));

		bool hasNext = CanLoadScene("Test_" + (id + 1));

		// key is a field, so once it becomes GAME OVER it stays that way on later enables.
		if (!hasNext) {
			key = "GAME OVER";
		}

		format = Localization.Get(key);
		money.text = string.Format(format, GameController.gameController.money);

		// Stars split at 0, half and all of SuccessPercent; e.g. with SuccessPercent 0.8, percent
		// is 0.4 and pp 0.5 lights two stars.
		float percent = OH.oh.SuccessPercent / 2.0f;
		stars[0].spriteName = PlayLevelMenu.starSprite[pp > 0 ? 1 : 0];
		stars[1].spriteName = PlayLevelMenu.starSprite[pp > percent ? 1 : 0];
		stars[2].spriteName = PlayLevelMenu.starSprite[pp > percent * 2 ? 1 : 0];

		con.isEnabled = hasNext && pp >= OH.oh.SuccessPercent;

	}

	bool CanLoadScene(string name) {
		return Application.CanStreamedLevelBeLoaded(name);
	}

	void Update(){

	}
	
	public void onExit(){
		Application.LoadLevel("MainMenu");	
	}
	
	public void onNext(){
		int id = int.Parse(Application.loadedLevelName.Substring("Test_".Length));
		OH.oh.playLevel(id + 1);
	}
}
