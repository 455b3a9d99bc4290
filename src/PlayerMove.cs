/*
 * Drives an auto-running player. Update reads input, tracks idle time and jump state, and turns
 * the camera-relative direction into a target point. FixedUpdate hands that point to
 * CharacterMotor along with acceleration, turning and a speed cap. FixedUpdate also refreshes the
 * grounded flag through floor raycasts, which handle slope sliding, bouncing on enemies and being
 * carried by moving platforms. A count tracks the single held ball: ThrowBall spends it and
 * GiveBall refills it, and the camera's ball model, animator layers and uzi object follow that
 * count. SpeedBonus and StopTheWheels let other objects change the run.
 */
using UnityEngine;


[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(DealDamage))]
[RequireComponent(typeof(AudioSource))]
public class PlayerMove : MonoBehaviour {
    public bool sidescroller;
    public GameObject wBall;


    protected CameraFPS _mainCam;

    public Transform floorChecks;
    public Animator animator;

    //Movement
    public float accel=70;
    public float airAccel = 18;
    public float decel=7.6f;
    public float airDecel=1.1f;
    [Range(0, 5)]
    public float rotateSpeed=.7f;
    [Range(0, 5)]
    public float airRotateSpeed=.4f;
    public float maxSpeed=9;
    public float slopeLimit=40;
    public float slideAmount=35;
    public float movingPlatformFriction = 7.7f;

    //Jumping
    public Vector3 jumpForce = new Vector3(0, 13, 0);
    public Vector3 secondJumpForce = new Vector3(0, 13, 0);
    public Vector3 thirdJumpForce = new Vector3(0, 13, 0);
    public AudioClip jumpSound;
    public AudioClip landSound;
    public float jumpDelay = 0.1f;
    public float jumpLeniancy = 0.17f;
    [HideInInspector]
    public int onEnemyBounce;
    /// <summary>
    /// Index of the jump in a chain, from 0 to 2, selecting jumpForce, secondJumpForce or
    /// thirdJumpForce.
    /// </summary>
    int onJump;
    public bool grounded;
    Transform[] floorCheckers;

    //Input
    Quaternion screenMovementSpace;
    /// <summary>
    /// Time Jump was pressed while airborne; a landing within jumpLeniancy seconds of it still
    /// triggers the jump.
    /// </summary>
    float airPressTime;
    /// <summary>
    /// Seconds spent on the ground since the last landing, or 0 while airborne.
    /// </summary>
    float groundedCount;
    float curAccel;
    float curDecel;
    float curRotateSpeed;
    float slope;
    Vector3 direction;
    Vector3 moveDirection;
    Vector3 screenMovementForward;
    Vector3 screenMovementRight;
    Vector3 movingObjSpeed;

    //Scripts to be informed by this script
    CharacterMotor characterMotor;
    RunnerEnemyAI enemyAI;
    DealDamage dealDamage;
    Rigidbody _r;

    public float throwForce = 500;

    protected float _throwTime;

    /// <summary>
    /// Starts at 1. ThrowBall lowers it to 0 and GiveBall sets it back to 1, so it works as a
    /// held-ball flag.
    /// </summary>
    protected int _ballCnt = 1;
    protected BallType _ballType;

    public Transform handTransform;

    /// <summary>
    /// Last time the player was moving fast enough or was not auto-running; Update kills the player
    /// when this grows too old.
    /// </summary>
    float _lastMoveTime;

