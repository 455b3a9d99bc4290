/*
 * Turns the transform about one local axis at speed degrees per second each frame, without using
 * physics.
 */
using UnityEngine;

public class KinematicRotator : MonoBehaviour {

	public enum Axis
	{
		X, Y, Z
	}
	
	public Axis axis;
	public float speed;
	
	private Rigidbody rigidbody;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 rot = Vector3.zero;
		
		switch (axis) {
		case Axis.X: rot.x ++;break;
		case Axis.Y: rot.y ++;break;
		case Axis.Z: rot.z ++;break;
		}
		
		rot = rot * Time.deltaTime * speed;

		transform.Rotate (rot);
	}
}
