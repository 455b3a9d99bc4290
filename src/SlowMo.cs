/*
 * Slows game time to timeScale the first frame the player is inside this trigger, then restores
 * normal speed after resetTime.
 */
using UnityEngine;


[RequireComponent(typeof(CapsuleCollider))]
public class SlowMo : MonoBehaviour {

	public float timeScale = 0.1f;
	public float resetTime = 0.5f;
	public GameObject[] objsToActivate;
	protected bool _once = false;

	void Awake()
	{
		GetComponent<Collider> ().isTrigger = true;
	}

	void Reset()
	{
		Time.timeScale = 1.0f;
	}

	protected void OnTriggerStay(Collider other)
	{
		if (other.tag != "Player")
			return;
		if (_once)
			return;
		_once = true;

		Time.timeScale = timeScale;

		// Invoke counts scaled time, so with 0.1 and 0.5 the reset comes after about five real
		// seconds.
		Invoke("Reset", resetTime);
	}
}
