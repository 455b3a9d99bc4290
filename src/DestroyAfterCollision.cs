/*
 * Schedules its object's destruction timeToDestroy seconds after a collision.
 */
using UnityEngine;

public class DestroyAfterCollision : MonoBehaviour
{
	public float timeToDestroy = 3f;

	private void OnCollisionEnter(Collision col)
	{
		Object.Destroy(this.gameObject, this.timeToDestroy);
	}
}
