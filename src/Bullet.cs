using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float speed = 20f;
	public GameObject explosion;
	public GameObject[] objsToDisable;
	public float liveTime = 40f;
	public bool collisionDestroy;

	private void Start()
	{
		Rigidbody component = this.GetComponent<Rigidbody>();
		// Impulse times mass gives a launch velocity equal to speed.
		component.AddForce(this.transform.forward * this.speed * component.mass, ForceMode.Impulse);
		Object.Destroy((Object) this.gameObject, this.liveTime);
	}

	private void OnCollisionEnter(Collision col)
	{
		// Gravity turns on after the first hit, so the bullet drops.
		this.GetComponent<Rigidbody>().useGravity = true;
		if ((bool) (Object) this.explosion)
			Object.Instantiate((Object) this.explosion, this.transform.position, this.transform.rotation);
		if (this.objsToDisable != null && this.objsToDisable.Length > 0)
		{
			for (int index = 0; index < this.objsToDisable.Length; ++index)
				this.objsToDisable[index].SetActive(false);
		}
		// Without collisionDestroy, the bullet lasts until liveTime runs out.
		if (!this.collisionDestroy)
			return;
		Object.Destroy((Object) this.gameObject);
	}
}
