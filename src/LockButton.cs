/*
 * A button that can be shown locked: setting locked shows the lock icon, disables clicks, greys
 * the background and hides three star sprites, and clearing it reverses all of these.
 */
using UnityEngine;

public class LockButton : MonoBehaviour {
	public UISprite lockSprite;
	public UIButton clickButton;
	public UISprite bgSprite;
	protected bool _locked;
	public UISprite[] starts;

	public bool locked {
		get {
			return _locked;	
		}
		
		set {
			_locked = value;
			lockSprite.gameObject.SetActive(_locked);
			clickButton.enabled = !_locked;
			if(bgSprite){
				bgSprite.spriteName = _locked ? "button_grey" : "button_blue";
			}
			// The stars are toggled only when at least three are assigned.
			if (starts != null && starts.Length >2) {
				starts[0].gameObject.SetActive(!_locked);
				starts[1].gameObject.SetActive(!_locked);
				starts[2].gameObject.SetActive(!_locked);
			}
		}
	}

	void Start () {
		
	}
	void Update () {
		
	}
}
