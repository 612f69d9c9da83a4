/*
 * Enemy projectile that moves each frame along the direction given to initialize. On the player it
 * either breaks against god mode or deals damage and resets the hit count. Player weapons destroy
 * it, except that shurikens and sword2 only wear its damage down. It can also be removed by an
 * end_of_weapon trigger or after a fixed 4-second lifetime. Callers set destroyOnDelay,
 * customQuaternion and setExplosion before Start or initialize reads them.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {

	private Vector2 direction;
	private Vector2 initialVelocity;
	public float speed;
	[HideInInspector]
	public Quaternion customQuaternion;
	public int damage = 5;
	public bool destroyOnDelay;
	private bool _isExplosion;

	// Use this for initialization
	void Start () {
		// Start runs after the spawning code has set this flag, so the 4-second lifetime applies.
		if (destroyOnDelay)
			Destroy (this.gameObject, 4f);
	}
	
	public void setExplosion() {
		_isExplosion = true;
	}

	public void initialize(Vector2 directionRef, Vector2 initVelocity, bool useCustomQuaternion = false) {
		direction = directionRef;
		initialVelocity = initVelocity;
		if(useCustomQuaternion)
			this.transform.rotation = customQuaternion;
		// Multiplies x scale by direction.x, so a leftward direction of -1 mirrors the sprite.
		// Only the x component affects scale.
		this.gameObject.transform.localScale = new Vector3 (this.gameObject.transform.localScale.x * direction.x, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
	}

	// Update is called once per frame
	void Update () {
		// Only the x of initialVelocity is added. Translate moves in local space, so a bullet
		// given a custom rotation travels along its rotated axes.
		transform.Translate ((direction + new Vector2(initialVelocity.x, 0)) * speed * Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (GameManager.instance.getGameState () != GameManager.GameState.PLAYING)
			return;
		
		string colliderTag = other.gameObject.tag;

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
		} else if (colliderTag == "ninja_weapon_sword" || colliderTag == "ninja_weapon_shuriken" || colliderTag == "ninja_weapon_sword2" || colliderTag ==  "ninja_weapon_skill"
				|| colliderTag ==  "ninja_weapon_skill1" || colliderTag ==  "ninja_weapon_skill2" || colliderTag ==  "ninja_weapon_skill3") {
			
			// Explosive bullets show an explosion when struck. Other bullets show a metal hit.
			if (_isExplosion) {
				EffectManager.instance.showExplosionEffect (transform.position);
				SoundManager.instance.playFireLight ();
			} else {
				SoundManager.instance.playMetalHit ();
				EffectManager.instance.showWeaponHit (transform.position);
			}

			//shuriken, minus damage
			if (colliderTag == "ninja_weapon_shuriken" || colliderTag ==  "ninja_weapon_sword2") {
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

		}else if (colliderTag == "end_of_weapon" && !destroyOnDelay) {
			destroyMe ();
		}
	}

	public void destroyMe() {
		Destroy (this.gameObject);
	}
}
