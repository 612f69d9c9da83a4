/*
 * Base class for ground enemies. While the game is playing, Update opens an attack window once the
 * enemy is within aheadAttackDistance ahead of the player. It closes the window once the player is
 * endAttackDistance past it. Subclasses supply fire and usually override startFire and endFire.
 * Collisions with the player or ninja weapons decide whether the enemy dies at once, after a
 * delay, or only loses health.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour {

	public Transform attackPoint;
	public float aheadAttackDistance = 3f;
	public float endAttackDistance = 2f;
	public int health = 7;
	public int coinValue = 2;
	public int selfDamageValue = 10;
	public bool isSelfDamage;

	protected Animator _anim;
	protected bool _isDead;
	protected bool _startedFire;
	protected bool _endedFire;

	public abstract void fire ();

	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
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

	public virtual void startFire() {}

	public virtual void endFire(bool isDieByEnd = false) {}

	public virtual void destroyMe() {
		ScoreManager.instance.increaseCoin (coinValue);
		ScoreManager.instance.increaseEnemy(1);
		SoundManager.instance.playEnemyDie ();
		StatisticManager.numOfKill++;
		Destroy (this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {

		// _isDead stops a second hit from scoring or destroying again during the delayed
		// destruction.
		if (_isDead)
			return;
		string colliderTag = other.gameObject.tag;

		if (colliderTag == "Player") {

			//dame player
			if (Player.instance.isGodMode ()) {
				ScoreManager.instance.showHit ();
				_isDead = true;
				endFire ();
				showEffectExplosion ();
				destroyMe ();
			} 
			else if (isSelfDamage) {
				Player.instance.showHurt (false);
				PowerManager.instance.decreaseLife (selfDamageValue);
				ScoreManager.instance.resetHit ();
				isSelfDamage = false;
			}

		//sword weapon
		} else if (colliderTag == "ninja_weapon_sword") {
			ScoreManager.instance.showHit ();
			_isDead = true;
			endFire ();
			showEffectFlood ();

			// Sword kills wait 0.3 seconds before destroyMe, unless a subclass overrides
			// destroyDelay.
			destroyDelay ();

		//shurikent weapon
		}else if (colliderTag == "ninja_weapon_shuriken" || colliderTag ==  "ninja_weapon_sword2") {
			ScoreManager.instance.showHit ();
			showEffectFlood ();

			int power;
			NinjaBullet ninjaBullet = other.gameObject.GetComponent<NinjaBullet> ();
			power = ninjaBullet.getDamage ();

			// The bullet is reduced by the enemy's health before the hit, and the enemy loses the
			// bullet's power. For example, with health 7 and power 5, health drops to 2 and the
			// enemy survives.
			ninjaBullet.decreaseDamage (health);
			health -= power;

			if (health <= 0) {

				_isDead = true;
				endFire ();
				destroyDelay ();
			}

		//skill
		} else if (colliderTag ==  "ninja_weapon_skill" || colliderTag ==  "ninja_weapon_skill1" || colliderTag ==  "ninja_weapon_skill2"
			|| colliderTag ==  "ninja_weapon_skill3") {
			ScoreManager.instance.showHit ();
			_isDead = true;
			endFire ();
			showEffectExplosion ();
			destroyMe ();
		}
	}

	public void showEffectFlood() {
		EffectManager.instance.showFloodEffect (transform.position);
		SoundManager.instance.playFloodAttack ();
	}

	public void showEffectExplosion() {
		EffectManager.instance.showExplosionEffect (transform.position);
		SoundManager.instance.playExplosion ();
	}
		
	public virtual void destroyDelay() {
		// Invoke by name targets destroyMe, so subclasses that override destroyMe have the
		// override run.
		Invoke ("destroyMe", 0.3f);
	}
}
