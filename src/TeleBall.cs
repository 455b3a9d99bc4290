/*
 * A thrown teleport ball. On its first collision with anything not belonging to the player, it
 * damages an enemy it hits, moves the player's root to the ball, gives the player a teleport ball
 * back, spawns a world effect and a screen effect attached to the camera, and destroys itself.
 * Ball copies placed on the map ignore collisions.
 */
using UnityEngine;

public class TeleBall : BallBase {
	public GameObject effect;
	public GameObject screenEffectPrefab;
	
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	protected override BallType GetBallType()
	{
		return BallType.TELEPORT;
	}

	void OnCollisionEnter(Collision col)
	{
		if (isMapObject) {
			return;	
		}
		if(col.transform.root.tag == "Player"){return;}
		if(col.gameObject.tag == "Enemy"){
			Attack(col.gameObject,damage,1,10);
		}
		GameController.gameController.player.transform.root.position = transform.position;
		GameController.gameController.playerScript.GiveBall(BallType.TELEPORT);
		Instantiate(effect,transform.position,Quaternion.identity);
		GameObject g = Instantiate(screenEffectPrefab,transform.position,Quaternion.identity);
		g.transform.parent = GameController.gameController.cam.transform;
		g.transform.localPosition = Vector3.zero;
		Destroy(gameObject);
	}
}
