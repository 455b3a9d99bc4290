/*
 * Handles a ball that damages and knocks back Enemy-tagged objects it collides with and that a
 * player can pick up. Trigger contact with the player counts only after delayTime has passed since
 * Start. It then asks the game controller's player script to take the ball and destroys the ball
 * only if that call returns true.
 */
using UnityEngine;

public class BallBase : MonoBehaviour
{
	public int damage = 10;
	protected float startTime;
	public bool isMapObject;
	public float delayTime = 1f;

	private void Start()
	{
		this.startTime = Time.time;
	}

	/// <summary>
	/// Velocity is zeroed first so the push replaces the victim's motion instead of adding to it.
	/// Kinematic bodies get no push but can still lose health.
	/// </summary>
	public void Attack(GameObject victim, int dmg, float pushHeight, float pushForce)
	{
		Health health = victim.GetComponent<Health>();
		Vector3 direction = (victim.transform.position - this.transform.position);
		direction.y = 0f;
		direction.y = pushHeight * 0.1f;
		if (victim.GetComponent<Rigidbody>() && !victim.GetComponent<Rigidbody>().isKinematic)
		{
			victim.GetComponent<Rigidbody>().velocity = Vector3.zero;
			victim.GetComponent<Rigidbody>().AddForce(direction.normalized * pushForce, ForceMode.VelocityChange);
			victim.GetComponent<Rigidbody>().AddForce(Vector3.up * pushHeight, ForceMode.VelocityChange);
		}
		if (health == null || health.flashing)
			return;
		health.currentHealth -= dmg;
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Player")
			return;
		if (col.gameObject.tag != "Enemy")
			return;
		this.Attack(col.gameObject, this.damage, 1f, 10f);
	}

	protected virtual BallType GetBallType()
	{
		return BallType.BALL;
	}

	/// <summary>
	/// Forwarding lets a player already standing in the trigger collect the ball as soon as the
	/// delay ends.
	/// </summary>
	protected void OnTriggerStay(Collider other)
	{
		this.OnTriggerEnter(other);
	}

	protected void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player" || this.startTime + this.delayTime > Time.time || GameController.gameController.complete)
			return;
		if (GameController.gameController.playerScript.GiveBall(this.GetBallType()))
			UnityEngine.Object.Destroy(this.gameObject);
	}
}
