using UnityEngine;

/// <summary>
/// Hit points of the runner and of enemies. A loss makes it flash for flashTime, and callers deal
/// no damage while it flashes. At 0 the runner dies (its ghost recording ends as failed) and an
/// enemy is removed.
/// </summary>
public class Health : MonoBehaviour {
	public int maxHealth = 1;
	public float flashTime = 0.5f;
	[HideInInspector]
	public bool flashing;

	protected int _health;
	protected float _flashEnd;
	protected bool _dead;

	void Start () {
		_health = maxHealth;
	}

	public int currentHealth {
		get {
			return _health;
		}
		set {
			if (value < _health) {
				flashing = true;
				_flashEnd = Time.time + flashTime;
			}
			_health = value;
			if (_health <= 0 && !_dead) {
				Die();
			}
		}
	}

	void Update () {
		if (flashing && _flashEnd <= Time.time) {
			flashing = false;
		}
	}

	void Die () {
		_dead = true;
		if (GetComponent<PlayerMove>()) {
			ShadowRunnerRecorderScript recorder = GetComponent<ShadowRunnerRecorderScript>();
			if (recorder) {
				recorder.FinishRecording(false);
			}
			GameController.gameController.Dead(transform.position.z, RestartReason.obstacle);
		}
		// Revive makes a new runner.
		Destroy(gameObject);
	}
}
