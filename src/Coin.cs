using UnityEngine;

/// <summary>
/// The runner entering the coin's trigger adds one to the level's money, once, and the coin goes.
/// </summary>
public class Coin : MonoBehaviour {
	protected bool _taken;

	void OnTriggerEnter (Collider other) {
		if (_taken || other.tag != "Player") {
			return;
		}
		_taken = true;
		GameController.gameController.money++;
		Destroy(gameObject);
	}
}
