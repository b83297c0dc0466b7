/*
 * Drives the player motorbike. Update, while running, turns key and touch input into the
 * accelerate flag, boost speed, engine pitch, energy and steer; FixedUpdate turns these into
 * forward motion, falling and steering, moves the CharacterController and adds each step's travel
 * to score and distance. CalculateSpline keeps preState on the track segment just ahead of the
 * bike, and steering, wall deflection and respawn placement all read it. Hits and wall scraping
 * drain vital, and empty vital or full energy calls RaceOver; Resurrect puts the bike back on the
 * track.
 */
using UnityEngine;

public class MotorbikeSimu : MonoBehaviour {
	public delegate void PlayerDelegate();
	public static event PlayerDelegate resurrectEvent;

	public static MotorbikeSimu self;

	public LayerMask collideLayer;
	public LayerMask groundLayerMask;
	public GameState m_GameState;

	public float speed;
	public float gravity;
	/// <summary>
	/// Vertical speed, added along world up on each step; ApplyFall changes it and useGravity false
	/// zeroes it.
	/// </summary>
	private float fallSpeed;
	public float topSpeed;

	public float enginePower;
	/// <summary>
	/// Boost added to speed; Update changes it from input, but it is clamped to 0 through
	/// topAccelerateSpeed only in FixedUpdate.
	/// </summary>
	private float accelerateSpeed;
	public float topAccelerateSpeed;
	public bool m_IsAccelerate;

	public float turnSpeed;
	public float shiftSpeed;
	public float turnRadius;
	private float m_YRotation;
	private float m_YTargetRotation;

	public float steer;
	private float throttle;

	/// <summary>
	/// Counts down every frame in every state; trigger hits cost vital only once it is zero or
	/// below.
	/// </summary>
	public float invincibleTime;

	public Transform motorModel;

	private CharacterController motoController;
	public PlayerAttribute m_Attribute;
	public CharacterUtils m_CharacterUtil;

	//玩家车的索引
	public int m_CarIndex;
	//玩家角色的索引
	public int m_CharacterIndex;
	//加速发动机的音效
	public AudioSource normalSound;
	private float pitch;

	public GameObject startSplineObject;

	[HideInInspector]
	public SplineController currentRoadSplineController;
	[HideInInspector]
	public bool useGravity = true;

	public float collideWallDamage = 50f;

	/// <summary>
	/// Heading of the bike model, set in Awake and ResetPlayer; its y is eased toward zero in the
	/// air, and wall hits test it against the wall normal.
	/// </summary>
	private Vector3 forwardDirection;
	private Quaternion targetRotation;
	private Vector3 modelAngles;

	private Vector3 previousLocation;

	public float backCarInterval;
	public float backCarTime;

	public CameraAttribute cameraAttribute;

	public bool endlessMode;

	/// <summary>
	/// Last spline result: the index to search from, the point ahead and the unit track direction;
	/// created in Awake only when startSplineObject is set.
	/// </summary>
	public NextPoint preState;

	void Awake()
	{
		self = this;

		if ( startSplineObject != null )
		{
			currentRoadSplineController = startSplineObject.GetComponent<SplineController>();


			preState = new NextPoint();
			preState.nextIndex = 0;
		}

		forwardDirection = motorModel.forward;
		targetRotation = motorModel.rotation;
		modelAngles = motorModel.localEulerAngles;

		previousLocation = transform.position;
		backCarTime = 5f;
	}

	void Start()
	{
		m_CharacterIndex = Data.Self.CurrentCharacter;

		if ( m_CharacterUtil != null )
		{
			m_CharacterUtil.SetCarAndCharacter( m_CarIndex, m_CharacterIndex );
		}

		motoController = GetComponent<CharacterController>();

		InitPlayer();
	}

	void Update()
	{
		switch( m_GameState )
		{
		case GameState.countdown:
			break;
		case GameState.running:
			UpdateRacing();
			break;
		case GameState.pause:
			break;
		case GameState.raceEnd:
			break;
		}

		invincibleTime -= Time.deltaTime;
	}

	void UpdateRacing()
	{
		m_IsAccelerate = false;
		
		if ( Input.GetKey(KeyCode.J) || Input.touchCount > 0 )
		{
			m_IsAccelerate = true;
			accelerateSpeed += enginePower*Time.deltaTime;

			pitch += Time.deltaTime;

			// Energy fills at 10 per second while accelerating and drains at 15 otherwise; from 0
			// with maxEnergy 100, ten seconds of held throttle reach the cap and end the race
			// below.
			m_Attribute.energy = Mathf.Clamp( m_Attribute.energy + Time.deltaTime*10f, 0f, m_Attribute.maxEnergy );
		}
		else if ( Input.GetKey(KeyCode.K) )
		{
			// K brakes the boost five times as fast as releasing does.
			accelerateSpeed -= enginePower*Time.deltaTime*5f;
		}
		else
		{
			accelerateSpeed -= enginePower*Time.deltaTime;

			pitch -= Time.deltaTime;

			m_Attribute.energy = Mathf.Clamp( m_Attribute.energy - Time.deltaTime*15f, 0f, m_Attribute.maxEnergy);
		}
		// Pitch moves one unit per second, so 0.6 seconds takes the engine sound from 1 to 1.6.
		pitch = Mathf.Clamp( pitch, 1f, 1.6f );
		
		if ( m_Attribute.energy >= m_Attribute.maxEnergy )
		{
			RaceOver();
		}

		if ( normalSound != null )
		{
			normalSound.pitch = pitch;
		}
		
		steer = Input.GetAxis("Horizontal");
		steer += Input.acceleration.x;
		// Keyboard and tilt are summed, clipped to ±0.3, then tripled, so steer stays within ±0.9;
		// a full key press of 1 gives 0.9.
		steer = Mathf.Clamp( steer, -0.3f, 0.3f );
		steer *= 3f;
	}
	
