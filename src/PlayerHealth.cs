/*
 * Tracks the player's health for the helicopter chosen in PlayerPrefs, taking damage from particle
 * hits tagged as enemy bullets and collisions tagged as enemy missiles. Each hit raises the alpha
 * of a damage overlay that Update fades back toward zero, and rescales a health bar on x. When
 * health reaches zero it disables the collider, spawns an explosion, hides all children and after
 * two seconds broadcasts a loss to the game manager. Start also publishes the chosen helicopter's
 * weapon damage through static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {
    [SerializeField] float[] _playerMaxHealth;
    [SerializeField] string[] _enemyArmsNames;
    [SerializeField] AudioClip _explosionSound;
    [SerializeField] GameObject _explosionParticle;
    [SerializeField] RawImage _demageSprite;
    [SerializeField] float _demageDecreaseSmoothing;
    [SerializeField] float _bulletAlphaIncrease;
    [SerializeField] float _missileAlphaIncrease;
    [SerializeField] float[] _bulletDemage;
    [SerializeField] float[] _smallMissileDemage;
    [SerializeField] float[] _missileDemage;
    public static float _playerBulletDemage;
    public static float _playerSmallMissileDemage;
    public static float _playerMissileDemage;
    private float _demageSpriteAlpha;
    private AudioSource _localAudioSource;
    private Transform _playerHealthUI;
    private float _localHealth;
    private Transform _playerContainer;
    private Transform _gameManager;
    private bool _playerDeath;
    #region //unity functions
    void Start() {
        _playerContainer = GameObject.FindGameObjectWithTag("Player Container").transform;
        _playerHealthUI = GameObject.FindGameObjectWithTag("Player Health").transform;
        _gameManager = GameObject.FindGameObjectWithTag("Gamemanager").transform;
        _localAudioSource = gameObject.AddComponent<AudioSource>();
        // "Active Helicopter" defaults to 0 and indexes every per-helicopter array, so each array
        // needs an entry for every selectable helicopter.
        _localHealth = _playerMaxHealth[PlayerPrefs.GetInt("Active Helicopter", 0)];
        _playerBulletDemage = _bulletDemage[PlayerPrefs.GetInt("Active Helicopter", 0)];
        _playerSmallMissileDemage = _smallMissileDemage[PlayerPrefs.GetInt("Active Helicopter", 0)];
        _playerMissileDemage = _missileDemage[PlayerPrefs.GetInt("Active Helicopter", 0)];
    }
    void Update() {
        if (_demageSpriteAlpha > 0) {
            // Lerping toward 0 by deltaTime times smoothing shrinks alpha by a fraction each
            // frame. For example, alpha 0.8, smoothing 2 and deltaTime 0.02 give 0.8 × 0.96 =
            // 0.768. The clamp also caps values above 1 that stacked hits can produce.
            _demageSpriteAlpha = Mathf.Clamp(Mathf.Lerp(_demageSpriteAlpha, 0, (Time.deltaTime * _demageDecreaseSmoothing)), 0, 1); //smoothing 
            _demageSprite.color = new Color(1, 1, 1, _demageSpriteAlpha);
        }
    }
    private void OnParticleCollision(GameObject _other) {
        // Enemy_Arms values index the tag array, so _enemyArmsNames[0] must be the bullet tag and
        // [1] the missile tag.
        if (_other.gameObject.tag == _enemyArmsNames[(int)Enemy_Arms.Bullets] && !_playerDeath) {
            _demageSpriteAlpha += _bulletAlphaIncrease;
            _localHealth -= CentralMind._enemyBulletDemage;
            playHealthManager(_localHealth);
        }
    }
    private void OnCollisionEnter(Collision _other) {
        if (_other.gameObject.tag == _enemyArmsNames[(int)Enemy_Arms.Missiles] && !_playerDeath) {
            _demageSpriteAlpha += _missileAlphaIncrease;
            _localHealth -= CentralMind._enemyMissileDemage;
            playHealthManager(_localHealth);
        }
    }
    #endregion
    #region //local functions
    /// <summary>
    /// Bar width is health over max health, so 30 of 120 gives an x scale of 0.25. Setting
    /// _playerDeath before the death routine blocks later hits from running it again.
    /// </summary>
    private void playHealthManager(float _localHealth) {
        if (_localHealth <= 0) {
            _playerHealthUI.localScale = new Vector3(0, 1, 1);
            _playerDeath = true;
            playerDeathRoutine();
        } else {
            _playerHealthUI.localScale = new Vector3(_localHealth / _playerMaxHealth[PlayerPrefs.GetInt("Active Helicopter", 0)], 1, 1);
        }
    }
    private void playerDeathRoutine() {
        GetComponent<BoxCollider>().enabled = false;
        Instantiate<GameObject>(_explosionParticle, transform.position, Quaternion.identity);
        _localAudioSource.PlayOneShot(_explosionSound);
        for (int _localLoop = 0; _localLoop < transform.childCount; _localLoop++) {
            transform.GetChild(_localLoop).gameObject.SetActive(false);
        }
        Invoke("globalBroadCast", 2f);
    }
    public void globalBroadCast() {
        _gameManager.BroadcastMessage("GameCondition", Gamemanager.GameStatus.Lose);
    }
    #endregion
    #region //enums
    enum Enemy_Arms {
       Bullets, Missiles
    }
    #endregion
}
