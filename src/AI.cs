/*
 * Enemy units that lose health to tagged player projectiles, shrink a health bar that faces the
 * camera, and on death play effects, destroy their minimap blip and deactivate after a delay.
 * IndependentColliders sits on a separate collider object and passes its physics and trigger
 * callbacks to a LocalEnemyAI, whose public Event methods repeat the logic of its own callbacks.
 * LocalEnemyAI is alerted by a trigger, a hit or a neighbour's call, then runs a repeating attack
 * tick that asks CentralMind for distance and sight and picks a shot strength by zone.
 * IndependentEnemyUnity never attacks; a hit or a player contact raises the shared alarm instead.
 */
using System;
using UnityEngine;

// IndependentColliders is the seperate script having it's own variables and functions,
// we don't inherit from it to keep code cleaner and object oriented programming rule
// not violated we use getter/setter passing of dependt variables

// in LocalEnemyAi some of the functions are public so that they can be accesed from other
// scripts

public class IndependentColliders : MonoBehaviour
{
	#region Global Variabe Creation

	/// <summary>
	/// Receives every forwarded callback, so it must be assigned in the Inspector.
	/// </summary>
	[SerializeField] private LocalEnemyAI _localEnemyAi;

	#endregion

	#region Collision_Functions

	/// <summary>
	/// Forwarding lets hits on this collider damage the LocalEnemyAI even though the collider is
	/// not on the same object.
	/// </summary>
	private void OnParticleCollision(GameObject _other)
	{
		_localEnemyAi.OnParticleCollisionEvent(_other);
	}
	private void OnCollisionEnter(Collision _other)
	{
		_localEnemyAi.OnCollisionEnterEvent(_other);
	}

	#endregion
	#region Trigger_Collisions
	private void OnTriggerEnter(Collider _other)
	{
		_localEnemyAi.OnTriggerEnterEvent(_other);
	}
	private void OnTriggerExit(Collider _other)
	{
		_localEnemyAi.OnTriggerExitEvent(_other);
	}
	#endregion
}



/// <summary>
/// Stand-alone damageable unit: it finds CentralMind by the "AI Mind" tag rather than through its
/// parents, and answers hits and player contact by raising the alarm, not by shooting.
/// </summary>
public class IndependentEnemyUnity : MonoBehaviour
{
	#region Global Variabe Creation
	public enum Enemy_Position { Static, Moving };
	[SerializeField] private Enemy_Position _enemyPositioning;

	[SerializeField] private string _playerTag;
	[SerializeField] private ParticleSystem _explosionParticles;
	[SerializeField] private float _maxHealth;
	[SerializeField] private RectTransform _healthBar;
	[SerializeField] private RectTransform _healthBarTransfrom;
	/// <summary>
	/// Its _visibility flag decides whether the health bar is turned toward the camera in Update.
	/// </summary>
	[SerializeField] private EnemyStacks _localEnemyStack;
	[SerializeField] private AudioClip _explosionSound;
	[SerializeField] private GameObject _enemyBlip;
	[SerializeField] private bool _mapRequied;
	[SerializeField] private bool _sendDestructionMessage;

	private AudioSource _localAudioSource;
	private Transform _mainCamera;
	private float _localHealthCalculation;
	private bool _death;
	private CentralMind _parentAIMind;
	private bool _inTriggerZone;
	private bool _inExtremeZone;
	private bool _localAlertStatus;
	private bool _localStop;
	private GameObject _localBlip;
	/// <summary>
	/// Set once the destruction message has been sent, so a second death path cannot send it again.
	/// </summary>
	private bool _messageSendStatus;

	public Enemy_Position getEnemyType { get { return _enemyPositioning; } }

	#endregion

	private void Start()
	{
		// A separate AudioSource is added at runtime, so no AudioSource has to be set up on the
		// prefab for the explosion sound.
		_localAudioSource = gameObject.AddComponent<AudioSource>();
		// Start needs an active object with each of these tags, or the chained access fails.
		_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		_parentAIMind = GameObject.FindGameObjectWithTag("AI Mind").GetComponent<CentralMind>();
		_localHealthCalculation = _maxHealth;

		if (_mapRequied)
		{
			// The blip is spawned at the origin and then follows this transform through its
			// target; enemyDeath destroys it.
			_localBlip = Instantiate(_enemyBlip, Vector3.zero, Quaternion.identity);
			_localBlip.GetComponent<Blip>()._target = transform;
			_localBlip.transform.parent = GameObject.FindGameObjectWithTag("Minimap").transform;
		}
	}
	private void Update()
	{
		if (_localEnemyStack._visibility)
		{
			healthBarLookAt();
		}
	}
	#region Collision_Functions

