/*
 * Archer enemy that fires leftward bullets on a timer while the attack window set by the base
 * Enemy update is open. Its level picks the shot sound.
 */
using UnityEngine;

public class Archer : Enemy {

	public EnemyBullet bulletPrefab;
	public float firePerSecond = 1f;
	public int archerLevel;


	public override void startFire() {
		CancelInvoke ("fire");
		// firePerSecond is used as the interval in seconds between shots. The first shot comes at
		// once, and cancelling first keeps two repeats from stacking.
		InvokeRepeating ("fire", 0, firePerSecond);
	}

	public override void endFire(bool isDieByEnd = false) {
		CancelInvoke ("fire");
	}

	public override void fire() {

		if (GameManager.instance.getGameState () != GameManager.GameState.PLAYING)
			return;
		
		_anim.SetTrigger ("fire");
		if (archerLevel < 3)
			SoundManager.instance.playArrow ();
		else {
			SoundManager.instance.playFireLight ();
		}
	
		Vector2 dir = Vector2.left;
		EnemyBullet bullet = Instantiate (bulletPrefab, attackPoint.position, Quaternion.identity);
		bullet.initialize (dir, Vector2.zero);

	}
}
