/*
 * A menu whose click handler opens the configured full-game link.
 */
using UnityEngine;

public class BuyFullMenu : Menu {
	public string urlToFull;
	
	public void onClick(){
		Application.OpenURL(urlToFull);
	}	
}