    //------------------------------
    void Awake()
    {
        _r = GetComponent<Rigidbody>();
        //Find all the raycast spots which will check if the player is grounded
        if (!floorChecks)
        {
            floorChecks = new GameObject().transform;
            floorChecks.name = "FloorChecks";
            floorChecks.parent = transform;
            floorChecks.position = transform.position;
            GameObject lf = new GameObject();
            lf.name = "Check1";
            lf.transform.parent = floorChecks;
            lf.transform.position = transform.position;
            Debug.LogWarning("No 'floorChecks' assigned to PlayerMove script, so a single floorcheck has been created", floorChecks);
        }
        //Error detection: is false if the player object does not have the player tag -
        if (transform.tag != "Player")
        {
            transform.tag = "Player";
            Debug.LogWarning("PlayerMove script assigned to object without the tag 'Player', tag has been assigned automatically", transform);
        }
        dealDamage = GetComponent<DealDamage>();
        characterMotor = GetComponent<CharacterMotor>();

        //Register Floorchecks into array
        floorCheckers = new Transform[floorChecks.childCount];
        for (int i = 0; i < floorCheckers.Length; i++)
        {
            floorCheckers[i] = floorChecks.GetChild(i);
        }
    }

    void Start()
    {
        _lastMoveTime = Time.time;
        _uzi = GameController.gameController.isUzi;
        _mainCam = GameController.gameController.cam;

        print("Spawn Shadow");

        _ballType = GameController.gameController.ballType;

        if (OH.oh.shadowRunner)
        {
            Instantiate(OH.oh.shadowRunner);
        }


        ShowBall();
        // Short delay before the first throw is allowed.
        _throwTime = Time.time + 0.1f;
    }

    /// <summary>
    /// Copies the mesh and material of the current ball type's prefab onto the ball model held by
    /// the camera, so the view shows the right ball.
    /// </summary>
    void ShowBall()
    {
        GameObject model = OH.oh.balls[(int)_ballType].model;
        if (GameController.gameController.cam.ball)
        {
            MeshRenderer camRenderer = GameController.gameController.cam.ball.GetComponentInChildren<MeshRenderer>();
            MeshRenderer modelRenderer = model.GetComponentInChildren<MeshRenderer>();
            camRenderer.GetComponent<MeshFilter>().sharedMesh = modelRenderer.GetComponent<MeshFilter>().sharedMesh;
            camRenderer.sharedMaterial = modelRenderer.sharedMaterial;
        }
    }

    public void Salto()
    {
        GameController.gameController.cam.Salto();
    }

    /// <summary>
    /// Returns false and changes nothing while a ball is already held; otherwise refills the count,
    /// shows the camera ball and swaps its model only if the type differs.
    /// </summary>
    public bool GiveBall(BallType ballType = BallType.BALL)
    {
        if (_ballCnt > 0)
        {
            return false;
        }
        _ballCnt = 1;

        bool changed = ballType != _ballType;
        _ballType = ballType;

        if (GameController.gameController.cam.ball)
        {
            GameController.gameController.cam.ball.SetActive(true);
        }

        if (changed)
        {
            ShowBall();
        }
        return true;
    }

    public bool hasBall
    {
        get
        {
            return _ballCnt > 0;
        }
    }

    /// <summary>
    /// Leaves a 0.7-scale copy of the held ball at the hand as a map object; the held count is not
    /// reduced.
    /// </summary>
    public void BallDrop()
    {
        if (handTransform && _ballCnt > 0)
        {
            GameObject go = Instantiate(OH.oh.balls[(int)_ballType].model, handTransform.position, Quaternion.identity);
            go.GetComponent<BallBase>().isMapObject = true;
            go.transform.localScale = Vector3.one * 0.7f;
        }
    }

