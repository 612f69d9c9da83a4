/*
 * Damage trigger on an enemy sword swing. Touching the player hurts them unless god mode is on,
 * and either way the swing object is destroyed. A player weapon destroys it, except that a
 * shuriken only wears its damage down until it reaches zero.
 */
using UnityEngine;

public class EnemySwordWeapon : MonoBehaviour {

	[HideInInspector]
	public Quaternion customQuaternion;
	public int damage = 10;
	public bool destroyOnDelay;
	private bool _isExplosion;

	void OnTriggerEnter2D(Collider2D other) {

		if (GameManager.instance.getGameState () != GameManager.GameState.PLAYING)
			return;

		string colliderTag = other.gameObject.tag;

		// In god mode the swing is blocked with a metal hit and destroyed without hurting the
		// player.
		if (colliderTag == "Player") {

			if (Player.instance.isGodMode ()) {
				SoundManager.instance.playMetalHit ();
				EffectManager.instance.showWeaponHit (transform.position);
				destroyMe ();
				return;
			}

			Player.instance.showHurt (_isExplosion);
			PowerManager.instance.decreaseLife (damage);
			ScoreManager.instance.resetHit ();

			destroyMe ();


			//sword weapon
		} else if (colliderTag == "ninja_weapon_sword" || colliderTag == "ninja_weapon_shuriken"  || colliderTag ==  "ninja_weapon_skill"
			|| colliderTag ==  "ninja_weapon_skill1" || colliderTag ==  "ninja_weapon_skill2" || colliderTag ==  "ninja_weapon_skill3") {

			if (_isExplosion) {
				EffectManager.instance.showExplosionEffect (transform.position);
				SoundManager.instance.playFireLight ();
			} else {
				SoundManager.instance.playMetalHit ();
				EffectManager.instance.showWeaponHit (transform.position);
			}

			//shuriken, minus damage
			if (colliderTag == "ninja_weapon_shuriken") {
				int power;
				NinjaBullet ninjaBullet = other.gameObject.GetComponent<NinjaBullet> ();
				power = ninjaBullet.getDamage ();
				ninjaBullet.decreaseDamage (damage);
				damage -= power;
				if (damage <= 0) {
					destroyMe ();
				}
			} else {
				destroyMe ();
			}

		} 
	}

	public void destroyMe() {
		Destroy (this.gameObject);
	}
}
