// Stand-in for Control Freak's TouchController: this machine has no touch screen, so its one
// zone is never touched.
using UnityEngine;

public class TouchZone {
}

public class TouchController : MonoBehaviour {
	TouchZone[] zones;

	public void InitController(){
		if (zones == null) {
			zones = new TouchZone[] { new TouchZone() };
		}
	}

	public TouchZone GetZone(int index){
		InitController();
		return index >= 0 && index < zones.Length ? zones[index] : null;
	}
}