	/// <summary>
	/// Bullets and small missiles arrive as particle collisions and subtract different static
	/// damage values; the _death check keeps hits on a dying unit from running death again.
	/// </summary>
	private void OnParticleCollision(GameObject _other)
	{
		if (_other.gameObject.tag == "Bullet")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerBulletDemage;
				healthManager(_localHealthCalculation);

				alertFellows();
			}
		}

		else if (_other.gameObject.tag == "Small Missile")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerSmallMissileDemage;
				healthManager(_localHealthCalculation);

				alertFellows();
			}
		}
	}
	/// <summary>
	/// Missiles are physical colliders, so they arrive through OnCollisionEnter and not the
	/// particle callback.
	/// </summary>
	private void OnCollisionEnter(Collision _other)
	{
		if (_other.gameObject.tag == "Missile")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerMissileDemage;
				healthManager(_localHealthCalculation);
				alertFellows();
			}
		}
	}
	#endregion
	#region Local_Functions
	/// <summary>
	/// Bar width is the remaining fraction, e.g. 45 of 60 health gives 0.75; at zero or below the
	/// width is pinned to 0 and death runs.
	/// </summary>
	private void healthManager(float _decrementedHealth)
	{
		if (_decrementedHealth > 0)
		{
			_healthBar.localScale = new Vector3(_decrementedHealth / _maxHealth, 1, 1);
		}

		else
		{
			_healthBar.localScale = new Vector3(0, 1, 1);
			enemyDeath();
		}
	}
	/// <summary>
	/// _death is set first so hits during the three-second wait are ignored; CancelInvoke must come
	/// before the new Invoke, otherwise it would cancel the scheduled disable.
	/// </summary>
	private void enemyDeath()
	{
		_death = true;
		_explosionParticles.Play(true);
		gameObject.GetComponent<Renderer>().material.color = Color.black;
		_localAudioSource.PlayOneShot(_explosionSound);

		Destroy(_localBlip);
		CancelInvoke();

		if (_sendDestructionMessage)
		{
			if (!_messageSendStatus)
			{
				_parentAIMind.independentUnitMessaging();
				_messageSendStatus = true;
			}
		}

		Invoke("localDisableObject", 3);
	}
	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the string in enemyDeath.
	/// </summary>
	public void localDisableObject()
	{
		gameObject.SetActive(false);
	}
	private void healthBarLookAt()
	{
		_healthBarTransfrom.LookAt(_mainCamera, Vector3.up);
	}

	#endregion
	#region Trigger_Collisions
	private void OnTriggerEnter(Collider _other)
	{
		if (_other.gameObject.tag == _playerTag)
		{
			alertFellows();
		}
	}
	/// <summary>
	/// The flag is static, so once any unit sets it, later calls from any unit skip alertOtherUnits
	/// while it stays true.
	/// </summary>
	private void alertFellows()
	{
		if (!CentralMind._globalEnemyDetection)
		{
			CentralMind._globalEnemyDetection = true;
			_parentAIMind.alertOtherUnits();
		}
	}

	#endregion
}

// this script is only dealing with our local enemy, we have created another that is communicate with 
// unity colliders and that is using for independent ttriangular enemy

public class LocalEnemyAI : MonoBehaviour
{
	#region Global Variabe Creation

	public enum Enemy_Position { Static, Moving };
	[SerializeField] private Enemy_Position _enemyPositioning;

	public enum Explosive_Nature { Yes, No };
	[SerializeField] private Explosive_Nature _enemyNature;

	public enum Health_Bar_Visibility { Yes, No };
	[SerializeField] private Health_Bar_Visibility _healthBarVisibility;

	public enum Enemy_Waponary { Gun, Missile };
	[SerializeField] private Enemy_Waponary _enemyWeaponary;

	public enum Enemy_Look_At_Player { Yes, No };
	/// <summary>
	/// Turning toward the camera also needs the unit to be visible and either in a zone or alerted.
	/// </summary>
	[SerializeField] private Enemy_Look_At_Player _lookAtPlayer = Enemy_Look_At_Player.No;

