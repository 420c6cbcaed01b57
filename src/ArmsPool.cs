/*
 * Keeps three fixed-size pools of inactive objects (enemy missiles, player missiles and explosion
 * effects), built once in Start from prefabs and parented under this object. Each firing method
 * scans its pool for the first entry whose availability flag is set, hands it start and target
 * positions, then activates it. The pooled objects clear and restore that flag themselves as they
 * activate and deactivate. Nothing is created after Start, so a request made while every entry is
 * busy is refused rather than growing the pool.
 */
using UnityEngine;

public class ArmsPool : MonoBehaviour {
    [SerializeField] int _numberOfMissileToCreate;
    [SerializeField] int _numberOfPlayerMissile;
    [SerializeField] int _numberOfExplosionParticles;
    [SerializeField] GameObject _missilesPrefab;
    [SerializeField] GameObject _explosionPrefab;
    [SerializeField] GameObject _playerMissilePrefab;
    private EnemyMissile[] _availableMissiles;
    private ExplosionPool[] _availableParticles;
    private EnemyMissile[] _playerMissile;
    private void Start() {
        createMissiles(_numberOfMissileToCreate);
        createExplosionParticles(_numberOfExplosionParticles);
        createPlayerMissiles(_numberOfPlayerMissile);
    }
    /// <summary>
    /// Returns true only when a free enemy missile was found. Positions are assigned before
    /// SetActive so they are already in place when the object is enabled. With a pool of 5 all
    /// busy, the loop ends and false is returned.
    /// </summary>
    public bool OnFireMissile(Vector3 _localTargetStartPosition, Vector3 _localTargetPosition) {
        foreach (EnemyMissile _singleMissile in _availableMissiles) {
            if (_singleMissile._missileAvailabilityStatus) {
                _singleMissile.missileStartPosition = _localTargetStartPosition;
                _singleMissile.setTargetPosition = _localTargetPosition;
                _singleMissile.gameObject.SetActive(true);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same search as OnFireMissile but over the player-missile pool; Targeting.fireMissile uses
    /// the result to decide whether to spend a missile.
    /// </summary>
    public bool OnFirePlayerMissile(Vector3 _localTargetStartPosition, Vector3 _localTargetPosition) {
        foreach (EnemyMissile _singleMissile in _playerMissile) {
            if (_singleMissile._missileAvailabilityStatus) {
                _singleMissile.missileStartPosition = _localTargetStartPosition;
                _singleMissile.setTargetPosition = _localTargetPosition;
                _singleMissile.gameObject.SetActive(true);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Unlike the missile methods this reports nothing, so a request is simply dropped when every
    /// explosion is busy.
    /// </summary>
    public void OnFireParticle(Vector3 _localTargetPosition) {
        foreach (ExplosionPool _singleParticle in _availableParticles) {
            if (_singleParticle._particleAvailibility) {
                _singleParticle.setTargetPosition = _localTargetPosition;
                _singleParticle.gameObject.SetActive(true);
                break;
            }
        }
    }
    /// <summary>
    /// Replaces any existing array. A count of 0 gives an empty array, so later searches find
    /// nothing. Each copy is parented to this object and deactivated straight away.
    /// </summary>
    public void createMissiles(int _missileCount) {
        _availableMissiles = new EnemyMissile[_missileCount];
        if (_missileCount != 0) {
            for (int _localLoop = 0; _localLoop < _availableMissiles.Length; _localLoop++) {
                _availableMissiles[_localLoop] = Instantiate(_missilesPrefab, Vector3.zero, Quaternion.identity).GetComponent<EnemyMissile>();
                _availableMissiles[_localLoop].transform.parent = transform; //parenting
                _availableMissiles[_localLoop].gameObject.SetActive(false);
            }
        }
    }
    public void createPlayerMissiles(int _missileCount) {
        _playerMissile = new EnemyMissile[_missileCount];
        if (_missileCount != 0) {
            for (int _localLoop = 0; _localLoop < _playerMissile.Length; _localLoop++) {
                _playerMissile[_localLoop] = Instantiate(_playerMissilePrefab, Vector3.zero, Quaternion.identity).GetComponent<EnemyMissile>();
                _playerMissile[_localLoop].transform.parent = transform; //parenting
                _playerMissile[_localLoop].gameObject.SetActive(false);
            }
        }
    }
    public void createExplosionParticles(int _particlesCount) {
        _availableParticles = new ExplosionPool[_particlesCount];
        if (_particlesCount != 0) {
            for (int _localLoop = 0; _localLoop < _availableParticles.Length; _localLoop++) {
                _availableParticles[_localLoop] = Instantiate(_explosionPrefab, Vector3.zero, Quaternion.identity).GetComponent<ExplosionPool>();
                _availableParticles[_localLoop].transform.parent = transform;
                _availableParticles[_localLoop].gameObject.SetActive(false);
            }
        }
    }
}
