// Stand-in for Control Freak's TouchController: this machine has no touch screen, so its one
// zone is never touched.
using UnityEngine;

public class TouchZone {
}

public class TouchController : MonoBehaviour {
	readonly TouchZone zone = new TouchZone();

	public void InitController(){
	}

	public TouchZone GetZone(int index){
		return zone;
	}
}
