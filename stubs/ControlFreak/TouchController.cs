// Stand-in for Control Freak's TouchController: this machine has no touch screen, so there is
// nothing to set up.
using UnityEngine;

public class TouchController : MonoBehaviour {
	public void InitController(){
	}
}
