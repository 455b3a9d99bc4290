/*
 * A trigger pad that, on each physics step a Player-tagged collider stays inside, moves that
 * collider's root to dst, can turn the camera to dst's heading, and plays fireSound.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(AudioSource))]
public class Teleport : MonoBehaviour {
	public Transform dst;
	public AudioClip fireSound;
	AudioSource audio;
	public bool rotate;

	protected bool _once;

	void Awake()
	{
		// Making the required capsule a trigger means OnTriggerStay runs and the capsule does not
		// block movement.
		GetComponent<Collider>().isTrigger = true;
		audio = GetComponent<AudioSource>();
	}

	void OnTriggerStay(Collider other) {
		if (other.tag != "Player") {
			return;
		}
		other.transform.root.position = dst.position;
		if (rotate) {
			GameController.gameController.cam.LookRotate(dst.rotation.eulerAngles.y);
		}
		if (fireSound) {
			audio.clip = fireSound;
			audio.Play();
		}
	}
}
