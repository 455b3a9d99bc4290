// Stand-in for the NGUI package: the widgets, events and localization that the menus use.
// A click is NGUI's OnClick message sent to the widget's object.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();
	Callback callback;

	public static void Add(List<EventDelegate> list, Callback callback){
		foreach (var d in list) {
			if (d.callback == callback) {
				return;
			}
		}
		list.Add(new EventDelegate { callback = callback });
	}

	public static void Execute(List<EventDelegate> list){
		if (list == null) {
			return;
		}
		// A copy, so callbacks may add to the list while it runs.
		foreach (var d in list.ToArray()) {
			d.callback();
		}
	}
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
}

public class UIButton : MonoBehaviour {
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;

	void OnClick(){
		if (!isActiveAndEnabled || !isEnabled) {
			return;
		}
		var prev = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = prev;
	}
}

public class UIToggle : MonoBehaviour {
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool _value;

	public bool value {
		get { return _value; }
		set {
			if (_value == value) {
				return;
			}
			_value = value;
			var prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	void OnClick(){
		if (isActiveAndEnabled) {
			value = !value;
		}
	}
}

public class UIScrollBar : MonoBehaviour {
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float _value;

	public float value {
		get { return _value; }
		set {
			float v = Mathf.Clamp01(value);
			// With steps the bar snaps to the nearest one.
			if (numberOfSteps > 1) {
				v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			if (_value == v) {
				return;
			}
			_value = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200;

	public void Reposition(){
		int i = 0;
		for (int k = 0; k < transform.childCount; k++) {
			Transform t = transform.GetChild(k);
			if (t.gameObject.activeSelf) {
				t.localPosition = new Vector3(i++ * cellWidth, 0, 0);
			}
		}
	}
}

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab){
		// This stub keeps the prefab's layer, whereas NGUI's AddChild also gives the copy its
		// parent's layer.
		var go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

public static class Localization {
	public static string language;
	static string[] _languages;
	static Dictionary<string, string[]> _values;

	static void Load(){
		_values = new Dictionary<string, string[]>();
		var asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		string[] lines = asset ? asset.text.Split('\n') : new string[0];
		for (int i = 0; i < lines.Length; i++) {
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0) {
				continue;
			}
			// This is a plain split on commas, so a value that contains a comma breaks into
			// several cells; NGUI's own loader reads quoted CSV fields.
			string[] cells = line.Split(',');
			if (_languages == null) {
				_languages = cells;
			} else {
				_values[cells[0]] = cells;
			}
		}
		if (_languages == null) {
			_languages = new string[0];
		}
	}

	/// <summary>
	/// The value in the current language's column, else the first language's, else the key.
	/// </summary>
	public static string Get(string key){
		if (_values == null) {
			Load();
		}
		string[] cells;
		if (!_values.TryGetValue(key, out cells)) {
			return key;
		}
		int col = System.Array.FindIndex(_languages, l => string.Equals(l, language, System.StringComparison.OrdinalIgnoreCase));
		if (col > 0 && col < cells.Length && cells[col].Length > 0) {
			return cells[col];
		}
		return cells.Length > 1 && cells[1].Length > 0 ? cells[1] : key;
	}
}
