/*
 * Fires the object forward on Start with a mass-scaled impulse. On any collision it turns on
 * gravity, spawns the optional explosion and disables the listed objects. It is destroyed on
 * impact if collisionDestroy is set, otherwise after liveTime seconds.
 */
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
		Rigidbody body = this.GetComponent<Rigidbody>();
		body.AddForce(this.transform.forward * this.speed * body.mass, ForceMode.Impulse);
		Object.Destroy(this.gameObject, this.liveTime);
	}

	private void OnCollisionEnter(Collision col)
	{
		this.GetComponent<Rigidbody>().useGravity = true;
		if (this.explosion)
			Object.Instantiate(this.explosion, this.transform.position, this.transform.rotation);
		if (this.objsToDisable != null && this.objsToDisable.Length > 0)
		{
			for (int index = 0; index < this.objsToDisable.Length; ++index)
				this.objsToDisable[index].SetActive(false);
		}
		if (!this.collisionDestroy)
			return;
		Object.Destroy(this.gameObject);
	}
}
