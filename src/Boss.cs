/*
 * Flying boss that waits ahead of the player, fires when the player comes within attackDistance,
 * and repositions 30 units ahead once the player has passed it. Update drives the cycle with the
 * fired flag: fire, then reposition, then fire again. Hits from contact in god mode, the sword or
 * ninja projectiles lower health and push the boss back. Each hit also schedules runAway, which
 * sends the boss upward. Health changes are mirrored to the boss health UI, and at zero health the
 * boss explodes, reports its death and pays coins equal to its starting health.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

	public Transform attackPoint;
	public Transform attackPoint1;
	public Transform attackPoint2;
	public EnemyBullet firePrefab;
	public float loopTimer = 1f;
	public int numberOfLoop = 2;
	public int health = 100;
	/// <summary>
	/// Overwritten with health in Start. It is the denominator of the health bar and the coin
	/// reward on death.
	/// </summary>
	protected int _maxHealth = 100;
	public float attackDistance = 8f;
	public float attackReposition = -10f;
	public bool isFiringLoop;
	public float speed = 5f;
	public Animator anim;
	public bool isFlyingSound = true;

	protected Vector3 targetPos;
	protected bool fired;
	protected int _loopTotal;
	protected bool _isReceivingHurt;
	// Use this for initialization
	void Start () {
		// Keeps the configured loop count so reposition can restore numberOfLoop after fire has
		// counted it down.
		_loopTotal = numberOfLoop;
		reposition ();

		// The fly sound repeats every second until playFlySound finds a ShopSkillUI instance.
		InvokeRepeating ("playFlySound", 0, 1f);
		_maxHealth = health;
		updateBossHealthUI ();
	}

	protected void playFlySound() {
		SoundManager.instance.playFlyBossSound ();
		if (ShopSkillUI.instance != null)
			CancelInvoke ("playFlySound");
	}

	public virtual void fire () {

		if (GameManager.instance.getGameState () != GameManager.GameState.PLAYING)
			return;
		
		Vector3 attackPos = new Vector3 (attackPoint.position.x, attackPoint.position.y, -1f);
		SoundManager.instance.playFireLight ();
		// The first shot heads left and downward and takes attackPoint's rotation through
		// customQuaternion. The second shot goes straight left.
		Vector2 dir = new Vector2 (-1f, -0.5f);
		EnemyBullet bullet = Instantiate (firePrefab, attackPos, Quaternion.identity);
		bullet.customQuaternion = attackPoint.transform.rotation;
		bullet.setExplosion ();
		bullet.destroyOnDelay = true;
		bullet.initialize (dir, Vector2.zero , true);

		dir = Vector2.left;
		EnemyBullet bullet1 = Instantiate (firePrefab, attackPos, Quaternion.identity);
		bullet1.setExplosion ();
		bullet1.destroyOnDelay = true;
		bullet1.initialize (dir, Vector2.zero);


		// With numberOfLoop 2, the first call lowers it to 1 and schedules one more fire after
		// loopTimer. That call sees 1 and stops, so two volleys are fired in total.
		if (isFiringLoop && numberOfLoop > 1) {
			numberOfLoop--;
			CancelInvoke ("fire");
			Invoke ("fire", loopTimer);
		}
	}

	public void firemove() {
	}

	void Update () {

		// Positive while the boss is to the right of the player.
		float distance =  this.transform.position.x - Player.instance.gameObject.transform.position.x;

		if (!fired) {
			// Fires once per pass. The fired flag then blocks more shots until reposition clears
			// it.
			if (distance > 0 && distance < this.attackDistance) {
				fire ();
				fired = true;
			}
		} else {
			// With the default -10, this triggers once the player is more than 10 units to the
			// right of the boss.
			if(distance < attackReposition)
				reposition ();
		}
		if (GameManager.instance.getGameState () == GameManager.GameState.PLAYING) {
			float step = speed * Time.deltaTime; // calculate distance to move
			transform.position = Vector3.MoveTowards (transform.position, targetPos, step);
		}

	}

	public virtual void reposition() {

		numberOfLoop = _loopTotal;
		fired = false;
		// Places the boss 30 units ahead of the player at a random height. Setting targetPos to
		// the same point keeps it still until runAway or a subclass moves the target.
		this.transform.position = new Vector3 (Player.instance.gameObject.transform.position.x + 30f, Random.Range (-1f, 4f), this.transform.position.z);
		this.targetPos = this.transform.position;
	}

	void OnTriggerEnter2D(Collider2D other) {

		// _isReceivingHurt is a short invulnerability window set by contact and sword hits.
		// Projectile hits never set it, so they can land back to back.
		if (_isReceivingHurt || health <= 0)
			return;
		
		string colliderTag = other.gameObject.tag;
		int power;

		// Body contact in god mode deals the power of ninja_weapon_skill2, not a value tied to the
		// Player tag.
		if (colliderTag == "Player" && Player.instance.isGodMode()) {
			
			ScoreManager.instance.showHit ();
			anim.SetTrigger ("hurt");
			_pushBack ();
			Invoke ("turnOnReceiveHurt", 0.5f);
			Invoke ("runAway", 1f);
			_isReceivingHurt = true;
			showBossFloodEffect ();
			power = WeaponManager.instance.getPowerByTag ("ninja_weapon_skill2");
			health -= power;
			updateBossHealthUI ();
			if (health <= 0) {

				EffectManager.instance.showExplosionEffectBig (transform.position);
				destroyMe ();
			}
		} else if (colliderTag == "ninja_weapon_sword") {
			
			ScoreManager.instance.showHit ();
			anim.SetTrigger ("hurt");
			_pushBack ();
			Invoke ("turnOnReceiveHurt", 0.7f);
			Invoke ("runAway", 1f);
			_isReceivingHurt = true;
			showBossFloodEffect ();
			power = WeaponManager.instance.getPowerByTag (colliderTag);
			health -= power;
			updateBossHealthUI ();
			if (health <= 0) {

				EffectManager.instance.showExplosionEffectBig (transform.position);
				destroyMe ();
			}
		}
		//shurikent weapon
		else if (colliderTag == "ninja_weapon_shuriken" || colliderTag ==  "ninja_weapon_sword2" || colliderTag ==  "ninja_weapon_skill"
			|| colliderTag ==  "ninja_weapon_skill1" || colliderTag ==  "ninja_weapon_skill2" || colliderTag ==  "ninja_weapon_skill3") {
			NinjaBullet ninjaBullet = other.gameObject.GetComponent<NinjaBullet> ();
			power = ninjaBullet.getDamage ();

			// The projectile's damage is read before it is destroyed.
			Destroy (other.gameObject);
			ScoreManager.instance.showHit ();
			anim.SetTrigger ("hurt");
			_pushBack ();
			Invoke ("runAway", 1f);
			showBossFloodEffect ();
			health -= power;
			updateBossHealthUI ();
			if (health <= 0) {

				EffectManager.instance.showExplosionEffectBig (transform.position);
				destroyMe ();
			}
		} 
	}

	public virtual void showBossFloodEffect() {
		EffectManager.instance.showFloodEffect (transform.position);
		SoundManager.instance.playFloodAttackBoss ();
	}

	protected void destroyMe() {

		// Cancels pending runAway, turnOnReceiveHurt, fire loops and the fly sound before the
		// object goes away.
		CancelInvoke ();
		StatisticManager.numOfBoss++;
		GameManager.instance.dieBoss ();
		SoundManager.instance.playExplosion ();
		// The reward equals starting health. For example, a boss with 100 health pays 100 coins.
		ScoreManager.instance.increaseCoin (_maxHealth);
		Destroy (this.gameObject);
	}

	public virtual void _pushBack() {
		transform.position += Vector3.right * 1.5f;
	}

	protected virtual void runAway() {

		CancelInvoke ("runAway");
		// Targets a height of 9 at a random x within 7 units of the current position. Update then
		// moves the boss there at speed.
		this.targetPos = new Vector3 (Random.Range (transform.position.x - 7f, transform.position.x + 7f), 9f, transform.position.z);
	}

	protected void turnOnReceiveHurt() {
		_isReceivingHurt = false;
	}

	public void updateBossHealthUI() {
		// The cast avoids integer division. For example, 40 / 100 gives 0.4 rather than 0.
		float value = (float)health / _maxHealth;
		PowerManager.instance.setBossHealth (value, health, _maxHealth);
	}
}
