using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(DealDamage))]
public class RunnerEnemyAI : MonoBehaviour 
{
	/// <summary>
	/// Chases whatever is in the sight trigger and attacks whatever is in the attack trigger.
	/// </summary>
	public GameObject sightBounds;					//Trigger object assigned here, allows enemy to see player

	public GameObject attackBounds;					//Trigger object assigned here, allows enemy to deal damage
	
	public float acceleration = 35;					//Speed of acceleration
	public float deceleration = 8;					//Speed of deceleration
	public float rotateSpeed = 0.7f;				//Speed of rotation
	public float speedLimit = 10f;					//Max speed
	
	public Vector3 bounceForce = new Vector3(0f, 13f, 0f);	//Force at which enemy gets bounced when stomped by player
	public float pushForce = 10;					//Force at which AI pushes player while attacking
	public float pushHeight = 7f;					//Height that player is pushed into air while attacking

	public int attackDmg = 1;						//Amount of damage done to player by AI

	public bool chase = true;						//Does AI chase player
	

	public bool ignoreY = true;						//Keep movement aligned with horizontal plain
	
	public float chaseStopDistance = 0.7f;			//Distance at which AI stops closing in to player
	public float chaseStopDistanceMax = 70f;		//Max distance at which AI can see player

	public Animator animatorController;				//Animation

	public AudioClip bounceSound;

	public MoveToPoints moveToPointsScript;			//Move to points script, for Patrol path points if AI loses sight of player

	private TriggerParent sightTrigger;				//Store 'TriggerParent' script of object assigned to sightBounds
	private TriggerParent attackTrigger;			//Store 'TriggerParent' script of object assigned to attackBounds
	private PlayerMove playerMove;					



	private CharacterMotor characterMotor;			//'CharcterMotor' script, shared with all enemies, handles movement and rotation

	private DealDamage dealDamage;					//'DealDamage' script allows AI to damage player

	private Transform tr;							//Relevent player transform, if player is in sightBounds this contains transform
	
	void Awake () 
	{
		characterMotor = GetComponent<CharacterMotor>();
		dealDamage = GetComponent<DealDamage>();

		//If object is not set to Enemy tag, do it for it, then warn user
		if (tag != "Enemy")
		{
            tag = "Enemy";
			Debug.LogWarning("'EnemyAI' script attached to object without 'Enemy' tag, it has been assign automatically", transform);
		}

		//Tries to access the TriggerParent script attached to 'SightBounds'
		if ( sightBounds)
		{

			sightTrigger = sightBounds.GetComponent<TriggerParent>();
			if (!sightTrigger)
			{
				Debug.LogError("'TriggerParent' script needs attaching to enemy 'SightBounds'", sightBounds);

			}

		}

		//If no 'SightBounds' was assigned warn user
		if (!sightBounds)
		{
			Debug.LogWarning("Assign a trigger with 'TriggerParent' script attached, to 'SightBounds' or enemy will not be able to see" , transform);
		}

		//Tries to access the 'TriggerParent' script attached to 'AttackBounds'
		if (attackBounds)
		{
			attackTrigger = attackBounds.GetComponent<TriggerParent>();
			if (!attackTrigger)
			{
				Debug.LogError("'TriggerParent' script needs attaching to enemy 'attackBounds'", attackBounds);
			}
		}
		else
		{
			//Warn user that no 'attackBounds' was assigned
			Debug.LogWarning("Assign a trigger with 'TriggerParent' script attached, to 'AttackBounds' or enemy will not be able to attack" , transform);
		}
	}
	
	void Update () 
	{
		//If enemy can chase and the 'sightTrigger' script was assigned and it has collided with another object then
		if (sightTrigger && sightTrigger.collided && chase)
		{
			//......assign the transform of the object that has entered the 'sightBounds' trigger to store as 'tr'
			tr = sightTrigger.hitObject.transform;
		   
		}

		//If 'attackTrigger' was assinged and has collided with an object then
		if (attackTrigger && attackTrigger.collided)
		{
			//......damage the object that has entered 'attackTrigger' and pass stored damage/push variables to attack
			

			dealDamage.Attack(attackTrigger.hitObject, attackDmg, pushHeight, pushForce);
			
			
			//Trigger animation if assinged, told to stay attacking until attackTrigger loses collision
			if (animatorController)
			{
				animatorController.SetBool("Attacking", true);
			}
		}
		//Else if the attackTrigger has stopped colliding stop attack animation
		else if (animatorController)
		{
			animatorController.SetBool("Attacking", false);
		}
	}

