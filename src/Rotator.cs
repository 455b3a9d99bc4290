/*
 * Spins a physics body about one world axis by adding torque each frame, scaled by speed and frame
 * time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public enum Axis
	{
		X, Y, Z
	}
	
	public Axis axis;
	public float speed;
	
	private Rigidbody rigidbody;
	
	// Use this for initialization
	void Start () 
	{
		rigidbody = GetComponent<Rigidbody>();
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
        // Torque adds angular velocity each frame, so the spin keeps building until angular drag
        // or the body's angular speed limit holds it.
        rigidbody.AddTorque(rot.x, rot.y, rot.z, ForceMode.Force);
    }
}
