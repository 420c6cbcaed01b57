/*
 * Pooled explosion effect. Enabling it moves it to the assigned target, marks it busy and plays
 * its particle system; a timed Invoke then returns it to local zero and disables it, and OnDisable
 * marks it free again.
 */
using UnityEngine;

public class ExplosionPool : MonoBehaviour {
    [SerializeField] float _particleDActivationTime;
    [SerializeField] ParticleSystem _localParticleSystem;
    public bool _particleAvailibility = true;
    private Vector3 _targetPosition;
    public Vector3 setTargetPosition {
        set { _targetPosition = value; }
    }
    private Vector3 _resetPosition { //Resets the target-->0 so that the particle can be reactivated later
        get { return Vector3.zero; }
    }
    private void Awake() {
        gameObject.SetActive(false);
    }
    private void OnEnable() {
        // OnEnable runs on each activation, so every use schedules its own deactivation timer.
        Invoke("dActivateMissle", _particleDActivationTime);
        transform.position = _targetPosition;
        _particleAvailibility = false;
        _localParticleSystem.Play(true);
    }
    public void dActivateMissle() {
        transform.localPosition = _resetPosition;
        gameObject.SetActive(false);
    }
    private void OnDisable() {
        _particleAvailibility = true;
    }
}
