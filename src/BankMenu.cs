using UnityEngine;

public class BankMenu : Menu {
	public UIButton[] liveButtons;
	public UIButton[] goldButtons;

	void Start(){
		OnEnable();
	}

	void OnEnable(){
	}

	void Update(){
		// Calls the shared UI refresh every frame while this menu is active.
		GameUI.ui.refresh();
	}
	
	public void onGold(){
	}
	
	public void onLive(){
	}
	
}