    /// <summary>
    /// Spawns the ball 1.5 units ahead and 1 unit up, then pushes it along the aim lifted by 0.3
    /// upward: with aim (0,0,1) and throwForce 500 the force is (0,150,500). A throw starts a
    /// 2-second cooldown.
    /// </summary>
    void ThrowBall()
    {
        if (_throwTime > Time.time)
        {
            return;
        }
        if (_ballCnt <= 0)
        {
            return;
        }
        GameObject go = Instantiate(OH.oh.balls[(int)_ballType].model, transform.position + transform.forward * 1.5f + Vector3.up * 1, Quaternion.identity);
        Rigidbody gor = go.GetComponentInChildren<Rigidbody>();
        Transform camTransform = GameController.gameController.cam.cameraTransform;
        Vector3 aim;
        // Auto-aim within 30 is used only when the game controller's ball type is BALL; other
        // types fly straight along the camera.
        if (GameController.gameController.ballType == BallType.BALL)
        {
            aim = GameController.AutoAim(camTransform.position, camTransform.forward, 30);
        }
        else
        {
            aim = camTransform.forward;
        }
        gor.AddForce((aim + Vector3.up * 0.3f) * throwForce);
        _throwTime = Time.time + 2f;
        _ballCnt--;
        if (GameController.gameController.cam.ball)
        {
            GameController.gameController.cam.ball.SetActive(false);
        }

        GameController.gameController.cam.anim.SetTrigger("Throw");
    }


    void Update()
    {
        // A zero time step means the game is paused, so no input or timers run.
        if (Time.deltaTime <= 0) { return; }
        if (GameController.gameController.complete)
        {
            return;
        }

        // While running, horizontal speed must exceed half of maxSpeed (4.5 with the default 9) at
        // least once every stopDieTime seconds, or health is set to 0.
        Vector3 flatVelocity = _r.velocity;
        flatVelocity.y = 0;
        if (flatVelocity.magnitude > maxSpeed * 0.5f){
            _lastMoveTime = Time.time;
        }
        if (!_isRun)
        {
            _lastMoveTime = Time.time;
        }
        if (_lastMoveTime + GameController.gameController.stopDieTime < Time.time)
        {
            GetComponent<Health>().currentHealth = 0;
            return;
        }


        //-----------------------calculations-----------------------
        JumpCalculations();

        //Decide the acceleration based if the player is grounded
        curAccel = grounded ? accel : airAccel;
        curDecel = grounded ? decel : airDecel;
        curRotateSpeed = grounded ? rotateSpeed : airRotateSpeed;

        screenMovementSpace = _mainCam.ScreenSpace();

        //Forwards and right will vary based if the camera is angled to the player
        screenMovementForward = screenMovementSpace * Vector3.forward;
        screenMovementRight = screenMovementSpace * Vector3.right;

        // While running, forward input is always 1 and only the horizontal axis steers; once
        // stopped, both are 0.
        float hori;
        if (_isRun)
        {
            hori = RunnerInput.input.GetAxisRaw("Horizontal");
        }
        else
        {
            hori = 0;
        }

        float vert;
        if (_isRun)
        {
            vert = 1;
        }

        else
        {
            vert = 0;
        }

        if (RunnerInput.input.GetButtonDown("Fire1"))
        {
            ThrowBall();
        }

        //Worldspace direction of the player

        if (!sidescroller)
        {
            // Forward and right come from the camera's screen space, so steering follows where the
            // camera faces.
            direction = screenMovementForward * vert + screenMovementRight * (hori);
        }
        else
        {
            direction = Vector3.right * (hori);
        }


        // A world point one direction ahead of the player, used by FixedUpdate as the motor's
        // target.
        moveDirection = transform.position + direction;
    }

    protected float speedBonus;
    protected float speedBonusTime;

    /// <summary>
    /// Replaces any earlier bonus. A positive speed raises the cap, and a negative one becomes the
    /// deceleration in FixedUpdate.
    /// </summary>
    public void SpeedBonus(float speed, float time)
    {
        speedBonusTime = Time.time + time;
        speedBonus = speed;
    }

    bool _isRun = true;

    /// <summary>
    /// Halts the auto-run; the next grounded jump starts it again.
    /// </summary>
    public void StopTheWheels()
    {
        _isRun = false;
    }

    protected float _nextHit;

    bool _uzi;

