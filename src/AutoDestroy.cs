/*
 * Destroys its own game object destroyAfterTime seconds after Awake, three by default.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	public float destroyAfterTime = 3f;

	void Awake(){
		Destroy (this.gameObject, destroyAfterTime);
	}
}
