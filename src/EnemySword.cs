/*
 * Melee enemy that swings once when the player comes within range. A swing spawns an attack-range
 * object at attackPoint for half a second. That object is removed early if the attack window ends.
 */
using UnityEngine;

public class EnemySword : Enemy {

	public GameObject attackRangePrefab;
	private GameObject _swordAttack;

	void Start () {
		_anim = GetComponent<Animator> ();
	}

	void Update () {

		if (GameManager.instance.isPlayingGame ()) {
			if (!_startedFire) {
				//start fire
				if (transform.position.x - Player.instance.getX () <= aheadAttackDistance) {
					_startedFire = true;
					startFire ();
				}
			} else if (!_endedFire) {
				//end fire
				if (Player.instance.getX () - transform.position.x >= endAttackDistance) {
					_endedFire = true;
					endFire ();
				}
			}

		}
	}

	public override void startFire() {
		// One swing per approach, since the base window logic calls startFire only once.
		fire ();
	}

	public override void endFire(bool isDieByEnd = false) {
		_destroySword ();
	}

	public override void fire() {

		if (GameManager.instance.getGameState () != GameManager.GameState.PLAYING)
			return;
		
		_anim.SetTrigger ("fire");
		_swordAttack = Instantiate (attackRangePrefab, attackPoint.position, Quaternion.identity);
		// The attack object is cleared after 0.5 seconds. endFire may also clear it earlier.
		Invoke ("_destroySword", 0.5f);
		SoundManager.instance.playSwordAttack ();
		
	}

	private void _destroySword() {
		if (_swordAttack != null)
			Destroy (_swordAttack);
	}

	public override void destroyDelay() {

		// Sword kills on this enemy destroy it at once, without the base 0.3-second delay.
		destroyMe ();
	}
}
