/*
 * Keeps the option controls, the OH.oh settings and PlayerPrefs in step. LoadConfig reads stored
 * values back into OH.oh and the quality level. On enable the controls are filled from the current
 * settings while validation is muted, then onValidate runs once. onValidate writes each control
 * value that differs from its setting to the setting and to PlayerPrefs.
 */
using UnityEngine;

public class OptionsMenu : Menu {
	public UIButton useButton;
	public UIScrollBar mouse;
	public UIScrollBar quality;
	public UIToggle gfx;
	public UIToggle fullscreen;
	public UIToggle music;
	public UIToggle sound;
	
	/// <summary>
	/// While true, onValidate returns at once, so filling controls from code writes nothing back.
	/// </summary>
	bool _ingnoreValidate = true;

	void Start(){
		OnEnable();
	}
	
	public static void LoadConfig(){
		
		// Each stored value falls back to the current one, so a missing key changes nothing;
		// booleans are stored as 1 or 0.
		OH.oh.gfx = PlayerPrefs.GetInt ("gfx.value", OH.oh.gfx ? 1 : 0) == 1;
		OH.oh.mouseSens = PlayerPrefs.GetFloat("mouseSens",OH.oh.mouseSens);
		OH.oh.playMusic = PlayerPrefs.GetInt ("music.value", OH.oh.playMusic ? 1 : 0) == 1;
		OH.oh.playSound = PlayerPrefs.GetInt ("sound.value", OH.oh.playSound ? 1 : 0) == 1;
		
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality",QualitySettings.GetQualityLevel()));
	}
	
	void OnEnable(){
		_ingnoreValidate = true;
		
		// The slider maps sensitivity 1 to 1+mouseSensMax onto 0 to 1; e.g. a max of 9 and a
		// sensitivity of 5 give 4/9.
		mouse.value = (OH.oh.mouseSens - 1) / OH.oh.mouseSensMax;
		gfx.value = OH.oh.gfx;
		fullscreen.value = Screen.fullScreen;
		quality.value = (QualitySettings.GetQualityLevel() * 1.0f) / (quality.numberOfSteps-1);
		music.value = OH.oh.playMusic;
		sound.value = OH.oh.playSound;
		
		_ingnoreValidate = false;
		
		onValidate();
	}
	
	public void onValidate(){
		
		if (_ingnoreValidate) {
			return;	
		}
		
		if(Screen.fullScreen != fullscreen.value){
			Screen.fullScreen = fullscreen.value;
			PlayerPrefs.SetInt("fullscreen.value", fullscreen.value ? 1 : 0);
		}
		
		if(OH.oh.gfx != gfx.value){
			OH.oh.gfx = gfx.value;
			PlayerPrefs.SetInt("gfx.value", gfx.value ? 1 : 0);
		}
		
		// This is the inverse of the mapping in OnEnable: a slider value of 4/9 with a max of 9
		// gives 5.
		var mouseSens = 1 + (OH.oh.mouseSensMax * mouse.value);
		if(OH.oh.mouseSens != mouseSens){
			OH.oh.mouseSens = mouseSens;
			PlayerPrefs.SetFloat("mouseSens",mouseSens);
		}
		
		// This turns the slider value back into a level index; e.g. 5 steps and a value of 0.5
		// give level 2.
		int qual = (int)(quality.value * (quality.numberOfSteps-1));
		if(QualitySettings.GetQualityLevel() != qual){
			QualitySettings.SetQualityLevel(qual,true);
			Debug.Log(QualitySettings.names[qual]);
			PlayerPrefs.SetInt("quality",qual);
		}
		
		if(OH.oh.playMusic != music.value){
			OH.oh.playMusic = music.value;
			PlayerPrefs.SetInt ("music.value", music.value ? 1 : 0);
		}
		
		if(OH.oh.playSound != sound.value){
			OH.oh.playSound = sound.value;
			PlayerPrefs.SetInt ("sound.value", sound.value ? 1 : 0);
		}
		
	}
}
