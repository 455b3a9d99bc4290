/*
 * Launches tagged objects that touch it, on collision or trigger entry depending on the two flags.
 * Each object whose tag is in effectedTags has its velocity cleared and is pushed along its own
 * forward and upward. Only collisions play the hit sound.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class Jumper : MonoBehaviour {

	public float pushForce = 25f;
	public float pushHeight = 6f;
	public bool triggerEnter = false;
	public bool collisionEnter = true;
	/// <summary>
	/// Tags must match exactly; a tag listed twice pushes the object twice.
	/// </summary>
	public string[] effectedTags = new string[] {"Player"};

	public AudioClip hitSound;

	protected AudioSource _audio;

	void Awake()
	{
		_audio = GetComponent<AudioSource>();
		if (_audio)
			_audio.playOnAwake = false;
	}

	protected void OnCollisionEnter(Collision col)
	{
		if (!collisionEnter)
			return;

		foreach (var eff in effectedTags)
		{
			if (col.transform.tag == eff)
			{
				Attack(col.gameObject, 0, pushHeight, pushForce);

				if (_audio && hitSound != null)
				{
					_audio.clip = hitSound;
					_audio.Play();
				}
			}
		}
	}

	protected void OnTriggerEnter(Collider other)
	{
		if (!triggerEnter)
			return;

		foreach (var eff in effectedTags)
		{
			if (other.transform.tag == eff)
			{
				Attack(other.gameObject, 0, pushHeight, pushForce);
			}
		}
	}

	public void Attack(GameObject victim, int dmg, float pushHeight, float pushForce)
	{
		Vector3 direction = victim.transform.forward;

		// Forward's y is replaced, so the push tilts up by a tenth of pushHeight before
		// normalizing: forward (0,0,1) with height 6 gives (0,0.6,1).
		direction.y = 0;
		direction.y = pushHeight * 0.1f;

		// Objects without a Rigidbody, or with a kinematic one, are left untouched.
		if (victim.GetComponent<Rigidbody>() && !victim.GetComponent<Rigidbody>().isKinematic)
		{
			// Clearing velocity first gives the same launch whatever the object's prior speed.
			victim.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			victim.GetComponent<Rigidbody>().AddForce(direction.normalized * pushForce, ForceMode.VelocityChange);
			victim.GetComponent<Rigidbody>().AddForce(Vector3.up * pushHeight, ForceMode.VelocityChange);
		}
	}

}
