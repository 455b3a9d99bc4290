/*
 * Swings the object like a pendulum about its local x axis, following a sine of amp degrees either
 * side.
 */
using UnityEngine;

public class Mayatnik : MonoBehaviour {

	public float offset;
	public float speed = 5;
	public float amp = 30;
	/// <summary>
	/// Holds last frame's angle; rotating by the difference keeps the total turn equal to the
	/// current sine value.
	/// </summary>
	float prew = 0;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		var newa = Mathf.Sin ( offset + Time.time * speed ) * amp;
		var delta = newa - prew;
		prew = newa;
		transform.Rotate(Vector3.right, delta, Space.Self);
	}
}
