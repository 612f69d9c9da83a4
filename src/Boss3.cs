/*
 * Boss variant that fires two leftward shots per volley. When isFiringLoop is set, volleys repeat
 * every loopTimer seconds from Start. Being hit swaps the flood effect for an explosion and a
 * metal sound. Each push-back also picks a new target 7–10 units ahead of the camera, and it can
 * fire straight away.
 */
using UnityEngine;

public class Boss3 : Boss {

	/// <summary>
	/// When set, every push-back from a hit also fires a volley.
	/// </summary>
	public bool fireAfterAutoMoving;

	void Start () {
		_loopTotal = numberOfLoop;
		reposition ();

		if (isFlyingSound)
			InvokeRepeating ("playFlySound", 0, 1f);
		// Unlike Boss, isFiringLoop here means a steady repeat, not a counted loop. numberOfLoop
		// is not read by this fire.
		if (isFiringLoop)
			InvokeRepeating ("fire", loopTimer, loopTimer);
		_maxHealth = health;
		updateBossHealthUI ();
	}

	private void autoMoving() {
		float camX = PlayerCamera.instance.getX ();
		float x = Random.Range (camX + 7f, camX + 10f);
		float y = Random.Range (-1.3f, 4.5f);
		this.targetPos = new Vector3 (x, y, this.transform.position.z);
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


		EnemyBullet bullet1 = Instantiate (firePrefab, attackPos, Quaternion.identity);
		bullet1.setExplosion ();
		bullet1.destroyOnDelay = true;
		// The second bullet uses the same prefab, position and direction as the first.
		bullet1.initialize (dir, Vector2.zero , false);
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
	}

	public override void showBossFloodEffect() {

		EffectManager.instance.showExplosionEffect (transform.position);
		SoundManager.instance.playMetalHit ();
	}

	public override void _pushBack() {
		transform.position += Vector3.right * 1.5f;
		// The base runAway is still scheduled by the hit handler. It runs a second later and
		// replaces this target with the upward run-away point.
		autoMoving ();

		if (fireAfterAutoMoving) {
			fire ();
		}
	}
}