	public enum Enemies_Movement { Yes, No };
	/// <summary>
	/// Yes requires a splineMove component, which Start fetches only in that case.
	/// </summary>
	[SerializeField] private Enemies_Movement _localEnemiesMovement = Enemies_Movement.No;

	[SerializeField] private string _playerTag;
	[SerializeField] private ParticleSystem _shootingParticleSystem;
	[SerializeField] private ParticleSystem _explosionParticles;
	[SerializeField] private Transform _localShootingPosition;
	/// <summary>
	/// Delay before the first attack tick; _shootingRate is the interval between later ticks.
	/// </summary>
	[SerializeField] private float _shootingAwakingTime;
	[SerializeField] private float _shootingRate;

	/// <summary>
	/// Seconds the target may stay sighted outside the far zone before the attack loop is stopped.
	/// </summary>
	[SerializeField] private float _loseAttackDeathRate;
	[SerializeField] private float _maxHealth;

	/// <summary>
	/// If the distance from CentralMind is at or below the minimum, an attack tick forces
	/// trigger-zone entry; the maximum is passed to CentralMind as the far-zone limit.
	/// </summary>
	[SerializeField] private float _enemyMinDetectionDistance;
	[SerializeField] private float _enemyMaxDetectionDistance;

	[SerializeField] private AudioClip[] _bulletImpacts;

	[SerializeField] private RectTransform _healthBar;
	[SerializeField] private RectTransform _healthBarTransfrom;
	[SerializeField] private EnemyStacks _localEnemyStack;
	[SerializeField] private AudioClip _explosionSound;
	[SerializeField] private GameObject _enemyBlip;
	[SerializeField] private bool _mapRequied;
	[SerializeField] private GameObject _healthBarContainer;
	[SerializeField] private float _rotationalSmoothingSpeed;
	[SerializeField] private float _defaultXRotation;
	[SerializeField] private float _defaultZRotation;
	[SerializeField] private Transform _rotationTBABody;
	/// <summary>
	/// Seconds between death and deactivation.
	/// </summary>
	[SerializeField] private float _dActivationTime = 3;
	[SerializeField] private bool _sendDestructionMessage = true;

	private SWS.splineMove _localSplineMove;
	private GameObject _player;
	private AudioSource _localAudioSource;
	private Transform _mainCamera;
	private float _localHealthCalculation;
	private bool _death;
	private CentralMind _parentAIMind;
	private ArmsPool _globalMissilePool;
	private bool _inTriggerZone;
	private bool _inExtremeZone;
	/// <summary>
	/// True while an attack loop runs; it blocks a second InvokeRepeating and a second trigger
	/// entry.
	/// </summary>
	private bool _localAlertStatus;
	private bool _localStop;
	/// <summary>
	/// Records that this unit paused its own spline, so Update resumes it only once.
	/// </summary>
	private bool _movementStop;
	private GameObject _localBlip;

	public Enemy_Position getEnemyType { get { return _enemyPositioning; } }

	#endregion

