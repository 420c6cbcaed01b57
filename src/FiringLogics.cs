/*
 * Relays particle hits on an enemy to its LocalEnemyAI, and flies a pooled enemy missile. A
 * launcher sets the start and target positions, then activates the missile. OnEnable places and
 * aims it, Update moves it forward, and a timer deactivates it, at which point OnDisable marks it
 * free again.
 */
using UnityEngine;

public class CollisionMessages : MonoBehaviour {

    [SerializeField]
    LocalEnemyAI _enemyAI;

    
    private void OnParticleCollision(GameObject _other)
    {

        // Only the tag of the particle system's object is passed on.
        _enemyAI.getLocalCollisionMessages(_other.gameObject.tag);
    }
}
public class EnemyMissile : MonoBehaviour
{
    

    /// <summary>
    /// This stays false from launch until the object is disabled again.
    /// </summary>
    public bool _missileAvailabilityStatus = true;

    [SerializeField]
    float _missileVelocity;

    [SerializeField]
    float _missileDActivationTime;

    [SerializeField]
    GameObject _explosionParticle;

    [SerializeField]
    GameObject _missileObject;

    [SerializeField]
    ParticleSystem _initialSmoke;

    [SerializeField]
    AudioClip _missileExplosionSound;

    [SerializeField]
    AudioClip _missilePassBySound;

    [SerializeField]
    AudioClip _missileLaunchSound;

    bool _timeStatus;

    AudioSource _localAudioSource;

    Vector3 _targetPosition;

    Vector3 _startPosition;

    ArmsPool _explosionPool;

    /// <summary>
    /// Set this and missileStartPosition before activation, since OnEnable reads both.
    /// </summary>
    public Vector3 setTargetPosition
    {
        set { _targetPosition = value; }
    }

    public Vector3 missileStartPosition
    {
        set { _startPosition = value; }
    }

    Vector3 _resetPosition
    {
        get { return Vector3.zero; }
    }

    void Awake()
    {
        _localAudioSource = gameObject.GetComponent<AudioSource>();

        _explosionPool = GameObject.FindGameObjectWithTag("Missile Pools").GetComponent<ArmsPool>();

        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        
        // The missile always lives _missileDActivationTime seconds, whether or not it hits
        // anything.
        Invoke("dActivateMissle", _missileDActivationTime);

        _localAudioSource.PlayOneShot(_missileLaunchSound);

        transform.position = _startPosition;

        _initialSmoke.Play(true);

        _timeStatus = true;

        _missileAvailabilityStatus = false;

        _missileObject.SetActive(true);

        transform.LookAt(_targetPosition);
    }

    void Update()
    {
        if (_timeStatus)
        {
            transform.position += transform.forward * Time.deltaTime * _missileVelocity;
        }
        
    }

    public void dActivateMissle()
    {
        _timeStatus = false;

        _missileObject.SetActive(false);

        // This is local zero, so the missile returns to its parent's origin.
        transform.localPosition = _resetPosition;

        this.gameObject.SetActive(false);

    }

    void OnDisable()
    {
        _missileAvailabilityStatus = true;
    }

    void OnCollisionEnter(Collision _other)
    {
        // A hit spawns a pooled explosion at the first contact point and hides the body, but
        // _timeStatus stays true, so the object keeps moving until the timer deactivates it.
        if (_other.gameObject.tag == "Helicopter" || _other.gameObject.tag == "Enemy" )
        {
            

            _explosionPool.OnFireParticle( _other.contacts[0].point );

            _localAudioSource.PlayOneShot(_missileExplosionSound);

            _missileObject.SetActive(false);

        }
        

    }
}
