/*
 * Keeps this enemy in Targeting's list of rendered targets while any camera renders it, and
 * removes it when it leaves view or is destroyed.
 */
using UnityEngine;

public class EnemyStacks : MonoBehaviour{
	public bool _visibility;
	void OnBecameVisible(){
		Targeting._globalAddRenderedTargetScheme (gameObject,transform);
		_visibility = true;
	}

	void OnBecameInvisible(){
		Targeting._globalRemoveRenderedTargetScheme (gameObject,transform);
		_visibility = false;
	}

	void OnDestroy(){
		Targeting._globalRemoveRenderedTargetScheme (gameObject, transform);
		_visibility = false;
	}
}
