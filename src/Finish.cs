/*
 * Ends the game when an object whose root is tagged Player enters the trigger, passing along
 * whether a Ball-rooted object entered earlier. It also plays a random clip if the player has the
 * ball.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
	public AudioClip[] fireSound;
	protected bool _ball;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.tag == "Player")
		{
			if (GameController.gameController.playerScript.hasBall)
				GameController.gameController.cam.PlayAudio(this.fireSound[Random.Range(0, this.fireSound.Length)]);
			GameController.gameController.EndGame(this._ball);
		}
		if (other.transform.root.tag == "Ball")
			this._ball = true;
	}
}
