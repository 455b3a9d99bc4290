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
		// Starts a retargeting loop that runs every second until the jump.
		this.Invoke("Aim", 1f);

		if ((Object) this.audio == (Object) null)
		{
			this.audio = this.gameObject.AddComponent<AudioSource>();
			this.audio.playOnAwake = false;
		}
	}

	private void JumpTo(Vector3 aimPoint)
	{
		if (this.objsToEnable != null && this.objsToEnable.Length > 0)
		{
			for (int index = 0; index < this.objsToEnable.Length; ++index)
				this.objsToEnable[index].SetActive(true);
		}
		if ((bool)(Object) this.explosion)
			UnityEngine.Object.Instantiate((UnityEngine.Object) this.explosion, this.transform.position, this.transform.rotation);
		this.isShot = true;
		if ((bool)(Object) this.fireSound)
		{
			this.audio.clip = this.fireSound;
			this.audio.Play();
		}
		this.transform.LookAt(aimPoint);
		Rigidbody component = this.GetComponent<Rigidbody>();
		// Impulse times mass, so speed is the resulting change in velocity whatever the mass.
		component.AddForce(this.transform.forward * this.speed * component.mass, ForceMode.Impulse);
		// Removed lifeTimeAfterJump seconds after jumping, whether or not it hits anything.
		UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject, this.lifeTimeAfterJump);
	}

	private Vector3 calcAimPoint()
	{
		if (this.aimAtFloor)
			return this._ps.transform.position;
		else
			return this._ps.transform.position + this._ps.transform.forward * this.predict;
	}

	private void Update()
	{
		if (this._dead || this.isShot)
			return;
		bool flag = false;
		Vector3 aimPoint = Vector3.zero;
		if ((bool)(Object) this._ps)
		{
			aimPoint = this.calcAimPoint();
			Vector3 vector3 = aimPoint - this.transform.position;
			vector3.y = 0.0f;
			Quaternion quaternion = Quaternion.LookRotation(vector3);
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, quaternion, this.rotSpeed);
			// Jumps once the facing is within maxAngle of the target direction.
			flag = quaternion.AlmostEquals(this.transform.rotation, this.maxAngle);
		}
		if (!this.isShot && flag && (bool)(Object) this._ps)
		{
			// Raises the aim point by upshift so the jump arcs.
			aimPoint.y += this.upshift;
			this.JumpTo(aimPoint);
		}
	}

	private void Remove()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
	}
	private void Aim()
	{
		// After the jump, the loop is no longer rescheduled.
		if (this.isShot)
			return;

		GameObject[] gops = GameObject.FindGameObjectsWithTag("Player");
		// Only players closer than minShotDist count, and the nearest wins. If none is in range,
		// the previous target is kept.
		float magnitude = this.minShotDist;
		GameObject gameObject1 = null;
		for (int index = 0; index < gops.Length; ++index)
		{
			if ((Object) gops[index] != (Object) this)
			{
				GameObject player = gops[index];
				Vector3 vector3 = player.transform.position - this.transform.position;
				if ((double) vector3.magnitude < magnitude)
				{
					if ((Object) player == (Object) null)
						continue;
					gameObject1 = player;
					magnitude = vector3.magnitude;
				}
			}
		}
		if ((bool) (Object) gameObject1)
			this._ps = gameObject1;
		this.Invoke("Aim", 1f);
	}

	private void OnCollisionEnter(Collision col)
	{
		// Only the first collision after the jump disables the listed objects.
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
