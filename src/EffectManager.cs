/*
 * Singleton that spawns short-lived visual effect prefabs at a given position. Each spawned object
 * is destroyed after a fixed delay of 0.4 to 2 seconds.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {



	public GameObject floodEffect;
	public GameObject floodEffectSmall;
	public GameObject explosionEffect;
	public GameObject explosionEffectBig;
	public GameObject weaponHit;

	//singleton
	public static EffectManager instance = null;

	/// <summary>
	/// The first instance to wake becomes the shared instance. Any later copy destroys its own
	/// GameObject.
	/// </summary>
	void Awake () {
		if (instance == null)
			instance = this;
		//otherwise set the instance to be this created object
		else if (instance != this)
			Destroy (gameObject);
	}

	public void showFloodEffect(Vector3 pos) {
		GameObject effectObj = Instantiate (floodEffect, pos, Quaternion.identity);
		Destroy (effectObj, 0.5f);
	}

	public void showFloodEffectSmall(Vector3 pos) {
		GameObject effectObj = Instantiate (floodEffectSmall, pos, Quaternion.identity);
		Destroy (effectObj, 0.5f);
	}

	public void showWeaponHit(Vector3 pos) {
		GameObject effectObj = Instantiate (weaponHit, pos, Quaternion.identity);
		Destroy (effectObj, 0.4f);
	}

	public void showExplosionEffect(Vector3 pos) {
		GameObject effectObj = Instantiate (explosionEffect, pos, Quaternion.identity);
		Destroy (effectObj, 0.5f);
	}

	public void showExplosionEffectBig(Vector3 pos) {
		GameObject effectObj = Instantiate (explosionEffectBig, pos, Quaternion.identity);
		// The big explosion lives longer, 2 seconds, than the other effects at 0.5 seconds or
		// less.
		Destroy (effectObj, 2f);
	}
}
