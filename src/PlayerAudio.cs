/*
 * Plays one random fire sound through the FPS camera the first time this trigger is entered,
 * unless the level is complete. The player triggers it, or a ball when activeteByBall is set.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour 
{
	public AudioClip[] fireSound;

	public bool activeteByBall = false;

	protected bool _once = false;

	void Awake()
	{
		GetComponent<Collider> ().isTrigger = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if (activeteByBall) {
			// Ball mode checks the root's tag, while player mode checks the collider's own tag.
			if (other.transform.root.tag != "Ball")
				return;
		} else {
			if (other.tag != "Player")
				return;
		}
		if (_once)
			return;
		if (GameController.gameController.complete)
			return;
		GameController.gameController.cam.PlayAudio (fireSound [Random.Range (0, fireSound.Length)]);
		_once = true;
	}

}
