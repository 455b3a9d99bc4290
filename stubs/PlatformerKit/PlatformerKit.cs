// Stand-in for the physics platformer kit's CharacterMotor, DealDamage, TriggerParent and
// MoveToPoints, written from their callers PlayerMove and RunnerEnemyAI.
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CharacterMotor : MonoBehaviour {
	public float DistanceToTarget;
	Rigidbody _r;
	bool _moved;

	void Awake() {
		_r = GetComponent<Rigidbody>();
	}

	Vector3 Flat(Vector3 v, bool ignoreY) {
		if (ignoreY) {
			v.y = 0;
		}
		return v;
	}

	// Pushes toward the world point; true once within stopDistance.
	public bool MoveTo(Vector3 destination, float acceleration, float stopDistance, bool ignoreY) {
		Vector3 dir = Flat(destination - transform.position, ignoreY);
		DistanceToTarget = dir.magnitude;
		if (DistanceToTarget <= stopDistance) {
			return true;
		}
		_r.AddForce(dir.normalized * acceleration * Time.deltaTime, ForceMode.VelocityChange);
		_moved = true;
		return false;
	}

	public void RotateToDirection(Vector3 lookDir, float turnSpeed, bool ignoreY) {
		Turn(Flat(lookDir - transform.position, ignoreY), turnSpeed);
	}

	public void RotateToVelocity(float turnSpeed, bool ignoreY) {
		Turn(Flat(_r.velocity, ignoreY), turnSpeed);
	}

	void Turn(Vector3 dir, float turnSpeed) {
		if (dir.magnitude < 0.01f) {
			return;
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), turnSpeed * Time.deltaTime);
	}

	// Brakes when no MoveTo pushed since the last call, and keeps the speed under maxSpeed.
	public void ManageSpeed(float deceleration, float maxSpeed, bool ignoreY) {
		Vector3 v = Flat(_r.velocity, ignoreY);
		Vector3 keep = _r.velocity - v;
		if (!_moved) {
			v = v * Mathf.Max(0, 1 - deceleration * Time.deltaTime);
		}
		_moved = false;
		if (v.magnitude > maxSpeed) {
			v = v.normalized * maxSpeed;
		}
		_r.velocity = v + keep;
	}
}

public class DealDamage : MonoBehaviour {
	// Pushes the victim away and up, and takes dmg off its Health unless it is flashing.
	public void Attack(GameObject victim, int dmg, float pushHeight, float pushForce) {
		Rigidbody r = victim.GetComponent<Rigidbody>();
		if (r && !r.isKinematic) {
			Vector3 dir = victim.transform.position - transform.position;
			dir.y = pushHeight * 0.1f;
			r.velocity = Vector3.zero;
			r.AddForce(dir.normalized * pushForce, ForceMode.VelocityChange);
			r.AddForce(Vector3.up * pushHeight, ForceMode.VelocityChange);
		}
		Health health = victim.GetComponent<Health>();
		if (health && !health.flashing) {
			health.currentHealth -= dmg;
		}
	}
}

// On a trigger child: tells its parent script what Player-tagged object is inside.
public class TriggerParent : MonoBehaviour {
	public GameObject hitObject;

	// A destroyed object compares equal to null, so it stops counting without an exit.
	public bool collided {
		get {
			return hitObject != null;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			hitObject = other.gameObject;
		}
	}

	void OnTriggerStay(Collider other) {
		OnTriggerEnter(other);
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject == hitObject) {
			hitObject = null;
		}
	}
}

// Patrol along points; here it is only switched on and off.
public class MoveToPoints : MonoBehaviour {
}