    void FixedUpdate()
    {
        // Grounded is refreshed here and read by the next Update for acceleration and jumping.
        grounded = IsGrounded();

        //Move
        //This script is what actually handles the movement, including movement on slopes and movingplatforms
        characterMotor.MoveTo(moveDirection, curAccel, 0.7f, true);

        if (rotateSpeed != 0 && direction.magnitude != 0)
        {
            characterMotor.RotateToDirection(moveDirection, curRotateSpeed * 5, true);
        }
        // An expired bonus adds nothing. A negative one, such as SpeedBonus(-5, 2), sets
        // deceleration to 5 for 2 seconds, and a positive 20 lifts the cap from 9 to 29.
        float sb = speedBonus;
        if (speedBonusTime < Time.time)
        {
            sb = 0;
        }
        else if (sb < 0)
        {
            curDecel = Mathf.Abs(sb);
            sb = 0;
        }

        // Speed from a moving platform is added to the cap, so being carried does not count as
        // overspeed.
        characterMotor.ManageSpeed(curDecel, maxSpeed + movingObjSpeed.magnitude + sb, true);

        //Animation
        if (animator)
        {
            animator.SetFloat("DistanceToTarget", characterMotor.DistanceToTarget);
            animator.SetBool("Grounded", grounded);
            animator.SetFloat("YVelocity", _r.velocity.y);
        }

        // True when the uzi is enabled and the throw cooldown ends within 0.7 seconds.
        bool uziReady = _uzi && _throwTime < Time.time + 0.7f;
        if (GameController.gameController.cam.anim && GameController.gameController.cam.anim.isActiveAndEnabled)
        {
            GameController.gameController.cam.anim.SetBool("Grounded", grounded);
            // Layer 1 weighs fully only with no ball and no ready uzi; layer 2 only with no ball
            // and a ready uzi.
            GameController.gameController.cam.anim.SetLayerWeight(1, uziReady || _ballCnt > 0 ? 0f : 1f);
            GameController.gameController.cam.anim.SetLayerWeight(2, _ballCnt == 0 && uziReady ? 1f : 0f);
            GameController.gameController.cam.anim.SetFloat("YVelocity", _r.velocity.y);
        }

        GameController.gameController.cam.uzi.SetActive(_ballCnt == 0 && uziReady);
    }