	void FixedUpdate()
	{
		switch( m_GameState )
		{
		case GameState.countdown:
			return;
		case GameState.pause:
			return;
		case GameState.raceEnd:
			// After the race the bike coasts: speed is capped at 3 at once, then slows by 0.1 per
			// second.
			speed -= Time.deltaTime*0.1f;
			speed = Mathf.Clamp( speed, 0f, 3f );
			accelerateSpeed = 0f;
			break;
		case GameState.running:
			// Base speed rises on every physics step whatever the input, so only the boost reacts
			// to the throttle.
			speed += enginePower*Time.deltaTime*5f;

			if ( motoController.isGrounded )
			{
				OnGrounded();
			}

			speed = Mathf.Clamp( speed, 0f, topSpeed );
			accelerateSpeed = Mathf.Clamp( accelerateSpeed, 0f, topAccelerateSpeed );
			
			ApplySteering();
			break;
		}

		ApplyFall();
		if ( useGravity == false )
		{
			fallSpeed = 0f;
		}

		Vector3 v3MotoMove = (transform.forward*(speed+accelerateSpeed) + Vector3.up*fallSpeed)*Time.deltaTime;
		motoController.Move( v3MotoMove );

		// Straight-line travel since the last step, so vertical motion counts too; ResetPlayer
		// resets previousLocation so a respawn jump adds nothing.
		float distance = (previousLocation-transform.position).magnitude;
		m_Attribute.score += distance;
		m_Attribute.distance += distance;
		previousLocation = transform.position;

		Debug.DrawLine( transform.position, transform.position+forwardDirection*10f );
	}

	

	void ApplyFall()
	{
		if ( motoController.isGrounded )
		{
			// fallSpeed is added along world up, so its sign decides rising or sinking; while
			// grounded it is never left above zero, so ground contact adds no upward motion.
			fallSpeed -= gravity*Time.deltaTime;
			if ( fallSpeed > 0f )
			{
				fallSpeed = 0f;
			}
		}
		else
		{
			fallSpeed += gravity*Time.deltaTime;
		}
	}

	void ApplySteering()
	{
		if ( !motoController.isGrounded )
		{
			if ( forwardDirection.y > 0f )
			{
				//摩托车由上坡起跳后，车头会立马对准地面，为了减缓下坡力度，将向下的力逐渐变小领头向上
				//这段的逻辑为，摩托车滞空后，车头逐渐向上
				forwardDirection.y = Mathf.MoveTowards( forwardDirection.y, 0f, Time.deltaTime*5f );
			}
		}

		CalculateSpline();
		// Right vector of the track direction; steering nudges the body forward along it, so
		// turning is relative to the road and not to the bike.
		Vector3 forwardRight = Vector3.Cross( Vector3.up, preState.forward );
		//人物转弯
		transform.forward = transform.forward + forwardRight * steer * Time.deltaTime;
		if ( m_CarIndex == 0 )
		{
			//车模转弯
			modelAngles.z = Mathf.MoveTowards( modelAngles.z, steer*-20f, Time.deltaTime*turnSpeed );
		}
		motorModel.localEulerAngles = modelAngles;
	}

