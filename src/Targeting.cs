/*
 * Aims the player's turrets and manages guided-missile lock. Other scripts register and unregister
 * targets through two static delegates set in Start. Each frame the targets are narrowed in three
 * stages: clear line of sight, then inside a viewport rectangle and depth limit, then close enough
 * for a missile. Turrets look at a raycast hit toward the first aimed target or toward the
 * crosshair's resting point. fireMissile launches a pooled player missile only while a lock is
 * held and missiles remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Targeting : MonoBehaviour {
    [SerializeField] string[] _tags;
    [SerializeField] Vector2 _minViewPortDistance;
    [SerializeField] Vector2 _maxViewPortDistance;
    [SerializeField] float _viewPortDistanceZ;
    [SerializeField] float _viewPortDistanceZForMissile;
    /// <summary>
    /// These are static, so only the most recently started Targeting instance receives
    /// registrations.
    /// </summary>
    public static AddRenderedTarget _globalAddRenderedTargetScheme; //public function to assign
    public static RemoveRenderedTarget _globalRemoveRenderedTargetScheme; //public function to assign
    private Camera _mainCamera;
    /// <summary>
    /// Stage one holds every registered target. _rayCastFiltered keeps those with line of sight,
    /// and _finalFilteredValues keeps those also inside the viewport window.
    /// </summary>
    private Dictionary<GameObject, Transform> _renderedTarget = new Dictionary<GameObject, Transform>();
    private Dictionary<GameObject, Transform> _rayCastFiltered = new Dictionary<GameObject, Transform>();
    private Dictionary<GameObject, Transform> _finalFilteredValues = new Dictionary<GameObject, Transform>();
    private Ray _ray;
    private RaycastHit _hit;
    private Transform[] _gunTurrets;
    private Transform[] _missilesTurrets;
    private Vector3 _normalPosition;
    private GUITexture _localGuiTexture;
    [SerializeField] GameObject _guidedMissiles;
    [SerializeField] bool _availableMissiles;
    //missiles
    [SerializeField] int _availableMissileCount;
    [SerializeField] Text _availableMissileUIText;
    [SerializeField] GameObject _bigMissileButton;
    private bool _targetlocked;
    private ArmsPool _localArmsPool;
    private Transform _missileTargetPosition; //for tracking the missile positioning
    private Transform _missileShootingPoint; //for firing the missile
    private Dictionary<GameObject, Transform> _missleFilter = new Dictionary<GameObject, Transform>();
    #region //unity void methods
    void Start() {
        _mainCamera = Camera.main;
        getTurrets(GLOBAL_TURRETS_TAGS.GUNS);
        getTurrets(GLOBAL_TURRETS_TAGS.MISSILES);
        _globalAddRenderedTargetScheme = new AddRenderedTarget(addRender);
        _globalRemoveRenderedTargetScheme = new RemoveRenderedTarget(removeRender);
        _normalPosition = transform.position;
        _localGuiTexture = GetComponent<GUITexture>();
        _missileShootingPoint = GameObject.FindGameObjectWithTag("Missile Shooting Point").transform;
        _localArmsPool = GameObject.FindGameObjectWithTag("Missile Pools").GetComponent<ArmsPool>();
        // Helicopter 0 gets no big missiles. The others take the count for the current level;
        // "Level" is 1-based, so level 1 reads index 0.
        if (PlayerPrefs.GetInt("Active Helicopter", 0) == 0) {
            _availableMissileCount = 0;
        } else {
            _availableMissileCount = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>()._bigMissiles[PlayerPrefs.GetInt("Level", 1) - 1];
        }
        _availableMissiles = _availableMissileCount > 0 ? true : false;
        //UI changes
        _bigMissileButton.SetActive(_availableMissiles);
        _availableMissileUIText.text = _availableMissileCount.ToString();
    }
    /// <summary>
    /// Line-of-sight filtering runs first so the later stages work on this frame's visible set.
    /// </summary>
    void Update() {
        //ray collission filter
        localRenderFilter();
        //target processing
        localTargetProcessing();
        //missile processing
        localMissileProcessing();
    }
    #endregion

    #region //local void methods
    private void localTargetProcessing() {
        // Entries are added or removed in place, so a target that leaves the window and later
        // returns is added again.
        foreach (KeyValuePair<GameObject, Transform> allTargetObjects in _rayCastFiltered) {
            if (viewPortFilter(allTargetObjects.Value)) {
                if (!_finalFilteredValues.ContainsKey(allTargetObjects.Key)) {
                    _finalFilteredValues.Add(allTargetObjects.Key, allTargetObjects.Value);
                }
            } else {
                _finalFilteredValues.Remove(allTargetObjects.Key);
            }
        }
        // Aims at the first child of whichever target the dictionary enumerates first and tints
        // the crosshair. With no target it falls back to the resting point.
        if (_finalFilteredValues.Count > 0) {
            normalTargeting(_finalFilteredValues.Keys.ElementAt(0).transform.GetChild(0).transform.position, false);
            _localGuiTexture.color = new Color(0.5f, 0, 0, 0.3f);
        } else {
            normalTargeting(_normalPosition, true);
            _localGuiTexture.color = new Color(0.6f, 1, 1, 0.2f);
        }
    }
    private void localRenderFilter() {
        foreach (KeyValuePair<GameObject, Transform> allTargetObjects in _renderedTarget) {
            if (filterViewAbleObjects(allTargetObjects.Value)) {
                if (!_rayCastFiltered.ContainsKey(allTargetObjects.Key)) {
                    _rayCastFiltered.Add(allTargetObjects.Key, allTargetObjects.Value);
                }
            } else {
                // Losing line of sight also drops the target from the later stages, so none of
                // them keeps a stale entry.
                _rayCastFiltered.Remove(allTargetObjects.Key);
                _finalFilteredValues.Remove(allTargetObjects.Key);
                _missleFilter.Remove(allTargetObjects.Key);
            }
        }
    }
    private bool filterViewAbleObjects(Transform _position) {
        RaycastHit _hitRay;
        // This object's own position is read as viewport coordinates and turned into the world
        // start point of the line-of-sight cast; layer 9 is excluded from the cast.
        Vector3 _raycasPoint = _mainCamera.ViewportToWorldPoint(transform.position);
        if (Physics.Linecast(_raycasPoint, _position.position, out _hitRay, ~(1 << 9))) {
            if (_hitRay.collider.gameObject.tag == "Enemy") {
                // A target counts as visible when the first Enemy-tagged object hit is the target
                // itself, or is an object whose first child is the target.
                if (_hitRay.collider.gameObject == _position.gameObject ||
                _hitRay.collider.transform.GetChild(0).gameObject == _position.gameObject) { //when something hits
                    return true;
                }
            }
        }
        return false;
    }
    private bool viewPortFilter(Transform _localTransform) {
        Vector3 _objectPosition = _mainCamera.WorldToViewportPoint(_localTransform.GetChild(0).transform.position);
        // z is the distance in front of the camera, so it bounds how far away a target can be. x
        // and y must lie inside the configured min–max rectangle.
        if (_objectPosition.x >= _minViewPortDistance.x && _objectPosition.y >= _minViewPortDistance.y && _objectPosition.x <= _maxViewPortDistance.x && _objectPosition.y <= _maxViewPortDistance.y && _objectPosition.z <= _viewPortDistanceZ) {
            return true; //is inside the screen
        } else {
            return false;
        }
    }
    /// <summary>
    /// When _targetingType is true, the position is already a viewport point (the resting
    /// position); otherwise it is a world point and is converted first. If the ray hits nothing,
    /// turrets keep their last orientation.
    /// </summary>
    private void normalTargeting(Vector3 _targetingPosition, bool _targetingType) {
        Vector3 _convertToVector = Vector3.zero;
        if (!_targetingType) {
            _convertToVector = _mainCamera.WorldToViewportPoint(_targetingPosition);
        }
        _ray = _mainCamera.ViewportPointToRay(_targetingType == true ? _targetingPosition : _convertToVector);
        if (Physics.Raycast(_ray, out _hit, Mathf.Infinity, ~(1 << 9))) { //ignore layer 9
            localLookAt(_gunTurrets, _hit.point);
            localLookAt(_missilesTurrets, _hit.point);
        }
    }
    /// <summary>
    /// Duplicate registrations are ignored.
    /// </summary>
    private void addRender(GameObject _gameObject, Transform _transform) {
        if (!_renderedTarget.ContainsKey(_gameObject)) {
            _renderedTarget.Add(_gameObject, _transform);
        }
    }
    /// <summary>
    /// Removal clears the object from every stage, so no stage keeps a reference to it.
    /// </summary>
    private void removeRender(GameObject _gameObject, Transform _transform) {
        _renderedTarget.Remove(_gameObject);
        _rayCastFiltered.Remove(_gameObject);
        _finalFilteredValues.Remove(_gameObject);
        _missleFilter.Remove(_gameObject);
    }
    private void localMissileProcessing() {
        // While locked, no new candidates are added, so the lock stays on the same target. It is
        // still pruned when the target loses line of sight or unregisters.
        if (_availableMissiles && !_targetlocked) {
            foreach (KeyValuePair<GameObject, Transform> allTargetObjects in _rayCastFiltered) {
                if (missileTargetFilter(allTargetObjects.Value)) {
                    if (!_missleFilter.ContainsKey(allTargetObjects.Key)) {
                        _missleFilter.Add(allTargetObjects.Key, allTargetObjects.Value);
                    }
                } else {
                    _missleFilter.Remove(allTargetObjects.Key);
                }
            }
        }
        // The indicator follows the chosen target's viewport position. Lock holds only while its
        // depth stays within the missile range.
        if (_missleFilter.Count != 0) {
            _missileTargetPosition = _missleFilter.Keys.ElementAt(0).transform;
            Vector3 _targetPosition = _mainCamera.WorldToViewportPoint(_missileTargetPosition.position);
            _guidedMissiles.transform.position = _targetPosition;
            _guidedMissiles.SetActive(true);
            if (_targetPosition.z <= _viewPortDistanceZForMissile) {
                _targetlocked = true;
            } else {
                _targetlocked = false;
            }
        } else {
            _guidedMissiles.SetActive(false);
            _targetlocked = false;
        }
    }
    private bool missileTargetFilter(Transform _localPosition) {
        if (_mainCamera.WorldToViewportPoint(_localPosition.position).z <= _viewPortDistanceZForMissile) {
            return true;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// Collects the transforms of all objects carrying the gun or missile tag from _tags, indexed
    /// by the enum. Turrets spawned after Start are not included.
    /// </summary>
    private void getTurrets(GLOBAL_TURRETS_TAGS _localTag) {
        int _localCount = 0;
        if (_localTag == GLOBAL_TURRETS_TAGS.GUNS) {
            GameObject[] _localData = GameObject.FindGameObjectsWithTag(_tags[(int)GLOBAL_TURRETS_TAGS.GUNS]);
            _gunTurrets = new Transform[_localData.Length];
            foreach (GameObject singleLocalData in _localData) {
                _gunTurrets[_localCount] = singleLocalData.transform;
                _localCount++;
            }
        } else {
            GameObject[] _localData = GameObject.FindGameObjectsWithTag(_tags[(int)GLOBAL_TURRETS_TAGS.MISSILES]);
            _missilesTurrets = new Transform[_localData.Length];
            foreach (GameObject singleLocalData in _localData) {
                _missilesTurrets[_localCount] = singleLocalData.transform;
                _localCount++;
            }
        }
    }
    private void localLookAt(Transform[] _localTransform, Vector3 _lookPosition) {
        foreach (Transform _localListTransform in _localTransform) {
            _localListTransform.LookAt(_lookPosition);
        }
    }
    public void fireMissile() {
        if (_targetlocked && _availableMissileCount > 0) {
            // The missile is aimed at the target's first child. The count drops only if the pool
            // had a free missile, and reaching 0 stops further missile targeting.
            if (_localArmsPool.OnFirePlayerMissile(_missileShootingPoint.position, _missileTargetPosition.GetChild(0).transform.position)) {
                _availableMissileCount--;
                _availableMissileUIText.text = _availableMissileCount.ToString();
                _availableMissiles = _availableMissileCount > 0 ? true : false;
            }
        }
    }
    #region //enums
    private enum GLOBAL_TURRETS_TAGS {
        GUNS, MISSILES
    }
    public delegate void AddRenderedTarget(GameObject _localObject, Transform _localTransform);
    public delegate void RemoveRenderedTarget(GameObject _localObject, Transform _localTransform);
    #endregion
}
