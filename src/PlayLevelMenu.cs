/*
 * Level grid for one episode: it tops the grid up with button copies to mapsInEpizode, numbers
 * them, locks each level past maxLevel or after a level whose saved score is below the success
 * percent, and shows stars from each level's stored levelScore. onPlay turns the clicked button
 * into a global level number.
 */
using UnityEngine;

public class PlayLevelMenu : Menu {
	public UIGrid grid;
	public UIButton buttonPrefab;
	
	public UIButton[] buttons;
	
	public int mapsInEpizode = 20;
	protected int _epizode;
	
	public static string[] starSprite = {
		"star_0",
		"star_1"
	};
	
	void Collect(){
		buttons = grid.gameObject.GetComponentsInChildren<UIButton>();
		// Only buttons missing from the grid are added, and each new one calls onPlay.
		for (int i = buttons.Length; i < mapsInEpizode; i++) {
			GameObject g = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
			g.name = "Round"+i;
			EventDelegate.Add(g.GetComponent<UIButton>().onClick, onPlay);
		}
		buttons = grid.gameObject.GetComponentsInChildren<UIButton>();
		grid.Reposition();
	}
	
	void Start () {
		SHowUp();
	}
	
	void SHowUp () {
		if (buttons == null || buttons.Length == 0) {
			Collect();	
		}
		
		int myEpizode = Mathf.RoundToInt(OH.oh.maxLevel);
		// Starting at 1 leaves the first level unlocked by score; each later level is checked
		// against the previous level's score.
		float preResult = 1;
		
		for (int i = 0; i < mapsInEpizode; i++) {
			
			UILabel label = buttons[i].GetComponentInChildren<UILabel>(true);
			if(label){
				label.text = (i + 1).ToString();
			}
			
			// level is zero-based, while the PlayerPrefs keys and playLevel use level+1; e.g.
			// episode 1 with 20 maps and i 3 gives level 23 and the key levelScore24.
			int level = _epizode * mapsInEpizode + i;
			
			LockButton lb = buttons[i].GetComponent<LockButton>();
			lb.locked = level > myEpizode || preResult < OH.oh.SuccessPercent;
			label.gameObject.SetActive(!lb.locked);
			
			preResult = PlayerPrefs.GetFloat("levelScore" + (level + 1));
			
			float percent = OH.oh.SuccessPercent / 2.0f;
			
			lb.starts[0].spriteName = starSprite[preResult > 0 ? 1 : 0];
			lb.starts[1].spriteName = starSprite[preResult > percent ? 1 : 0];
			lb.starts[2].spriteName = starSprite[preResult > percent * 2 ? 1 : 0];
		}
		
	}

	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable(){
		SHowUp();
	}
	
	public void Epizeode(int epizode){
		_epizode = epizode;
	}
	
	public void onPlay(){
		int index = System.Array.IndexOf(buttons,UIButton.current);
		// e.g. episode 1 with 20 maps and the fifth button (index 4) plays level 25.
		index = (_epizode * mapsInEpizode) + index + 1;
		OH.oh.playLevel(index);
	}
}
