/*
 * In the limited free version, shows the first BuyFullMenu under PlayUI half a second after start
 * and freezes game time.
 */
using UnityEngine;

public class BuyFullGame : MonoBehaviour {
	
	void Start () {
		
		if (OH.oh.limitedFreeVersion) {
			Invoke("DelayStart",0.5f);
		}
		
	}
	
	void DelayStart(){
		var menu = PlayUI.ui.transform.GetComponentsInChildren<BuyFullMenu>(true)[0];
		
		menu.gameObject.SetActive(true);
		
		Time.timeScale = 0;
	}
	
}
