/*
 * Drives a 2D platformer character. Each frame, Update reads keyboard input into the input vector,
 * feeds the animator, eases horizontal speed, handles wall sliding and applies gravity. LateUpdate
 * then passes that frame's displacement to Controller2D and clears vertical speed on floor or
 * ceiling contact. Public methods such as Jump, MoveLeft, the attacks and the skills write the
 * same input and velocity fields. Attacks spend shuriken or power through PowerManager, scale with
 * levels cached from WeaponManager, and use Invoke timers for cooldowns and skill durations, while
 * isPlaying gates movement and jumping.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class Player : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Awake; other scripts reach the active player through it.
    /// </summary>
    public static Player instance = null;
    public bool GodMode = false;
    /// <summary>
    /// Jumps still available in the air; refilled to numberOfJumpMax whenever grounded and
    /// decremented by each airborne Jump.
    /// </summary>
    private int numberOfJumpLeft;
    public GameObject JumpEffect;
    [Header("Moving")]
    public float moveSpeed = 3f;
    /// <summary>
    /// SmoothDamp times for reaching the target horizontal speed: longer in the air than on the
    /// ground, so steering responds more slowly in the air.
    /// </summary>
    private float accelerationTimeAirborne = .2f;
    private float accelerationTimeGrounded = .1f;

    [Header("Jump")]
    public float maxJumpHeight = 3f;
    public float minJumpHeight = 1f;
    public float timeToJumpApex = .4f;
    /// <summary>
    /// A value of 1 allows no air jump, because the first airborne Jump decrements the count to 0
    /// before testing it; 2 allows one extra jump.
    /// </summary>
    public int numberOfJumpMax = 1;

    [Header("Wall Slide")]
    public Vector2 wallJumpClimb;
    public Vector2 wallJumpOff;
    public Vector2 wallLeap;
    public float wallSlideSpeedMax = 3;
    public float wallStickTime = .25f;
    /// <summary>
    /// Countdown that holds the player against a wall; it starts at 0 and is refilled to
    /// wallStickTime while sliding.
    /// </summary>
    float timeToWallUnstick;
    public GameObject slideWallEffectRight;
    public GameObject slideWallEffectLeft;
    public AudioSource soundFx;


    [Header("Health")]
    public int maxHealth = 3;
    public int Health
    {
        get; private set;
    }
    public bool isPlaying { get; private set; }
    public bool isFinish { get; set; }
    /// <summary>
    /// Latch so the landing sound plays once per touchdown rather than on every grounded frame.
    /// </summary>
    bool isPlayedLandSound= false;

    [Header("Option")]
    public bool allowMeleeAttack;
    public bool allowRangeAttack;
    public bool allowSlideWall;
    public bool isAutoRun;

    [Header("Rang Attack")]
    public NinjaBullet[] dartPrefabs;
    public Transform firePoint;
    [Header("Skill Attack 1")]
    public NinjaBullet[] LightBallPrefabs;
    [Header("Skill Attack 2")]
    public GameObject ninjaRotationObject;
    /// <summary>
    /// True while skill 2 runs; gravity is suspended and _handleRotationMoving steers the vertical
    /// position.
    /// </summary>
    bool _isUsingSkillRotation = false;
    [Header("Skill Attack 3")]
    public NinjaBullet[] dragonRecallPrefabs;

    public bool isGodMode()
    {
        return GodMode;
    }

    [HideInInspector]
    public Vector3 velocity;
    float gravity;
    float maxJumpVelocity;
    float minJumpVelocity;
    float velocityXSmoothing;
    bool isFacingRight = false;
    bool wallSliding;
    /// <summary>
    /// -1 when touching a wall on the left, otherwise 1, even when no wall is touched at all.
    /// </summary>
    int wallDirX;

    /// <summary>
    /// Movement intent: x is -1, 0 or 1 for direction, and y is -1 after FallDown; it is passed to
    /// Controller2D.Move.
    /// </summary>
    Vector2 input;
    [HideInInspector]
    public Controller2D controller;
    Animator anim;
    public Transform playerSpriteObject;
    public Vector3 targetPos;
    public GameObject playerImage;
    public GameObject swordRangeArea;
    public NinjaBullet swordSecondSlashPrefab;
    /// <summary>
    /// Vertical speed toward targetPos during skill 2, in units per second.
    /// </summary>
    public float speed = 10f;

    /// <summary>
    /// Cached weapon levels, refreshed only by updateSkillLevel.
    /// </summary>
    int _skill1Level = 0;
    int _swordLevel = 0;
    int _shurikenLevel = 0;
    private int _meleeAttackIndex = 1;

    void Awake()
    {
        controller = GetComponent<Controller2D>();
        anim = GetComponent<Animator>();
        // Keeps the first Player as instance and destroys the whole GameObject of any later
        // duplicate.
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

        // Derives gravity and jump speeds from the heights and apex time. With the defaults 3, 1
        // and 0.4: gravity = -6/0.16 = -37.5, maxJumpVelocity = 37.5 × 0.4 = 15, and
        // minJumpVelocity = sqrt(2 × 37.5 × 1) ≈ 8.66.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);

        // Facing is read from the sign of the sprite's x scale, the same sign that Flip toggles
        // and the attacks use for direction.
        isFacingRight = playerSpriteObject.localScale.x > 0f;
        Health = maxHealth;

        numberOfJumpLeft = numberOfJumpMax;
        isPlaying = true;

        swordRangeArea.SetActive(false);

        // Init controller
        ControllerInput.instance.initController();

        updateSkillLevel();
    }

    /// <summary>
    /// Attacks read only these cached copies, so this must be called again after the levels change
    /// in WeaponManager.
    /// </summary>
    public void updateSkillLevel()
    {
        // Update Skill
        _skill1Level = WeaponManager.instance.getSkill1Level();
        _swordLevel = WeaponManager.instance.getSwordLevel();
        _shurikenLevel = WeaponManager.instance.getShurikenLevel();
    }

    void Update()
    {
        // Animation parameters are set before the move, so they reflect collisions from the
        // previous LateUpdate.
        HandleInput();
        HandleAnimation();

        _handleRotationMoving();

        wallDirX = (controller.collisions.left) ? -1 : 1;

        // Jump and wall jump
        float targetVelocityX = input.x * moveSpeed;
        // Eases velocity.x toward input.x × moveSpeed, for example 3 units/s when moving right,
        // over 0.1 s when grounded or 0.2 s when airborne.
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

        wallSliding = false;
        if (allowSlideWall)
        {
            // Sliding requires side contact, no ground and downward motion; the fall speed is then
            // capped at wallSlideSpeedMax.
            if ((controller.collisions.left || controller.collisions.right) && !controller.collisions.below && velocity.y < 0)
            {
                wallSliding = true;

                if (!soundFx.isPlaying)
                {
                    soundFx.Play();
                }

                if (controller.collisions.right && !slideWallEffectRight.activeSelf)    {
                    slideWallEffectRight.SetActive(true);
                }

                if (controller.collisions.left && !slideWallEffectLeft.activeSelf)
                {
                    slideWallEffectLeft.SetActive(true);
                }

                if (velocity.y < -wallSlideSpeedMax)
                {
                    velocity.y = -wallSlideSpeedMax;
                }

                // While the countdown is positive, horizontal motion is zeroed. It only ticks down
                // while input points away from the wall; any other input refills it. When it
                // reaches zero, or on the first slide frame when it is still 0, that frame skips
                // the zeroing and refills it, which lets the player leave the wall.
                if (timeToWallUnstick > 0)
                {
                    velocityXSmoothing = 0;
                    velocity.x = 0f;

                    if (input.x != wallDirX && input.x != 0f)
                    {
                        timeToWallUnstick -= Time.deltaTime;
                    }
                    else
                    {
                        timeToWallUnstick = wallStickTime;
                    }
                }
                else
                {
                    timeToWallUnstick = wallStickTime;
                }
            }
        }

        // Stops the slide sound and hides both wall effects once sliding ends.
        if (!wallSliding)
        {
            if (soundFx.isPlaying)
            {
                soundFx.Stop();
            }

            if (slideWallEffectRight.activeSelf)
            {
                slideWallEffectRight.SetActive(false);
            }

            if (slideWallEffectLeft.activeSelf)
            {
                slideWallEffectLeft.SetActive(false);
            }
        }

        // Apply gravity
        if (!_isUsingSkillRotation) {
            velocity.y += gravity * Time.deltaTime;
        }

        // Play land sound
        if (controller.collisions.below && !isPlayedLandSound)
        {
            isPlayedLandSound = true;

            SoundManager.instance.playLand();
        } else if (!controller.collisions.below && isPlayedLandSound)
        {
            isPlayedLandSound = false;
        }
    }

    void LateUpdate()
    {
        // Move character
        controller.Move(velocity * Time.deltaTime, input);
        // Zeroing on contact stops gravity from piling up while standing and ends upward motion
        // when the player hits a ceiling.
        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }
    }

    /// <summary>
    /// Plays feedback only: a sound, an explosion or small effect at the sprite, and the hurt
    /// trigger; Health is not changed here.
    /// </summary>
    public void showHurt(bool isExplode = false)
    {
        SoundManager.instance.playHeroHu();

        if (isExplode)
        {
            EffectManager.instance.showExplosionEffect(playerSpriteObject.transform.position);

            SoundManager.instance.playExplosion();
        } else
        {
            EffectManager.instance.showFloodEffectSmall(playerSpriteObject.transform.position);
        }

        anim.SetTrigger("hurt");
    }

    public void showDead()
    {
        anim.SetTrigger("dead");
        SoundManager.instance.playHeroDie();
        StopMove();
    }

    /// <summary>
    /// Lifts the player to height 10 at the same x and clears vertical speed.
    /// </summary>
    public void restorePosition()
    {
        transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        velocity.y = 0;
        anim.SetTrigger("backtoidle");
    }

    /// <summary>
    /// Shows the sword hit area for 0.25 s through a delayed call to _hideSwordRangeArea.
    /// </summary>
    public void showSwordRangeArea()
    {
        swordRangeArea.SetActive(true);
        Invoke("_hideSwordRangeArea", 0.25f);
    }

    void _hideSwordRangeArea()
    {
        swordRangeArea.SetActive(false);
    }

    void HandleInput()
    {
        // KEYBOARD
        if (GameManager.instance.isPlayingGame()) {
            if (isAutoRun)
            {
                MoveRight();
            }
            else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                MoveLeft();
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                MoveRight();
            }
            else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow) ||
                        Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
            {
                StopMove();
            }

            // S sets input.y to -1; releasing S clears all input.
            if (Input.GetKeyDown(KeyCode.S))
            {
                FallDown();
            }
            else if (Input.GetKeyUp(KeyCode.S))
            {
                StopMove();
            }

            // Releasing the key early cuts upward speed through JumpOff, which gives variable jump
            // height.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                Jump();
            }

            if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.UpArrow))
            {
                JumpOff();
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                // 0.4 s is the melee cooldown passed to MeleeAttack.
                MeleeAttack(0.4f);
            }

            if (Input.GetKeyDown(KeyCode.W))
            {
                RangeAttack();
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                SkillAttack1();
            }
        }
    }

    void _handleRotationMoving()
    {
        // Moves only vertically toward targetPos.y, by speed × deltaTime per frame (about 10 ×
        // 0.016 ≈ 0.16 units at 60 fps); x stays at the current position.
        if (_isUsingSkillRotation) {
            float step = speed * Time.deltaTime; // calculate distance to move
            targetPos = new Vector3(transform.position.x, targetPos.y, targetPos.z);

            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
        }
    }

    /// <summary>
    /// Runs every 0.5 s during skill 2 and alternates the vertical target: if it is already 3 it
    /// becomes -3, otherwise it becomes 3. The x stored here is replaced by the current x in
    /// _handleRotationMoving, so only y steers.
    /// </summary>
    void _autoMove()
    {
        float currentX = transform.position.x;
        float nextX = currentX + 1f;

        float maxPeak = 3f;

        if (targetPos.y == maxPeak)
        {
            maxPeak = -3f;
        }

        targetPos = new Vector3(nextX, maxPeak, transform.position.z);
    }

    public void MeleeAttack(float skillDelay)
    {
        // The flag is cleared here and restored after skillDelay, so presses within that window do
        // nothing.
        if (allowMeleeAttack) {
            showSwordRangeArea();
            SoundManager.instance.playSwordAttack();
            ScoreManager.instance.increaseSwordFire();

            allowMeleeAttack = false;
            string meleeAnimName = "melee_attack";

            int randomNumber = 0;
            // Rising faster than 0.1 selects the "melee_attack1" animation; lower vertical speeds
            // use plain "melee_attack".
            if (velocity.y < 0.1f)
            {
                randomNumber = 0;
            }else if (velocity.y > 0.1f) {
                randomNumber = 1;
            } else
            {
                randomNumber = _getMeleeAttackIndex();
            }

            if (randomNumber > 0)
            {
                meleeAnimName += randomNumber.ToString();
            }
            // During a double jump, the animator is forced back to Jump and the sprite rotation is
            // cleared before the melee trigger.
            if (anim.GetBool("apex_jump"))
            {
                anim.Play("Jump"); _resetPlayerRotation();
            }

            anim.SetTrigger(meleeAnimName);
            Invoke("_turnOnMeleeAttack", skillDelay);

            // Multi attack
            if (_swordLevel > 16)
            {
                _fireSwordSecondRanges(4);
            } else if (_swordLevel > 12)
            {
                _fireSwordSecondRanges(3);
            } else if (_swordLevel > 9)
            {
                _fireSwordSecondRanges(2);
            } else if (_swordLevel > 5)
            {
                _fireSwordSecondRanges(1);
            }

            StatisticManager.numOfSword++;
        }
    }

    private void _fireSwordSecondRanges(int numOfSword = 1)
    {
        var skillDelay = 0.15f;

        // Spaces the slashes 0.15 s apart; for example, 3 slashes fire at 0, 0.15 and 0.3 s.
        for (int i = 0; i < numOfSword; i++)
        {
            Invoke("_fireSwordSecond", skillDelay * i);
        }
    }

    private void _fireSwordSecond()
    {
        SoundManager.instance.playFireLight();

        var dir = (playerSpriteObject.transform.localScale.x > 0.0f) ? Vector2.right : Vector2.left;
        var dart = Instantiate(swordSecondSlashPrefab, firePoint.position, Quaternion.identity);
        dart.initialize(dir, Vector2.zero);

        // Level 6 slashes are destroyed after 0.5 s; at higher levels this method schedules no
        // destroy.
        if (_swordLevel < 6)
        {
            Destroy(dart.gameObject, 0.3f);
        } else if (_swordLevel < 7)
        {
            Destroy(dart.gameObject, 0.5f);
        }
    }

    void _resetPlayerRotation()
    {
        playerSpriteObject.transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    int _getMeleeAttackIndex()
    {
        // 0 - normal ; 1 - rotation
        _meleeAttackIndex = Random.Range(0, 2);
        return _meleeAttackIndex;
    }

    void _turnOnMeleeAttack()
    {
        allowMeleeAttack = true;
    }

    public void RangeAttack()
    {
        // Because of the &&, no shuriken is spent when ranged attacks are disabled.
        if (allowRangeAttack && PowerManager.instance.decreaseShuriken(1)) {
            SoundManager.instance.playDart(0);
            ScoreManager.instance.increaseShurikenFire();

            anim.SetTrigger("range_attack");
            var dir = (playerSpriteObject.transform.localScale.x > 0.0f) ? Vector2.right : Vector2.left;

            // Integer division picks the prefab: levels 0–1 use index 0, levels 2–3 use index 1,
            // and so on, so dartPrefabs needs at least _shurikenLevel/2 + 1 entries.
            int bulletIndex = _shurikenLevel / 2;
            var dart = Instantiate(dartPrefabs[bulletIndex], firePoint.position, Quaternion.identity);
            dart.initialize(dir, Vector2.zero);

            StatisticManager.numOfShurikenFire++;
        }
    }

    public void SkillAttack1()
    {
        // Costs 10 power and picks its prefab as _skill1Level / 2, the same scheme as RangeAttack.
        if (allowRangeAttack && PowerManager.instance.decreasePower(10))
        {
            SoundManager.instance.playFireLight();
            ScoreManager.instance.increaseSkillAttack1();

            anim.SetTrigger("range_attack");
            var dir = (playerSpriteObject.transform.localScale.x > 0.0f) ? Vector2.right : Vector2.left;

            int bulletIndex = _skill1Level / 2;
            var dart = Instantiate(LightBallPrefabs[bulletIndex], firePoint.position, Quaternion.identity);
            dart.initialize(dir, Vector2.zero);

            StatisticManager.numOfSkill1++;
        }
    }

    public void SkillAttack2()
    {
        // Ignored while the skill is already active, so power is not spent twice.
        if (_isUsingSkillRotation)
        {
            return;
        }

        if (PowerManager.instance.decreasePower(40))
        {
            SoundManager.instance.playFireLight();

            playerImage.SetActive(false);
            ninjaRotationObject.SetActive(true);

            // Clearing pending timers first leaves a single end timer and a single _autoMove loop.
            CancelInvoke("_endOfSkillAttack2");
            CancelInvoke("_autoMove");

            // Floating above
            velocity.y = 0f;

            _isUsingSkillRotation = true;
            // GodMode makes isGodMode return true for the skill's duration; the on-screen
            // controller is hidden meanwhile.
            GodMode = true;

            GameCanvasHandler.instance.hideController();
            InvokeRepeating("_autoMove", 0f, 0.5f);
            Invoke("_endOfSkillAttack2", WeaponManager.instance.getSkill2TimerCurrent());

            StatisticManager.numOfSkill2++;
        }
    }

    void _endOfSkillAttack2()
    {

        // Jump gives an exit hop when grounded or when air jumps remain; the count is then
        // refilled so the jump spent here is not lost.
        Jump();
        numberOfJumpLeft = numberOfJumpMax;
        CancelInvoke("_autoMove");

        playerImage.SetActive(true);
        ninjaRotationObject.SetActive(false);

        _isUsingSkillRotation = false;
        GodMode = false;

        GameCanvasHandler.instance.showController();
    }

    public void SkillAttack3()
    {
        // Costs 60 power and always uses the first dragon prefab, whatever the level.
        if (PowerManager.instance.decreasePower(60))
        {
            SoundManager.instance.playDragonRecall();
            anim.SetTrigger("range_attack");

            var dir = (playerSpriteObject.transform.localScale.x > 0.0f) ? Vector2.right : Vector2.left;

            var dart = Instantiate(dragonRecallPrefabs[0], firePoint.position, Quaternion.identity);
            dart.initialize(dir, Vector2.zero);

            StatisticManager.numOfSkill3++;
        }
    }

    void Flip()
    {
        // Mirrors the sprite by negating its x scale, then rederives facing from the new sign.
        playerSpriteObject.localScale = new Vector3(playerSpriteObject.localScale.x * -1, playerSpriteObject.localScale.y, playerSpriteObject.localScale.z);
        isFacingRight = playerSpriteObject.localScale.x > 0f;
    }

    public void MoveLeft()
    {
        // Ignored once isPlaying is false. When called from HandleInput, it plays a walk sound on
        // every frame the key is held.
        if (isPlaying)
        {
            input = new Vector2(-1, 0);
            if (isFacingRight)
            {
                Flip();
            }

            PlayerCamera.instance.changeFace(false);

            SoundManager.instance.playWalk();
        }
    }

    public void MoveRight()
    {
        if (isPlaying)
        {
            input = new Vector2(1, 0);
            if (!isFacingRight)
            {
                Flip();
            }

            PlayerCamera.instance.changeFace(true);

            SoundManager.instance.playWalk();
        }
    }

    /// <summary>
    /// Clears both axes, so it also ends a FallDown; it is not gated by isPlaying.
    /// </summary>
    public void StopMove()
    {
        input = Vector2.zero;
    }
    public void FallDown()
    {
        input = new Vector2(0, -1);
    }

    public void Jump()
    {
        if (!isPlaying){
            return;
        }

        // Wall jumps push away from the wall (-wallDirX): pressing toward the wall uses
        // wallJumpClimb, no input uses wallJumpOff, and pressing away uses wallLeap. The latter
        // two also flip the sprite.
        if (wallSliding)
        {
            //jump away from the wall
            if (wallDirX == input.x)
            {
                velocity.x = -wallDirX * wallJumpClimb.x;
                velocity.y = wallJumpClimb.y;
            }
            else if (input.x == 0)
            {
                velocity.x = -wallDirX * wallJumpOff.x;
                velocity.y = wallJumpOff.y;
                Flip();
            }
            else
            {
                velocity.x = -wallDirX * wallLeap.x;
                velocity.y = wallLeap.y;
                Flip();
            }
        }
        else
        {
            // A ground jump uses the full speed and refills the air-jump count.
            if (controller.collisions.below)
            {
                velocity.y = maxJumpVelocity;
                StatisticManager.numOfJump++;

                if (JumpEffect != null)
                {
                    Instantiate(JumpEffect, playerSpriteObject.position, playerSpriteObject.rotation);
                }

                SoundManager.instance.playJump();
                numberOfJumpLeft = numberOfJumpMax;
            } else
            {
                // An airborne press spends a jump first, then jumps at minJumpVelocity only if any
                // remain. With numberOfJumpMax 2, the first air press leaves 1 and jumps; the next
                // leaves 0 and does nothing.
                numberOfJumpLeft--;
                if (numberOfJumpLeft > 0)
                {
                    velocity.y = minJumpVelocity;

                    if (Config.isTutorial)
                    {
                        TutorialManager.instance.fireFinishStep(1);
                    }

                    anim.SetBool("apex_jump", true);
                    StatisticManager.numOfJumpApex++;

                    if (JumpEffect != null)
                    {
                        Instantiate(JumpEffect, playerSpriteObject.position, playerSpriteObject.rotation);
                    }

                    SoundManager.instance.playJump();
                }
            }
        }
    }

    public int getNumOfJumpLeft()
    {
        return numberOfJumpLeft;
    }

    public void JumpOff()
    {
        // Cuts the ascent only when still rising faster than minJumpVelocity, for example from 15
        // to about 8.66 with the defaults; slower or falling motion is left alone.
        if (velocity.y > minJumpVelocity)
        {

            velocity.y = minJumpVelocity;
        }
    }

    public void SetForce(Vector2 force)
    {
        // Replaces the whole velocity, so the z component becomes 0.
        velocity = force;
    }

    public void AddForce(Vector2 force)
    {
        velocity += (Vector3)force;
    }

    /// <summary>
    /// Restores play state and full health, resets the animator, re-enables every BoxCollider2D and
    /// CircleCollider2D on this object, and turns Controller2D physics back on after Kill.
    /// </summary>
    public void RespawnAt(Vector2 pos)
    {
        transform.position = pos;

        isPlaying = true;
        Health = maxHealth;

        ResetAnimation();

        BoxCollider2D[] boxColliders = GetComponents<BoxCollider2D>();
        foreach (BoxCollider2D b in boxColliders)
        {
            b.enabled = true;
        }

        CircleCollider2D[] circleColliders = GetComponents<CircleCollider2D>();
        foreach (CircleCollider2D b in circleColliders)
        {
            b.enabled = true;
        }

        controller.HandlePhysic = true;
    }

    void HandleAnimation()
    {
        anim.SetFloat("speed", Mathf.Abs(input.x));
        anim.SetFloat("height_speed", velocity.y);
        anim.SetBool("isGrounded", controller.collisions.below);
        // Reads back the grounded flag just set; on every grounded frame this clears the
        // double-jump pose and refills the air jumps.
        if (anim.GetBool("isGrounded"))
        {
            anim.SetBool("apex_jump", false);
            numberOfJumpLeft = numberOfJumpMax;
        }
        anim.SetFloat("face_direction", input.x);
        anim.SetBool("isWall", wallSliding);
    }

    void ResetAnimation()
    {
        anim.SetBool("apex_jump", false);
        anim.SetFloat("speed", 0);
        anim.SetFloat("height_speed", 0);
        anim.SetBool("isGrounded", true);
        anim.SetBool("isWall", false);
        anim.SetTrigger("reset");
    }

    public void GameFinish()
    {
        StopMove();

        // Clearing isPlaying blocks further moves and jumps.
        isPlaying = false;

        anim.SetTrigger("finish");
    }

    public void Kill()
    {
        // Acts only while playing, so a second call does nothing. It gives an upward pop of 7,
        // zeroes Health, and disables controller physics until RespawnAt.
        if (isPlaying)
        {
            isPlaying = false;
            StopMove();
            soundFx.Stop();
            anim.SetTrigger("dead");
            SetForce(new Vector2(0f, 7f));
            Health = 0;
            controller.HandlePhysic = false;
        }
    }

    public float getX()
    {
        return transform.position.x;
    }
}