	public void PlayerOnTriggerEnter(Collider other)
	{
		// Tests the other object's layer bit against the mask; layer 8, for example, is bit 256.
		if ( ((1 << other.gameObject.layer) & (int)collideLayer) != 0 )
		{
			if ( m_GameState == GameState.running )
			{
				//撞到其他车，计数
				Data.Self.DestroyCar += 1;

				if ( m_IsAccelerate )
				{
					return;
				}
				if ( invincibleTime > 0f )
				{
					return;
				}

				m_Attribute.vital -= m_Attribute.damage;
				CheckVital();
			}
		}
	}

	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if ( hit.gameObject.layer == LayerMask.NameToLayer( "Wall" ) )
		{
			if ( m_GameState == GameState.running )
			{
				// Damage scales with frame time, so steady scraping costs about 50 vital per
				// second.
				m_Attribute.vital -= Time.deltaTime*collideWallDamage;
				CheckVital();

				CalculateSpline();
				// Only when heading into the wall is the body turned toward the flat track
				// direction, by at most 10 radians per second.
				if ( Vector3.Dot( forwardDirection, hit.normal ) < 0f )
				{
					Vector3 targetUp = new Vector3( preState.forward.x, 0f, preState.forward.z );
					transform.forward = Vector3.RotateTowards( transform.forward, targetUp, Time.deltaTime * 10f, Time.deltaTime*10f );
				}

				SparkParticle.self.Spark( hit.point, -forwardDirection );
			}
		}
	}

	void CheckVital()
	{
		if ( m_Attribute.vital > 0f )
		{
			return;
		}

		RaceOver();
	}

	float onAirTime;
	void OnGrounded()
	{
		onAirTime = 0f;
		Ray ray = new Ray( transform.position+transform.up, -transform.up );
		RaycastHit hitInfo;
		if ( Physics.Raycast( ray, out hitInfo, 1000f, groundLayerMask.value ) )
		{
			// Two cross products project the body forward onto the ground plane to give the slope
			// heading; the model's pitch is eased toward it.
			Vector3 forwardRight = Vector3.Cross( hitInfo.normal, transform.forward );
			Vector3 forward2 = Vector3.Cross( forwardRight, hitInfo.normal );
			
			
			targetRotation = Quaternion.Lerp( targetRotation, Quaternion.LookRotation(forward2, Vector3.up),  Time.deltaTime*10f);
			modelAngles.x = targetRotation.eulerAngles.x;
		}
	}
	
	public void ResetSpeed()
	{
		speed = 0f;
		accelerateSpeed = 0f;
	}
	
	void RaceOver()
	{
		// Pauses and hides the bike and leaves pooled wreck and rider at its pose; its own Update
		// and FixedUpdate stop while it is inactive.
		m_GameState = GameState.pause;
		gameObject.SetActive( false );
		
		GameObject deadCharacter = CompeteManager.self.GetDeadCharacter( m_CharacterIndex );
		deadCharacter.transform.position = transform.position;
		deadCharacter.transform.rotation = transform.rotation;
		deadCharacter.SetActive( true );
		
		GameObject deadCar = CompeteManager.self.GetDeadCar( m_CarIndex );
		deadCar.transform.position = transform.position;
		deadCar.transform.rotation = transform.rotation;
		deadCar.SetActive( true );
		
		RaceUIManager.self.RaceOver();
	}
	
	public void Resurrect()
	{
		// The bike is placed on the track before it is reactivated; Init then refills vital and
		// empties energy, and three seconds of invincibility cover the restart.
		ResetPlayer();
		gameObject.SetActive( true );
		m_Attribute.Init();
		ResetSpeed();
		invincibleTime = 3f;
		if ( resurrectEvent != null )
		{
			resurrectEvent();
		}
	}

	public void InitPlayer()
	{
		m_Attribute.Init();
		m_GameState = GameState.countdown;
		useGravity = true;
	}

	public void SetCurrentSplineController(SplineController sc)
	{
		currentRoadSplineController = sc;
		// The search on the new spline resumes from index 10 and not from its start.
		preState.nextIndex = 10;
	}

	void ResetPlayer()
	{
		// Snaps to the spline point ahead and faces along the track; the body forward is then
		// flattened to horizontal while the model keeps the sloped heading.
		CalculateSpline();
		transform.position = preState.point;
		transform.rotation = Quaternion.LookRotation(preState.forward, transform.up);

		forwardDirection = transform.forward;
		transform.forward = new Vector3( forwardDirection.x, 0f, forwardDirection.z );
		motorModel.forward = forwardDirection;
		modelAngles = motorModel.localEulerAngles;

		previousLocation = transform.position;
	}

	void CalculateSpline()
	{
		if ( currentRoadSplineController == null )
		{
			return;
		}

		// Checks segment nextIndex to nextIndex+1 first; a repeated point, or a bike not yet past
		// the segment's start, leaves preState unchanged.
		int nextIndex = preState.nextIndex;
		Vector3 point1 = currentRoadSplineController.GetPointByIndex( nextIndex );
		nextIndex += 1;
		Vector3 point2 = currentRoadSplineController.GetPointByIndex( nextIndex );

		if ( point1 == point2 )
		{
			return;
		}

		float projection = Vector3.Dot( transform.position-point1, point2-point1 );
		if ( projection < 0f )
		{
			return;
		}

		int sign = (int)Mathf.Sign( projection );
		int startSign = sign;
		
		// Walks forward while the bike projects past each segment's start, stopping at the first
		// segment it has not reached or at a repeated point. From nextIndex 4 with the bike past
		// points 4 and 5 but short of 6: segments 4-5 and 5-6 are positive and 6-7 is negative, so
		// nextIndex becomes 7, point is point 6 and forward runs from 6 to 7.
		while( true )
		{
			nextIndex += 1;
			point1 = point2;
			point2 = currentRoadSplineController.GetPointByIndex( nextIndex );

			if ( point1 == point2 )
			{
				break;
			}

			projection = Vector3.Dot( transform.position-point1, point2-point1 );
			if ( projection == 0f )
			{
				break;
			}

			sign = (int)Mathf.Sign( projection );
			if ( sign != startSign )
			{
				break;
			}
		}

		preState.nextIndex = nextIndex;
		preState.point = point1;
		preState.forward = point2 - point1;
		preState.forward = preState.forward.normalized;
	}
}
