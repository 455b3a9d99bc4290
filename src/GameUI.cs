using UnityEngine;

public class GameUI : BaseUI {
	public Menu main;
	public Menu shop;
	public Menu bank;
	public Menu play;
	public Menu playLevel;
	public Menu options;
	public UILabel money;
	public UILabel live;
	
	/// <summary>
	/// Set in Awake and cleared on destroy, so it exists only while the menu scene is loaded.
	/// </summary>
	public static GameUI ui;
	
	void Awake(){
		ui = this;
	}
	
	void OnDestroy(){
		ui = null;	
	}
	
	void Start () {
		// The main menu counts as already open, so the first open pushes it and shows back.
		_menu = main;
		refresh();
	}
	
	void Update () {
	
	}
	
	public void onBank(){
		ui.open(ui.bank);
	}
	
	/// <summary>
	/// Shows the gold and lives that the shop and the bank change.
	/// </summary>
	public void refresh(){
		if (money) {
			money.text = OH.oh.money.ToString();
		}
		if (live) {
			live.text = OH.oh.live.ToString();
		}
	}
}
