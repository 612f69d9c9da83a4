/*
 * On player contact, asks whichever platform manager exists to add the next background, then
 * destroys itself so it fires once.
 */
using UnityEngine;

public class NeedMoreBackground : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		string tag = other.gameObject.tag;

		if (tag == "Player") {
			if (PlatformManager.instance != null) {
				PlatformManager.instance.showMoreBackground ();
			} else if (PlatformManagerTut.instance != null) {
				PlatformManagerTut.instance.showMoreBackground ();
			}
			Destroy (this.gameObject);
		}
	}
}
