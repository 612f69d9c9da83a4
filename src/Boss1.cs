/*
 * Boss variant that fires a single leftward shot every loopTimer seconds from Start. It keeps the
 * base attack-distance trigger and reposition cycle, and it also keeps itself ahead of the camera.
 * Its runAway does nothing, so hits push it back without sending it upward.
 */
using UnityEngine;

public class Boss1 : Boss {

	// Use this for initialization
	void Start () {
		_loopTotal = numberOfLoop;
		reposition ();

		if (isFlyingSound)
			InvokeRepeating ("playFlySound", 0, 1f);
		// Repeats regardless of isFiringLoop. fire itself skips shots while the game is not in the
		// PLAYING state.
		InvokeRepeating ("fire", loopTimer, loopTimer);
		_maxHealth = health;
		updateBossHealthUI ();
	}

	public override void fire () {

		if (GameManager.instance.getGameState () != GameManager.GameState.PLAYING)
			return;
		
		Vector3 attackPos = new Vector3 (attackPoint.position.x, attackPoint.position.y, -1f);
		SoundManager.instance.playFireLight ();
		Vector2 dir = Vector2.left;
		EnemyBullet bullet = Instantiate (firePrefab, attackPos, Quaternion.identity);
		bullet.setExplosion ();
		bullet.destroyOnDelay = true;
		bullet.initialize (dir, Vector2.zero , false);
	}


	void Update () {

		float distance =  this.transform.position.x - Player.instance.gameObject.transform.position.x;

		if (!fired) {
			if (distance > 0 && distance < this.attackDistance) {
				fire ();
				fired = true;
			}
		} else {
			if(distance < attackReposition)
				reposition ();
		}
		if (GameManager.instance.getGameState () == GameManager.GameState.PLAYING) {
			float step = speed * Time.deltaTime; // calculate distance to move
			transform.position = Vector3.MoveTowards (transform.position, targetPos, step);
		}

		// Whenever the boss drifts to within 4 units of the camera's x, it picks a new target 4–8
		// units ahead of the camera at a height from -3 to 4.
		if (this.transform.position.x < (PlayerCamera.instance.getX () + 4f))
			reposMoving ();
	}

	private void reposMoving() {
		float camX = PlayerCamera.instance.getX ();
		float x = Random.Range (camX + 4f, camX + 8f);
		float y = Random.Range (-3f, 4f);
		this.targetPos = new Vector3 (x, y, this.transform.position.z);
	}

	/// <summary>
	/// Empty, so the runAway calls that Boss schedules on hits have no effect.
	/// </summary>
	protected override void runAway() {
	}


}
