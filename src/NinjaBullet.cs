/*
 * Moves a projectile each frame and carries a damage value taken from WeaponManager for its tag.
 * Hits against enemies wear that damage down through decreaseDamage, and the object is destroyed
 * when it reaches zero or touches its boundary trigger. Until initialize runs, direction and
 * initialVelocity are zero, so the projectile stays still.
 */
using UnityEngine;

public class NinjaBullet : MonoBehaviour {

    private Vector2 direction;
    private Vector2 initialVelocity;
    public float speed;
    private int _damage = 7;

    void Start()
    {
        // Replaces the default of 7 with the power registered for this object's tag.
        _damage = WeaponManager.instance.getPowerByTag(this.tag);
    }

    public void decreaseDamage(int enemyPower)
    {
        // Example: damage 7 against enemyPower 10 gives -3, which is clamped to 0 and destroys the
        // projectile.
        _damage -= enemyPower;

        if (_damage <= 0)
        {
            _damage = 0;
            Destroy(this.gameObject);
        }
    }

    public int getDamage()
    {
        return _damage;
    }

    public void initialize(Vector2 directionRef, Vector2 initVelocity)
    {
        direction = directionRef;
        initialVelocity = initVelocity;
        // A direction.x of -1 mirrors the sprite horizontally.
        this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * direction.x,
            this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
    }
    // Update is called once per frame
    void Update () {
        // Only the horizontal part of the starting velocity is added. World space keeps the
        // mirrored scale from reversing the movement.
        transform.Translate((direction + new Vector2(initialVelocity.x, 0)) * speed * Time.deltaTime, Space.World);
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        string tagStr = other.gameObject.tag;

        // Skill 3 projectiles are removed by a different boundary tag than other weapons.
        if (this.tag == "ninja_weapon_skill3")
        {
            if (tagStr == "end_of_weapon2")
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (tagStr == "end_of_weapon")
            {
                Destroy(this.gameObject);
            }
        }   
    }
}
