/*
 * Episode picker: on enable it unlocks the episodes up to maxLevel divided by the episode size,
 * and a click passes the episode index to PlayLevelMenu and opens it.
 */
using UnityEngine;

public class PlayMenu : Menu {
	public UIButton[] epizodes;

	void Start () {
		OnEnable();
	}
	
	void Update () {
		
	}
	
	void OnEnable(){
		int mapsInEpizode = ((PlayLevelMenu)GameUI.ui.playLevel).mapsInEpizode;
		// e.g. maxLevel 45 with 20 maps gives 2, so episodes 0 to 2 are open.
		int openEpizode = Mathf.RoundToInt(OH.oh.maxLevel / mapsInEpizode);
		for (int k = 0; k < epizodes.Length; k++) {
			epizodes[k].GetComponent<LockButton>().locked = k > openEpizode;
		}
	}
	
	public void onPlay(){
		var btn = UIButton.current;
		int index = System.Array.IndexOf(epizodes,btn);
		GameUI.ui.playLevel.GetComponent<PlayLevelMenu>().Epizeode(index);
		GameUI.ui.open(GameUI.ui.playLevel);
	}
	
}