	/// <summary>
	/// Pushes toward destination and returns true once within stopDistance; below speedLimit it
	/// adds acceleration each step.
	/// </summary>
	public bool MoveTo(Vector3 destination, float acceleration, float stopDistance, bool ignoreY)
	{
	    var velocity = destination - transform.position;
        if (ignoreY)
        {
            velocity.y = 0;
        }

	    var v = GetComponent<Rigidbody>().velocity;
        if (ignoreY)
        {
            v.y = 0f;
        }
	    var distance = velocity.magnitude;

	    // Brakes when close, measured against the acceleration value, and facing more than 30
	    // degrees off the target, so the enemy does not overshoot while turning.
	    if ( distance <  acceleration && Vector3.Angle(velocity, transform.forward) > 30 )
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * - deceleration * Time.deltaTime, ForceMode.VelocityChange);
        }

        if (distance <= stopDistance)
	    {
	        return true;
	    }

        if (v.magnitude < speedLimit)
        {
            GetComponent<Rigidbody>().AddForce(velocity.normalized * acceleration * Time.deltaTime, ForceMode.VelocityChange);
        }
        return false;
	}

    void FixedUpdate()
    {
	    //If tr was assigned a player transform
	    if (tr)
	    {
	        MoveTo(tr.position, acceleration, chaseStopDistance, ignoreY);
	        // The target is dropped once more than chaseStopDistanceMax away, so the enemy returns
	        // to patrol.
	        if ((tr.position - transform.position).magnitude > chaseStopDistanceMax)
	            tr = null;

				//Trigger moving animation, if one is assigned
	        if (animatorController)
	        {
	            animatorController.SetBool("Moving", true);
	        }

				//If moveToPointsScript was assigned disable it, MoveToPoints script will cancel any movement before enemy has chance to move
	        if (moveToPointsScript)
	        {
	            moveToPointsScript.enabled = false;
	        }

				//Feed autoRotate into characterMotors RotateToVelocity function, with ignoreY parameter
	        characterMotor.RotateToVelocity(rotateSpeed, ignoreY);
	    }
	    else //If enemy doesn't have a target to chase then ...
	    {
			//Manage speed to be under set speed limit via deceleration
	        characterMotor.ManageSpeed(deceleration, speedLimit, ignoreY);

			//Trigger moving animation, if one is assigned
	        if (animatorController)
	        {
				//If our velocity is 0 then notify animatorController
				if (GetComponent<Rigidbody>().velocity.magnitude < 0.1)
	            {
					//Trigger animator with idle
	                animatorController.SetBool("Moving", false);
	            }
	        }

			//Re-enable movetoPoints 
	        if (moveToPointsScript)
	        {
	            moveToPointsScript.enabled = true;
	        }

	        //Feed autoRotate into characterMotors RotateToVelocity function, with ignoreY parameter
	        characterMotor.RotateToVelocity(rotateSpeed, ignoreY);
	    }
    }

	public void BouncedOn()
	{
	    if (!playerMove)
	    {
	        // Throws if no Player-tagged object exists.
	        playerMove = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
	    }

		if (bounceSound)
		{
			AudioSource.PlayClipAtPoint(bounceSound, transform.position);
		}
		//If playerMove was assigned a move script bounce it
		if (playerMove)
		{
			// Each onEnemyBounce step adds 1.5 units of upward jump to bounceForce.
			Vector3 onenemy = new Vector3(0f, 1.5f, 0f) * playerMove.onEnemyBounce;
			playerMove.Jump(bounceForce + onenemy);
		}
		else
		{
			//Warn the user that a tagged player has attempted to bounce the enemy but no script could be found
			Debug.LogWarning("'Player' tagged object landed on enemy, but without playerMove script attached, is unable to bounce" );
		}
	}
}
