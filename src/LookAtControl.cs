/*
 * Turns this object every physics step to face target_'s current position, and target_ must be set
 * before the first FixedUpdate.
 */
using UnityEngine;

public class LookAtControl : MonoBehaviour {
	

	public GameObject target_;
	
	private Transform myTransform_;

	void Awake(){
		myTransform_ = gameObject.transform;
	}
	
	void FixedUpdate(){
		myTransform_.LookAt(target_.transform.position);
	}
}
