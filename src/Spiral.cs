/*
 * Swings the rot object about its local y when the player enters the trigger. It turns toward y
 * -90 at hitSpeed, waits reloadTime, then turns back toward its start at reloadSpeed; only after
 * that can it fire again.
 */
using UnityEngine;
using System.Collections;

public class Spiral : MonoBehaviour {

	public GameObject rot;
	public float reloadTime = 5.0f;
	public float hitSpeed = 2.0f;
	public float reloadSpeed = 1.0f;
	Vector3 FinalEulerAngles;
	Vector3 initial;

	protected bool _once =false;

	void Start () 
	{
		FinalEulerAngles = rot.transform.localEulerAngles;
		FinalEulerAngles.y = -90;
		initial = rot.transform.localEulerAngles;
	}
	
	void Update () 
	{
	}
	void OnTriggerEnter (Collider other)
	{
		if (other.tag != "Player")
			return;
		if (_once) 
			return;
		_once = true;
		StartCoroutine(_RotHit());
	}

	IEnumerator _RotHit ()
	{
		// swing is -90, so the hit step lowers y each frame and the return step raises it.
		var swing = FinalEulerAngles.y;
		// Stops within 10 degrees of -90: from a start of 0 it halts near -80.
		while(Mathf.DeltaAngle(FinalEulerAngles.y,rot.transform.localEulerAngles.y)>10)
		{
			var angles = rot.transform.localEulerAngles;
			angles.y += swing*Time.deltaTime*hitSpeed;
			rot.transform.localEulerAngles = angles;
			yield return 1;
		}
		yield return new WaitForSeconds(reloadTime);
		// From about -80 with a start of 0, it halts near -10.
		while(Mathf.DeltaAngle(rot.transform.localEulerAngles.y,initial.y)>10)
		{
			var angles = rot.transform.localEulerAngles;
			angles.y -= swing*Time.deltaTime*reloadSpeed;
			rot.transform.localEulerAngles = angles;
			yield return 1;
		}
		_once = false;
	}
}
