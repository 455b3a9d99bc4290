/*
 * Plays an optional sound at this object and stops the player's wheels the first time a collider
 * tagged "Player" enters this trigger.
 */
using UnityEngine;

public class StopTrigger : MonoBehaviour
{
	public AudioClip collectSound;
	
	public GameObject go;
	private bool collected;

	public float speedGain = 20f;
	public float speedTime = 2f;
	
	private void Awake ()
	{

	}
	
	private void Start ()
	{

	}
	
	private void Update ()
	{

	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (collected)
			return;
			
		if (other.tag == "Player")
		{
			if (collectSound)
				AudioSource.PlayClipAtPoint(collectSound, transform.position);
					
			PlayerMove pm = other.GetComponent<PlayerMove>();
			pm.StopTheWheels();

			// Latching this flag makes every later entry return early, so the trigger fires once.
			collected = true;	
		}
	}
}
