/*
 * Drives a barrel that picks the nearest player, turns toward it and launches itself once. Aim
 * runs one second after Start and reschedules itself every second until launch, storing the
 * nearest Player-tagged object within minShotDist. Update rotates toward that target and calls
 * JumpTo once the facing matches within maxAngle. After launch, the first collision disables
 * objsToDisable and marks it dead, and the object is destroyed lifeTimeAfterJump seconds after
 * launch.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class Barrel : MonoBehaviour
{
	public float maxAngle = 10f;
	public int shootDamage = 10;
	public float speed = 100f;
	public float lifeTimeAfterJump = 4f;
	public float rotSpeed = 0.5f;
	public float predict = 1f;
	public float upshift = 3f;
	public float shootDelay = 1f;
	public float accuarcy = 1f;
	public float fatalDistance = 10f;
	public float minShotDist = 30f;
	public AudioClip shot;
	public bool aimAtFloor;
	private GameObject _ps;
	private AudioSource audio;
	public AudioClip fireSound;
	private bool isShot;
	public GameObject explosion;
	protected bool _dead;
	public GameObject[] objsToEnable;
	public GameObject[] objsToDisable;

	private void Start()
	{
		audio = base.GetComponent<AudioSource>();
		this.Invoke("Aim", 1f);

		if (this.audio == null)
		{
			this.audio = this.gameObject.AddComponent<AudioSource>();
			this.audio.playOnAwake = false;
		}
	}

	/// <summary>
	/// Setting isShot here stops both Update and Aim, so only one launch ever happens.
	/// </summary>
	private void JumpTo(Vector3 aimPoint)
	{
		if (this.objsToEnable != null && this.objsToEnable.Length > 0)
		{
			for (int index = 0; index < this.objsToEnable.Length; ++index)
				this.objsToEnable[index].SetActive(true);
		}
		if (this.explosion)
			UnityEngine.Object.Instantiate(this.explosion, this.transform.position, this.transform.rotation);
		this.isShot = true;
		if (this.fireSound)
		{
			this.audio.clip = this.fireSound;
			this.audio.Play();
		}
		this.transform.LookAt(aimPoint);
		Rigidbody body = this.GetComponent<Rigidbody>();
		// An impulse scaled by mass gives a velocity change equal to speed whatever the mass; for
		// example, mass 2 and speed 100 give an impulse of 200 and a launch speed of 100.
		body.AddForce(this.transform.forward * this.speed * body.mass, ForceMode.Impulse);
		UnityEngine.Object.Destroy(this.gameObject, this.lifeTimeAfterJump);
	}

	private Vector3 calcAimPoint()
	{
		// With aimAtFloor the target's own position is used; otherwise the point is led predict
		// units along the target's forward direction, 1 unit by default.
		if (this.aimAtFloor)
			return this._ps.transform.position;
		else
			return this._ps.transform.position + this._ps.transform.forward * this.predict;
	}

	private void Update()
	{
		if (this._dead || this.isShot)
			return;
		bool aimed = false;
		Vector3 aimPoint = Vector3.zero;
		if (this._ps)
		{
			aimPoint = this.calcAimPoint();
			Vector3 toAim = aimPoint - this.transform.position;
			toAim.y = 0.0f;
			Quaternion aimRotation = Quaternion.LookRotation(toAim);
			// With rotSpeed 0.5, each frame covers half the remaining angle, so the turn slows as
			// it nears the target.
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, aimRotation, this.rotSpeed);
			aimed = aimRotation.AlmostEquals(this.transform.rotation, this.maxAngle);
		}
		if (!this.isShot && aimed && this._ps)
		{
			aimPoint.y += this.upshift;
			this.JumpTo(aimPoint);
		}
	}

	private void Remove()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
	private void Aim()
	{
		if (this.isShot)
			return;

		GameObject[] gops = GameObject.FindGameObjectsWithTag("Player");
		// Starting from minShotDist means players at or beyond that distance are never chosen, and
		// if none qualify the previous target is kept.
		float nearestDistance = this.minShotDist;
		GameObject nearest = null;
		for (int index = 0; index < gops.Length; ++index)
		{
			if (gops[index] != this)
			{
				GameObject player = gops[index];
				Vector3 toPlayer = player.transform.position - this.transform.position;
				if (toPlayer.magnitude < nearestDistance)
				{
					if (player == null)
						continue;
					nearest = player;
					nearestDistance = toPlayer.magnitude;
				}
			}
		}
		if (nearest)
			this._ps = nearest;
		this.Invoke("Aim", 1f);
	}

	private void OnCollisionEnter(Collision col)
	{
		if (!this.isShot || (this._dead))
			return;
		if (this.objsToDisable != null && this.objsToDisable.Length > 0)
		{
			for (int index = 0; index < this.objsToDisable.Length; ++index)
				this.objsToDisable[index].SetActive(false);
		}
		this._dead = true;
	}
}
