/*
 * Feeds this object's Rigidbody world x and z velocity to the Animator's X and Z floats each
 * frame.
 */
using UnityEngine;

public class LRAnim : MonoBehaviour {

	public Animator animatorController;

	void Update () 
	{

		if (animatorController) {
			animatorController.SetFloat ("X", GetComponent<Rigidbody> ().velocity.x);
			animatorController.SetFloat ("Z", GetComponent<Rigidbody> ().velocity.z);
		}

	}
}
