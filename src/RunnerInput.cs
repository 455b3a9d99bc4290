/*
 * Input wrapper exposed through the static input. It starts the assigned touch controller and
 * forwards axis and button queries to Unity's Input.
 */
using UnityEngine;

[AddComponentMenu("ControlFreak-Demos-CS/DemoMapCS")]
public class RunnerInput : MonoBehaviour {
	
	public TouchController touchCtrl;

	
	public static RunnerInput input;
	
	void Awake() {
		input = this;
	}
	
	void Start()
	{
		if (touchCtrl == null) {
			Debug.LogError("Touch Controller not assigned!!");
			return;
		}

		touchCtrl.InitController ();
	}

	public float GetAxisRaw(string axis)
	{
		return Input.GetAxisRaw (axis);
	}

	float leftSwipeTime = 0;
	float rightSwipeTime = 0;
	float jumpSwipeTime = 0;
	bool jump = false;

	internal bool GetButtonDown(string p)
	{
		// While jump is set, Jump reads as pressed on every call; all other queries go to Input.
		if (p == "Jump" && jump)
			return true;
		return Input.GetButtonDown(p);
	}

	internal bool GetButton(string p) {
		return Input.GetButton(p);
	}

}
