using UnityEngine;

public class BankMenu : Menu {
	public UIButton[] liveButtons;
	public UIButton[] goldButtons;
	public int[] goldPacks;
	public int[] livePacks;

	void Start(){
		OnEnable();
	}

	void OnEnable(){
	}

	void Update(){
		// Calls the shared UI refresh every frame while this menu is active.
		GameUI.ui.refresh();
	}
	
	/// <summary>
	/// A pack is the clicked button's index; it is given only when the billing says paid.
	/// </summary>
	public void onGold(){
		int index = System.Array.IndexOf(goldButtons, UIButton.current);
		if (!Billing.Purchase("gold" + goldPacks[index])) {
			return;
		}
		OH.oh.money += goldPacks[index];
		GameUI.ui.refresh();
	}
	
	public void onLive(){
		int index = System.Array.IndexOf(liveButtons, UIButton.current);
		if (!Billing.Purchase("live" + livePacks[index])) {
			return;
		}
		OH.oh.live += livePacks[index];
		GameUI.ui.refresh();
	}
	
}
