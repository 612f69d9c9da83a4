/*
 * Tracks the player's x while keeping its own height, and ends the game with a big explosion when
 * the Player-tagged object touches it.
 */
using UnityEngine;

public class DeadLine : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (Player.instance.transform.position.x, transform.position.y, 0);
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Player") {
			EffectManager.instance.showExplosionEffectBig (Player.instance.gameObject.transform.position);
			GameManager.instance.endGame ();
		}
	}
}