	private void Start()
	{
		_localAudioSource = gameObject.AddComponent<AudioSource>();

		_player = GameObject.FindGameObjectWithTag(_playerTag);
		_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		// GetComponentInParent searches this object and its ancestors, so the unit must sit under
		// a CentralMind in the hierarchy.
		_parentAIMind = GetComponentInParent<CentralMind>();
		_globalMissilePool = GameObject.FindGameObjectWithTag("Missile Pools").GetComponent<ArmsPool>();
		_localHealthCalculation = _maxHealth;

		if (_mapRequied)
		{
			_localBlip = Instantiate(_enemyBlip, Vector3.zero, Quaternion.identity);
			_localBlip.GetComponent<Blip>()._target = transform;
			_localBlip.transform.parent = GameObject.FindGameObjectWithTag("Minimap").transform;
		}

		if (_healthBarVisibility == Health_Bar_Visibility.Yes)
		{
			_healthBarContainer.SetActive(true);
		}
		else
		{
			_healthBarContainer.SetActive(false);
		}

		if(_localEnemiesMovement == Enemies_Movement.Yes)
		{
			_localSplineMove = GetComponent<SWS.splineMove>();
		}
	}
	/// <summary>
	/// Update billboards the bar, turns toward the camera while engaged and pauses the spline once;
	/// when engagement ends it resumes the spline.
	/// </summary>
	private void Update()
	{
		if (_localEnemyStack._visibility)
		{
			if (_healthBarVisibility == Health_Bar_Visibility.Yes)
			{
				healthBarLookAt();
			}
		}

		// this part is the surviellance of the enemy, which only
		// orient the body in front of the player, and wiith smoothing
		if (_localEnemyStack._visibility && _lookAtPlayer == Enemy_Look_At_Player.Yes && (_inExtremeZone || _inTriggerZone || _localAlertStatus))
		{
			enemyLookAtPlayer();

			// it is for the enemy movement pausing when objects false on player
			if (!_movementStop)
			{
				if (_localEnemiesMovement == Enemies_Movement.Yes)
				{
					_localSplineMove.Pause(10000);
					_movementStop = true;
				}
			}
		}

		else
		{
			// _movementStop only becomes true when movement is Yes, so _localSplineMove has been
			// fetched here.
			if (_movementStop)
			{
				_localSplineMove.Resume();
				_movementStop = false;
			}
		}
	}
	/// <summary>
	/// Slerps toward the main camera at Time.deltaTime * speed, e.g. speed 5 at 60 fps closes about
	/// 8% of the gap per frame, then overwrites X and Z with fixed values so only yaw follows.
	/// </summary>
	private void enemyLookAtPlayer()
	{
		Quaternion rotationValue = Quaternion.LookRotation(_mainCamera.transform.position - _rotationTBABody.position);
		_rotationTBABody.rotation = Quaternion.Slerp(_rotationTBABody.rotation, rotationValue, Time.deltaTime * _rotationalSmoothingSpeed);

		_rotationTBABody.rotation = Quaternion.Euler(_defaultXRotation, _rotationTBABody.eulerAngles.y, _defaultZRotation);
	}
	#region Collision_Functions

