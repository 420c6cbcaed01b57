/*
 * Drives the player's weapons: machine-gun particle systems that loop while fire is held, and a
 * limited stock of small missiles fired from alternating turrets. Awake turns on extra gun models
 * by the saved upgrade level. Start reads the missile stock for the current level from the
 * Gamemanager on the same object, finds the muzzle, bullet and missile particle systems by tag,
 * and sets up a looping shooting sound. UI buttons then call OnShooting, OnStopShooting and
 * OnShootMissile, which play or stop the sounds and particles and update the missile counter text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlManager : MonoBehaviour
{
	[SerializeField]
	private AudioClip _shootingClip;
	[SerializeField]
	private AudioClip _smallFireSoundClip;

	[SerializeField]
	private float _shootingInvoke;
	[SerializeField]
	private float _shootingRepeat;

	[SerializeField]
	private Text _smallMissileCountUI;

	public GameObject[] mGun;
	public GameObject gun1body;
	AudioSource _localWeaponsSounds;
	bool _shootingStatus;

	public ParticleSystem[] _guns;
	ParticleSystem[] _bullets;

	ParticleSystem[] _smallMissile;
	ParticleSystem[] _smallSmoke;
	int _smallMissileTurret;

	Gamemanager _localGameManager;
	int _smallMissileCount;

	void Awake(){
		
		// Upgrade level 1 turns on the first gun and its body; level 2 turns on both guns and the
		// body.
		if (PlayerPrefs.GetInt ("upgradeH1", 0) == 1) {
			mGun [0].SetActive (true);
			gun1body.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("upgradeH1", 0) == 2) {
			mGun [1].SetActive (true);
			mGun [0].SetActive (true);
			gun1body.SetActive (true);
		}
	}


	void Start ()
	{

		_localWeaponsSounds = gameObject.AddComponent<AudioSource> ();
		_localGameManager = GetComponent<Gamemanager> ();

		// Level is stored 1-based, so level 1 reads index 0; the array needs an entry for each
		// level or this line throws.
		_smallMissileCount = _localGameManager._smallMissiles [PlayerPrefs.GetInt ("Level", 1) - 1];
		_smallMissileCountUI.text = _smallMissileCount.ToString ();

		getGuns ();
		getBullets ();
		getSimpleMissileTurrets ();

		_localWeaponsSounds.clip = _shootingClip;
		_localWeaponsSounds.loop = true;
	}

	public void OnShooting ()
	{
		_localWeaponsSounds.Play ();

		gunShooting (true);
	}

	public void OnStopShooting ()
	{
		_localWeaponsSounds.Stop ();

		gunShooting (false);
	}


	public void OnShootMissile ()
	{
		if (_smallMissileCount > 0) {
			simpleMissileShooting ();
			_localWeaponsSounds.PlayOneShot (_smallFireSoundClip);

			_smallMissileCount--;
			_smallMissileCountUI.text = _smallMissileCount.ToString ();
		}
	}

	void getGuns ()
	{
		// Collects every object in the scene with this tag, not only children of this object, and
		// all of them fire together in gunShooting.
		GameObject[] _localComputedArray = GameObject.FindGameObjectsWithTag ("Gun Muzzle");
		_guns = new ParticleSystem[_localComputedArray.Length];

		int _index = 0;
		foreach (GameObject _localObject in _localComputedArray) {
			_guns [_index] = _localComputedArray [_index].GetComponent<ParticleSystem> ();
			_index++;
		}
	}

	void getBullets ()
	{
		GameObject[] _localComputedArray = GameObject.FindGameObjectsWithTag ("Bullet");
		_bullets = new ParticleSystem[_localComputedArray.Length];

		int _index = 0;
		foreach (GameObject _localObject in _localComputedArray) {
			_bullets [_index] = _localComputedArray [_index].GetComponent<ParticleSystem> ();
			_index++;
		}
	}

	void getSimpleMissileTurrets ()
	{
		GameObject[] _localComputedArray = GameObject.FindGameObjectsWithTag ("Small Missile");
		_smallMissile = new ParticleSystem[_localComputedArray.Length];
		_smallSmoke = new ParticleSystem[_localComputedArray.Length];

		int _index = 0;
		foreach (GameObject _localObject in _localComputedArray) {
			_smallMissile [_index] = _localComputedArray [_index].GetComponent<ParticleSystem> ();
			// The smoke system is taken from the first child of each missile object, so a missile
			// object with no child throws here.
			_smallSmoke [_index] = _localComputedArray [_index].transform.GetChild (0).GetComponent<ParticleSystem> ();
			_index++;
		}
	}

	void gunShooting (bool _localStatus)
	{
		if (_localStatus) {
			
			// Clearing first drops any particles left from the last burst before the guns restart.
			foreach (ParticleSystem _gun in _guns) {
				_gun.Clear (true);
			}

			foreach (ParticleSystem _gun in _guns) {
				_gun.Play (_localStatus);
			}

		} else {
			
			foreach (ParticleSystem _gun in _guns) {
				_gun.Stop (true);
			}
		}
	}

	void simpleMissileShooting ()
	{
		_smallMissile [_smallMissileTurret].Emit (1);
		_smallSmoke [_smallMissileTurret].Emit (1);

		// Alternates turrets 0, 1, 0, 1, so at least two missile objects must have been found.
		_smallMissileTurret = _smallMissileTurret == 1 ? 0 : 1;
	}

	void simpleBulletShooting ()
	{
		foreach (ParticleSystem _bullet in _bullets) {
			_bullet.Emit (1);
		}
	}
}
