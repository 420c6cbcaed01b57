/*
 * On each particle collision reported to this object, chooses which effect can emit by setting its
 * max particles. Water turns on the splash; anything else turns on the sparks and, unless this
 * object is tagged Bullet, plays the explosion sound.
 */
using UnityEngine;

public class ParticleCollisionHandler : MonoBehaviour
{

	[SerializeField]
	private ParticleSystem _waterSplash;
	[SerializeField]
	private ParticleSystem _groundSparks;

	[SerializeField]
	private AudioClip _groundExplosionSound;


	AudioSource _localAudioSource;

	void Start ()
	{
		_localAudioSource = gameObject.AddComponent<AudioSource> ();
	}

	void OnParticleCollision (GameObject _other)
	{
		
		if (_other.gameObject.tag == "Water") {
			_waterSplash.maxParticles = 1000;
			_groundSparks.maxParticles = 0;
		} else {
			_waterSplash.maxParticles = 0;
			_groundSparks.maxParticles = 1000;

			if (gameObject.tag != "Bullet") {
				_localAudioSource.PlayOneShot (_groundExplosionSound);
			}
		}
	}
}
