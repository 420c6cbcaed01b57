/*
 * Keeps enemy units under this object in two dictionaries, idle and attacking, and moves each unit
 * between them as units report in. Units ask it whether the player hit spot is in range and in
 * sight, and take random aim points gathered at Awake. The first sighting starts a repeating alert
 * that prompts idle units until no unit is attacking. Counted kills schedule a win broadcast to
 * the game manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CentralMind : MonoBehaviour
{

    [SerializeField]
    string _playerTag = "Helicopter";

    [SerializeField]
    bool _victoryConditionOnCount = true;

    /// <summary>
    /// These are static, so every enemy reads one value; Awake copies the inspector amount here,
    /// and any read before that sees zero.
    /// </summary>
    public static float _enemyBulletDemage;

    public static float _enemyMissileDemage;

    [SerializeField]
    float _bulletDemageAmmount;

    [SerializeField]
    float _missileDemangeAmmount;

    [SerializeField]
    float _totalEnemyUnitytoKill;

    /// <summary>
    /// Idle units, keyed by their child object; the move methods keep each unit in at most one of
    /// this and _attackingUnits.
    /// </summary>
    Dictionary<GameObject, LocalEnemyAI> _availableEnemyUnits = new Dictionary<GameObject, LocalEnemyAI>();

    Dictionary<GameObject, LocalEnemyAI> _attackingUnits = new Dictionary<GameObject, LocalEnemyAI>();

    bool _broadCastStatus;

    Transform[] _weakShootingSpots;

    Transform[] _mediumShootingSpots;

    GameObject[] _targetMissingSpots;

    Transform _playerHitSpot;

    /// <summary>
    /// This is static, so every CentralMind shares it; it is true while the repeating alert runs,
    /// and each level's Awake clears it.
    /// </summary>
    public static bool _globalEnemyDetection = false;

    public float _aiAwakeningRate;

    public float _aiRepeatingRate;

    RaycastHit _hitInfo;

    /// <summary>
    /// Kills counted so far, compared for equality against _totalEnemyUnitytoKill.
    /// </summary>
    float _localCount;

    GameObject _gameManager;
    void Awake()
    {
        // Enemies are read once here, so children activated later are never tracked.
        getEnemies();
        _globalEnemyDetection = false;
        _targetMissingSpots = GameObject.FindGameObjectsWithTag("Shooting Spot");

        _playerHitSpot = GameObject.FindGameObjectWithTag("Player Hit Spot").transform;

        _gameManager = GameObject.FindGameObjectWithTag("Gamemanager");

        setShootingSpots();

        _enemyBulletDemage = _bulletDemageAmmount;

        _enemyMissileDemage = _missileDemangeAmmount;
    }

    /// <summary>
    /// True only when the unit is within _maxOutRangeDistance of the player hit spot and has a
    /// clear line to it; the distance test runs first, so the linecast is skipped for far units.
    /// </summary>
    public bool canAttack(Transform _enemyTransform, float _maxOutRangeDistance)
    {
        if (Vector3.Distance(_enemyTransform.position, _playerHitSpot.position) <= _maxOutRangeDistance && isTargetInSight(_enemyTransform))
        {
            return true;
        }

        return false;
    }

    public bool isTargetInSight(Transform _enemyTransform)
    {
        // The line runs from the unit's first child to the hit spot, and the first collider struck
        // must carry the player tag, so any obstacle in between blocks sight.
        if (Physics.Linecast(_enemyTransform.GetChild(0).transform.position, _playerHitSpot.position, out _hitInfo ))
        {
            if (_hitInfo.collider.tag == _playerTag)
            {
                return true;
            }
        }

        return false;
    }

    public bool targetDistance(Transform _enemyTransform, float _extremeDistance)
    {
        if ( Vector3.Distance(_enemyTransform.position, _playerHitSpot.transform.position) <= _extremeDistance )
        {
            return true;
        }

        return false;
    }

    public float targetDistanceCalculated(Transform _enemyTransform, float _extremeDistance)
    {
        return Vector3.Distance(_enemyTransform.position, _playerHitSpot.transform.position);
    }

    void getEnemies()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                // A child with no LocalEnemyAI of its own is filed under its first child, which
                // carries it and reports with its own object.
                if (transform.GetChild(i).GetComponent<LocalEnemyAI>())
                {
                    _availableEnemyUnits.Add(transform.GetChild(i).gameObject, transform.GetChild(i).GetComponent<LocalEnemyAI>());
                }
                else
                {
                    _availableEnemyUnits.Add(transform.GetChild(i).GetChild(0).gameObject, transform.GetChild(i).GetChild(0).GetComponent<LocalEnemyAI>());
                }
                   
            }
        }
    }

    public void addAtackingUnits(GameObject _localGameObject)
    {
        // Moves a unit from idle to attacking; unknown or already attacking units are ignored.
        if (_availableEnemyUnits.ContainsKey(_localGameObject) && !_attackingUnits.ContainsKey(_localGameObject))
        {
            LocalEnemyAI _localAI;

            _availableEnemyUnits.TryGetValue(_localGameObject, out _localAI);

            _attackingUnits.Add(_localGameObject, _localAI);

            _availableEnemyUnits.Remove(_localGameObject);
        }
    }

    /// <summary>
    /// Runs repeatedly after setEnemySighted; once no unit is attacking, it clears the shared flag
    /// and stops repeating, but still prompts every idle unit this last time.
    /// </summary>
    public void alertOtherUnits()
    {
        if (_attackingUnits.Count == 0)
        {
            _globalEnemyDetection = false;
        }
        
        if(!_globalEnemyDetection)
        {
            CancelInvoke("alertOtherUnits");
        }

        foreach (KeyValuePair<GameObject, LocalEnemyAI> _localKey in _availableEnemyUnits)
        {
            _localKey.Value.shootingStatus();
        }
    }

    public void removeAttackingUnits(GameObject _localGameObject)
    {
        // Reverse of addAtackingUnits, returning an attacking unit to the idle set.
        if (_attackingUnits.ContainsKey(_localGameObject) && !_availableEnemyUnits.ContainsKey(_localGameObject))
        {
            LocalEnemyAI _localAI;

            _attackingUnits.TryGetValue(_localGameObject, out _localAI);

            _availableEnemyUnits.Add(_localGameObject, _localAI);

            _attackingUnits.Remove(_localGameObject);
        }
    }

    void setShootingSpots()
    {
        // Weak spots hold every shooting spot plus the player hit spot at the last index; with 4
        // spots the array has 5 entries, 0 to 3 being spots and 4 the hit spot.
        _weakShootingSpots = new Transform[_targetMissingSpots.Length + 1];

        _mediumShootingSpots = new Transform[3];

        int _localCheckSpot = 0;

        foreach (GameObject _transformEntry in _targetMissingSpots)
        {
            _weakShootingSpots[_localCheckSpot] = _transformEntry.transform;
            _localCheckSpot++;
        }

        _weakShootingSpots[_localCheckSpot++] = _playerHitSpot.transform;

        _mediumShootingSpots[0] = _playerHitSpot;

        // Random.Range with int bounds excludes the upper bound, so with 5 entries this draws from
        // 0 to 3 and never the hit spot.
        _mediumShootingSpots[1] = _weakShootingSpots[Random.Range(0, _weakShootingSpots.Length - 1)];

        _mediumShootingSpots[2] = _weakShootingSpots[Random.Range(0, _weakShootingSpots.Length - 1)];
    }

    public Vector3 getWeakShootPosition
    {
        // Any entry can come up, the hit spot included; with 4 spots it is chosen one time in 5.
        get { return _weakShootingSpots[Random.Range(0, _weakShootingSpots.Length)].position; }
    }

    public Vector3 getMediumShootPosition
    {
        get { return _mediumShootingSpots[Random.Range(0, _mediumShootingSpots.Length)].position; }
    }

    public Vector3 getStrongShootingPosition
    {
        get { return _playerHitSpot.position; }
    }

    public void setEnemySighted()
    {

        // Only the first sighting starts the alert loop, which first fires after _aiAwakeningRate
        // seconds and then repeats every _aiRepeatingRate seconds.
        if (!_globalEnemyDetection)
        {
            _globalEnemyDetection = true;

            InvokeRepeating("alertOtherUnits", _aiAwakeningRate, _aiRepeatingRate);
        }

        
            
    }

    /// <summary>
    /// Drops a destroyed unit from both sets; _increment makes it count toward victory.
    /// </summary>
    public void removeUnit(GameObject _localKey, bool _increment)
    {
        
        if (_increment)
        {
            _localCount++;

        }

        if (_availableEnemyUnits.ContainsKey(_localKey) || _attackingUnits.ContainsKey(_localKey))
        {
            _availableEnemyUnits.Remove(_localKey);

            _attackingUnits.Remove(_localKey);

        }

        // The flag makes the win broadcast happen once, two seconds after the count exactly equals
        // the total.
        if (_localCount == _totalEnemyUnitytoKill  && _victoryConditionOnCount && !_broadCastStatus)
        {
            _broadCastStatus = true;

            Invoke("globalBroadCast", 2);

        }

    }

    /// <summary>
    /// Counts a kill and schedules the win without checking _victoryConditionOnCount or
    /// _broadCastStatus.
    /// </summary>
    public void independentUnitMessaging()
    {
        _localCount++;

        if (_localCount == _totalEnemyUnitytoKill)
        {
            targetBroadCastSource();
        }

    }

    public void targetBroadCastSource()
    {
        Invoke("globalBroadCast", 2);
    }

    public void globalBroadCast()
    {
        // BroadcastMessage calls GameCondition on the game manager object and all its children.
        _gameManager.BroadcastMessage("GameCondition", Gamemanager.GameStatus.Win);
    }

    void targetAlertUnits()
    {
        foreach(KeyValuePair<GameObject,LocalEnemyAI> _localEnemyKeyValue in _availableEnemyUnits)
        {
            _localEnemyKeyValue.Value.shootingStatus();
        }
    }
}
