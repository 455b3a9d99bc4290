/*
 * Main menu that opens the play, options and shop menus through GameUI, and on first enable places
 * a copy of the chosen model's first child under playerNode with the menu animator.
 */
using UnityEngine;

public class MainMenu : Menu {
	public GameObject playerNode;
	
	GameObject current;

	// Use this for initialization
	void Start () {
		OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void onPlay(){
		GameUI.ui.open(GameUI.ui.play);
	}
	
	public void onOptions(){
		GameUI.ui.open(GameUI.ui.options);
	}
	
	public void onShop(){
		GameUI.ui.open(GameUI.ui.shop);
	}
	
	void OnEnable(){
		// Start calls this after Unity's own OnEnable; this check keeps a single avatar.
		if (current) {
			return;	
		}
		
		current = Instantiate(OH.oh.models[OH.oh.playerModel].model.transform.GetChild(0).gameObject,Vector3.zero,Quaternion.identity);
		current.transform.parent = playerNode.transform;
		current.transform.localPosition = Vector3.zero;
		current.transform.localRotation = Quaternion.identity;
		
		current.GetComponent<Animator>().runtimeAnimatorController = OH.oh.menuAvatar;
	}
	
	public void onQuit(){
		Application.Quit();
	}
}