	private void OnParticleCollision(GameObject _other)
	{
		if (_other.gameObject.tag == "Bullet")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerBulletDemage;
				healthManager(_localHealthCalculation);

				// A hit starts the normal attack loop but, unlike a trigger entry, does not
				// register the unit with CentralMind as attacking.
				localAlertStatus(true, false);
			}
		}

		else if (_other.gameObject.tag == "Small Missile")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerSmallMissileDemage;
				healthManager(_localHealthCalculation);

				localAlertStatus(true, false);
			}
		}
	}
	private void OnCollisionEnter(Collision _other)
	{
		if (_other.gameObject.tag == "Missile")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerMissileDemage;
				healthManager(_localHealthCalculation);

				localAlertStatus(true, false);
			}
		}
	}

	/// <summary>
	/// Called by IndependentColliders; same logic as OnParticleCollision above, so changes must be
	/// made in both.
	/// </summary>
	public void OnParticleCollisionEvent(GameObject _other)
	{
		if (_other.gameObject.tag == "Bullet")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerBulletDemage;
				healthManager(_localHealthCalculation);

				localAlertStatus(true, false);
			}
		}

		else if (_other.gameObject.tag == "Small Missile")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerSmallMissileDemage;
				healthManager(_localHealthCalculation);

				localAlertStatus(true, false);
			}
		}
	}
	/// <summary>
	/// Twin of OnCollisionEnter for forwarded collisions.
	/// </summary>
	public void OnCollisionEnterEvent(Collision _other)
	{
		if (_other.gameObject.tag == "Missile")
		{
			if (!_death)
			{
				_localHealthCalculation -= PlayerHealth._playerMissileDemage;
				healthManager(_localHealthCalculation);

				localAlertStatus(true, false);
			}
		}
	}
	#endregion
	#region Local_Functions

	/// <summary>
	/// Only a living, not yet alerted unit starts a loop, which prevents stacked InvokeRepeating
	/// calls; e.g. awaking time 1 and rate 0.5 give ticks at 1, 1.5, 2 seconds.
	/// </summary>
	private void localAlertStatus(bool _localStatus, bool _neighbourOnFire)
	{
		// if enemy is alive and unactivated only then it will become
		if (!_localAlertStatus && !_death)
		{
			_localAlertStatus = _localStatus;

			// when enemy is already activted, and he is
			// waken up by nearby guards
			if (_neighbourOnFire)
			{
				InvokeRepeating("InvokeNeighbourAttack", _shootingAwakingTime, _shootingRate);
			}

			else
			{
				InvokeRepeating("InvokeAttack", _shootingAwakingTime, _shootingRate);
			}
		}
	}
	/// <summary>
	/// Each tick refreshes the far-zone flag and forces trigger entry when close. If sighted
	/// outside the far zone, a stop is scheduled once and the unit still fires; losing sight
	/// cancels that stop and skips firing. Coming back into the far zone does not cancel a pending
	/// stop.
	/// </summary>
	public void InvokeAttack()
	{
		_inExtremeZone = _parentAIMind.targetDistance(transform, _enemyMaxDetectionDistance);
		bool _localSight = _parentAIMind.isTargetInSight(transform);

		if (_parentAIMind.targetDistanceCalculated(transform, _enemyMaxDetectionDistance) <= _enemyMinDetectionDistance)
		{
			triggerConditions();
		}

		if (_localSight)
		{
			if (!_inExtremeZone)
			{
				if (!_localStop)
				{
					Invoke("StopInvokeAttack", _loseAttackDeathRate);
					_localStop = true;
				}
			}
			attackType();
		}

		else
		{
			CancelInvoke("StopInvokeAttack");
			_localStop = false;
		}

	}
	/// <summary>
	/// Neighbour loop checks sight from the shooting position and has no grace period: it fires
	/// only while sighted and in the far zone, otherwise it stops at once.
	/// </summary>
	public void InvokeNeighbourAttack()
	{
		_inExtremeZone = _parentAIMind.targetDistance(transform, _enemyMaxDetectionDistance);
		bool _localSight = _parentAIMind.isTargetInSight(_localShootingPosition);

		if (_parentAIMind.targetDistanceCalculated(transform, _enemyMaxDetectionDistance) <= _enemyMinDetectionDistance)
		{
			triggerConditions();
		}

		if (_localSight && _inExtremeZone)
		{
			attackType();
		}
		else
		{
			StopNeighbourAttack();
		}
	}
	/// <summary>
	/// Clearing _localAlertStatus lets localAlertStatus start a new loop later; _inTriggerZone is
	/// left as it is.
	/// </summary>
	public void StopInvokeAttack()
	{
		CancelInvoke("InvokeAttack");
		_localStop = false;
		_localAlertStatus = false;
		_parentAIMind.removeAttackingUnits(gameObject);
	}
	public void StopNeighbourAttack()
	{
		CancelInvoke("InvokeNeighbourAttack");
		_localStop = false;
		_localAlertStatus = false;
		_parentAIMind.removeAttackingUnits(gameObject);
	}
	/// <summary>
	/// Priority is trigger zone, then far zone, then neither; each picks a different aim point from
	/// CentralMind.
	/// </summary>
	private void attackType()
	{
		if (_inTriggerZone)
		{
			ExtremeAttack();
		}

		else if (_inExtremeZone)
		{
			MediumAttack();
		}

		else
		{
			loseAttack();
		}
	}
	/// <summary>
	/// A gun emits one particle per tick along the direction set by LookAt; a missile is taken from
	/// the shared pool with start and target points.
	/// </summary>
	private void loseAttack()
	{
		_localShootingPosition.LookAt(_parentAIMind.getWeakShootPosition);

		if (_enemyWeaponary == Enemy_Waponary.Gun)
		{
			_shootingParticleSystem.Emit(1);
		}

		else
		{
			_globalMissilePool.OnFireMissile(_localShootingPosition.position, _parentAIMind.getWeakShootPosition);
		}
	}
	private void MediumAttack()
	{
		_localShootingPosition.LookAt(_parentAIMind.getMediumShootPosition);

		if (_enemyWeaponary == Enemy_Waponary.Gun)
		{
			_shootingParticleSystem.Emit(1);
		}

		else
		{
			_globalMissilePool.OnFireMissile(_localShootingPosition.position, _parentAIMind.getMediumShootPosition);
		}
	}
	private void ExtremeAttack()
	{
		_localShootingPosition.LookAt(_parentAIMind.getStrongShootingPosition);

		if (_enemyWeaponary == Enemy_Waponary.Gun)
		{
			_shootingParticleSystem.Emit(1);
		}

		else
		{
			_globalMissilePool.OnFireMissile(_localShootingPosition.position, _parentAIMind.getStrongShootingPosition);
		}
	}
	/// <summary>
	/// Entry for neighbour wake-up; it starts the neighbour loop rather than the normal one.
	/// </summary>
	public void shootingStatus()
	{
		localAlertStatus(true, true);
	}
	/// <summary>
	/// Plays an impact sound only when the given name equals the player tag.
	/// </summary>
	public void getLocalCollisionMessages(string _objectName)
	{
		if (_objectName == _playerTag)
		{
			_localAudioSource.PlayOneShot(getRandomBulletImpactSound());
		}
	}
	private AudioClip getRandomBulletImpactSound()
	{
		// The integer Range excludes its maximum, so the index is always between 0 and Length-1;
		// at least one clip is required.
		return _bulletImpacts[UnityEngine.Random.Range(0, _bulletImpacts.Length)];
	}
	private void healthManager(float _decrementedHealth)
	{
		if (_decrementedHealth > 0)
		{
			_healthBar.localScale = new Vector3(_decrementedHealth / _maxHealth, 1, 1);
		}

		else
		{
			_healthBar.localScale = new Vector3(0, 1, 1);
			enemyDeath();
		}
	}
	/// <summary>
	/// Effects play only for explosive enemies, but CentralMind removal, blip destruction and
	/// cancelling the attack loop always happen before the delayed disable.
	/// </summary>
	private void enemyDeath()
	{
		_death = true;

		if (_enemyNature == Explosive_Nature.Yes)
		{
			_explosionParticles.Play(true);
			gameObject.GetComponent<Renderer>().material.color = Color.black;
			_localAudioSource.PlayOneShot(_explosionSound);
		}


		_parentAIMind.removeUnit(gameObject, _sendDestructionMessage);
		Destroy(_localBlip);
		CancelInvoke();
		Invoke("localDisableObject", _dActivationTime);
	}
	/// <summary>
	/// A moving unit is disabled through its parent object, so it needs a parent; a static unit
	/// disables itself.
	/// </summary>
	public void localDisableObject()
	{
		if (_enemyPositioning == Enemy_Position.Static)
		{
			gameObject.SetActive(false);
		}

		else if(_enemyPositioning == Enemy_Position.Moving)
		{
			transform.parent.gameObject.SetActive(false);
		}
	}
	private void healthBarLookAt()
	{
		_healthBarTransfrom.LookAt(_mainCamera, Vector3.up);
	}

	#endregion
	#region Trigger_Collisions
	/// <summary>
	/// Ignored while already alerted, so an engaged unit is not added to the attacking list again.
	/// </summary>
	private void OnTriggerEnter(Collider _other)
	{
		if (_other.gameObject.tag == _playerTag)
		{
			if (!_localAlertStatus)
			{
				_inTriggerZone = true;
				localAlertStatus(true, false);
				_parentAIMind.addAtackingUnits(gameObject);
				_parentAIMind.setEnemySighted();
			}
		}
	}
	/// <summary>
	/// Leaving the zone keeps the attack loop running; later ticks fall back to medium or weak
	/// shots.
	/// </summary>
	private void OnTriggerExit(Collider _other)
	{
		if (_other.gameObject.tag == _playerTag)
		{
			_inTriggerZone = false;
			_parentAIMind.removeAttackingUnits(gameObject);
		}
	}

	/// <summary>
	/// Twin of OnTriggerEnter for forwarded trigger events.
	/// </summary>
	public void OnTriggerEnterEvent(Collider _other)
	{
		if (_other.gameObject.tag == _playerTag)
		{
			if (!_localAlertStatus)
			{
				_inTriggerZone = true;
				localAlertStatus(true, false);
				_parentAIMind.addAtackingUnits(gameObject);
				_parentAIMind.setEnemySighted();
			}
		}
	}
	public void OnTriggerExitEvent(Collider _other)
	{
		if (_other.gameObject.tag == _playerTag)
		{
			_inTriggerZone = false;
			_parentAIMind.removeAttackingUnits(gameObject);
		}
	}

	// if player is not able to able to trigger properly then we do manually triggered event
	private void triggerConditions()
	{
		_inTriggerZone = true;
		localAlertStatus(true, false);
		_parentAIMind.addAtackingUnits(gameObject);
		_parentAIMind.setEnemySighted();
	}
	private void triggerExitConditions()
	{
		_inTriggerZone = false;
		_parentAIMind.removeAttackingUnits(gameObject);
	}
	#endregion
}
