using UnityEngine;

public class GameUI : BaseUI {
	public Menu main;
	public Menu shop;
	public Menu bank;
	public Menu play;
	public Menu playLevel;
	public Menu options;
	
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
	}
	
	void Update () {
	
	}
	
	public void onBank(){
		ui.open(ui.bank);
	}
	
	public void refresh(){
		
	}
}