    /// <summary>
    /// Plays the camera's hit animation when something lies within 2 units in front of the camera,
    /// at most once every 2 seconds and not while the uzi is in hand.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (_nextHit > Time.time)
        {
            return;
        }
        bool uziInHand = _uzi && !(_ballCnt > 0);
        if (!uziInHand && GameController.gameController.cam.anim)
        {
            CameraFPS cam = GameController.gameController.cam;
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, 2))
            {
                GameController.gameController.cam.anim.SetTrigger("Hit");
                _nextHit = Time.time + 2f;
            }
        }
    }

    // Make sure we are really standing on a straight platform
    // Not on the underside of one and not falling down from it either!
    void OnCollisionStay(Collision other)
    {
        // Only untagged surfaces while grounded are handled; tagged objects such as platforms or
        // enemies keep their own motion.
        if (other.collider.tag != "Untagged" || !grounded)
        {
            return;
        }
        // If we are standing still, make sure we are not on a slope,
        // because we would  slide down
        if (direction.magnitude == 0 && slope < slopeLimit)
        {
            //Stops character from bouncing around too much
            if (_r.velocity.magnitude < 2)
            {
                _r.velocity = Vector3.zero;
            }
        }
    }

    //Ground check - takes in to account the radius of the player.
    public bool IsGrounded()
    {
        float height = GetComponent<Collider>().bounds.extents.y;

        foreach (Transform location in floorCheckers)
        {
            RaycastHit playerHit;
            if (Physics.Raycast(location.position, Vector3.down, out playerHit, height + 0.05f))
            {
                Collider collider = playerHit.transform.GetComponent<Collider>();
                if (collider && !collider.isTrigger)
                {
                    //Slope calculation
                    slope = Vector3.Angle(playerHit.normal, Vector3.up);
                    // Steeper than slopeLimit pushes down with slideAmount each physics step,
                    // except on Pushable objects.
                    if (slope > slopeLimit && playerHit.transform.tag!="Pushable")
                    {
                        //Applies a constant force downward to cause the player to slide
                        Vector3 slideDir = new Vector3(0, -slideAmount, 0);
                        _r.AddForce(slideDir, ForceMode.Force);
                    }
                    //Bounce off enemy when falling
                    if (playerHit.transform.tag == "Enemy" && _r.velocity.y < 0)
                    {
                        enemyAI = playerHit.transform.GetComponent<RunnerEnemyAI>();
                        enemyAI.BouncedOn();

                        ++onEnemyBounce;
                        dealDamage.Attack(playerHit.transform.gameObject, 1, 0, 0);
                    }
                    else
                    {
                        onEnemyBounce = 0;
                    }

                    // Carries the player with the platform's horizontal velocity: 3 units per
                    // second times 7.7 times a 0.02 step adds about 0.46 per step.
                    if (playerHit.transform.tag == "MovingPlatform" || playerHit.transform.tag == "Pushable")
                    {
                        movingObjSpeed = playerHit.transform.GetComponent<Rigidbody>().velocity;
                        movingObjSpeed.y = 0;
                        _r.AddForce(movingObjSpeed * movingPlatformFriction * Time.fixedDeltaTime, ForceMode.VelocityChange);
                    }
                    else
                    {
                        movingObjSpeed = Vector3.zero;
                    }
                    return true;
                }
            }
        }
        movingObjSpeed = Vector3.zero;
        return false;
    }


    void JumpCalculations()
    {
        //Keeps track of how long the player has been grounded
        //When no ground, it is 0
        groundedCount = grounded ? groundedCount += Time.deltaTime : 0;

        //Play a landing sound effect when close to the ground and falling.
        if (groundedCount < .25 && groundedCount != 0 && GetComponent<AudioSource>().isPlaying == false && landSound)
        {
            if (_r.velocity.y < 1)
            {
                GetComponent<AudioSource>().volume = Mathf.Abs(_r.velocity.y) / 40;
                GetComponent<AudioSource>().clip = landSound;
                GetComponent<AudioSource>().Play();
            }
        }

        // An airborne press is remembered so it can still fire on landing.
        if (RunnerInput.input.GetButtonDown("Jump") && !grounded)
        {
            airPressTime = Time.time;
        }
        if (grounded && slope < slopeLimit)
        {
            if (RunnerInput.input.GetButtonDown("Jump") ||
                airPressTime + jumpLeniancy > Time.time)
            {
                // Jumping again within jumpDelay of landing advances the chain, capped at the
                // third jump. A longer stay on the ground restarts it at 0.
                onJump = groundedCount < jumpDelay ? Mathf.Min(2, onJump + 1) : 0;

                if (!_isRun)
                {
                    // When stopped, the jump is a forward push of 5 instead, and running resumes.
                    Jump(Vector3.forward * 5);
                }
                else if (onJump == 0)
                {
                    Jump(jumpForce);
                }
                else if (onJump == 1)
                {
                    Jump(secondJumpForce);
                }
                else if (onJump == 2)
                {
                    Jump(thirdJumpForce);
                }
                _isRun = true;
                if (GameController.gameController.cam.anim)
                {
                    GameController.gameController.cam.anim.SetTrigger("Jump");
                }
            }
        }
    }

    //Apply jumping force
    public void Jump(Vector3 jumpVelocity)
    {
        if (jumpSound)
        {
            GetComponent<AudioSource>().volume = 1;
            GetComponent<AudioSource>().clip = jumpSound;
            GetComponent<AudioSource>().Play();
        }
        _r.velocity = new Vector3(_r.velocity.x, 0, _r.velocity.z);
        _r.AddRelativeForce(jumpVelocity, ForceMode.Impulse);
        airPressTime = 0;
    }
}
