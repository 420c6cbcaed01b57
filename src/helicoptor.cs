/*
 * Damageable enemy that loses health to tagged player bullets, small missiles and missiles, keeps
 * a health bar turned toward the camera, and on death explodes, turns black, destroys its minimap
 * blip and deactivates after three seconds. A hit or player trigger entry sets the static
 * CentralMind detection flag and, if it was not already set, asks CentralMind to alert other
 * units. Its optional destruction message goes at most once to the CentralMind found by the "AI
 * Mind" tag.
 */
using UnityEngine;

public class helicoptor : MonoBehaviour
{
	#region Global Variabe Creation
	public enum Enemy_Position { Static, Moving };
	[SerializeField] private Enemy_Position _enemyPositioning;

	[SerializeField] private string _playerTag;
	[SerializeField] private ParticleSystem _explosionParticles;
	[SerializeField] private float _maxHealth;
	[SerializeField] private RectTransform _healthBar;
	[SerializeField] private RectTransform _healthBarTransfrom;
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
	private bool _messageSendStatus;

	public Enemy_Position getEnemyType { get { return _enemyPositioning; } }

	#endregion

	private void Start()
	{
		// The AudioSource is added at runtime, and Start needs active objects tagged "MainCamera"
		// and "AI Mind".
		_localAudioSource = gameObject.AddComponent<AudioSource>();
		_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		_parentAIMind = GameObject.FindGameObjectWithTag("AI Mind").GetComponent<CentralMind>();
		_localHealthCalculation = _maxHealth;

		if (_mapRequied)
		{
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
	/// The _death check stops hits on a dying unit from running death again.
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
	private void healthManager(float _decrementedHealth)
	{
		if (_decrementedHealth > 0)
		{
			// Bar width is the remaining fraction, e.g. 30 of 120 health gives a scale of 0.25.
			_healthBar.localScale = new Vector3(_decrementedHealth / _maxHealth, 1, 1);
		}

		else
		{
			_healthBar.localScale = new Vector3(0, 1, 1);
			enemyDeath();
		}
	}
	/// <summary>
	/// _death is set first so hits during the wait are ignored; CancelInvoke has to come before the
	/// Invoke below, or it would cancel the disable.
	/// </summary>
	private void enemyDeath()
	{
		_death = true;
		_explosionParticles.Play(true);
		gameObject.GetComponent<Renderer>().material.color = Color.black;
		_localAudioSource.PlayOneShot(_explosionSound);

		Destroy(_localBlip);
		CancelInvoke();

		// _messageSendStatus makes the destruction message go out at most once.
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
	/// <summary>
	/// Player contact raises the alarm without causing damage.
	/// </summary>
	private void OnTriggerEnter(Collider _other)
	{
		if (_other.gameObject.tag == _playerTag)
		{
			alertFellows();
		}
	}
	/// <summary>
	/// The flag is static, so while it is true, no unit calls alertOtherUnits again.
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
