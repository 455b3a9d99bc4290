/*
 * Model shop: on enable it hides the player's avatar under playerNode and shows a preview copy of
 * a model, starting with the first; left and right cycle through the models. Buy shows for models
 * not yet owned, with their price, and Use shows for owned models other than the one in use.
 * Disabling destroys the preview and shows the old avatar again unless Use destroyed it.
 */
using UnityEngine;

public class ShopMenu : Menu {
	public GameObject playerNode;
	public UIButton buyButton;
	public UIButton useButton;
	
	protected GameObject player;
	
	GameObject current;

	int index;

	void Start () {
		OnEnable();
	}
	
	void OnEnable(){
		player = playerNode.transform.GetChild(0).gameObject;
		player.SetActive(false);
		Show(0);
	}
	
	void Update () {
	
	}
	
	void OnDisable(){
		if (player) {
			player.SetActive(true);	
		}
		Destroy(current);
	}
	
	public void onLeft(){
		Show(index - 1);	
	}
	
	public void onRight(){
		Show(index + 1);
	}
	
	void Show(int index){
		// Indexes wrap around: -1 goes to the last model and Length goes to 0.
		if(index < 0){
			index = OH.oh.models.Length-1;	
		}
		if(index >= OH.oh.models.Length){
			index = 0;	
		}
		
		if (current) {
			Destroy(current);	
		}
		
		this.index = index;
		
		current = Instantiate(OH.oh.models[index].model.transform.GetChild(0).gameObject,Vector3.zero,Quaternion.identity);
		current.transform.parent = playerNode.transform;
		current.transform.localPosition = Vector3.zero;
		current.transform.localRotation = Quaternion.identity;
		
		current.GetComponent<Animator>().runtimeAnimatorController = OH.oh.menuAvatar;
		
		bool canUse = OH.oh.HaveModel(index);
		bool canBuy = !canUse;
		
		// The model already in use gets neither a Use button nor a Buy button.
		if(OH.oh.playerModel == index){
			canUse = false;
		}
		
		useButton.gameObject.SetActive(canUse);
		buyButton.gameObject.SetActive(canBuy);
		if(canBuy){
			buyButton.GetComponentInChildren<UILabel>().text = OH.oh.models[index].price.ToString();
		}
	}
	
	public void onBuy(){
		// A purchase costing more gold than the player holds is ignored; after buying, Show
		// refreshes the buttons so Use appears.
		if (OH.oh.money < OH.oh.models [index].price) {
			return;	
		}
		OH.oh.money -= OH.oh.models[index].price;
		OH.oh.BuyModel(index);
		GameUI.ui.refresh();
		Show(index);
	}
	
	public void onUse(){
		OH.oh.playerModel = index;
		Show(index);
		Destroy(player);
		// Clearing player keeps OnDisable from reactivating a destroyed avatar.
		player = null;
	}
}
