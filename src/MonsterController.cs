/*
 * Drives an enemy or boss. It moves at xSpeed and ySpeed times maxSpeed, turns its Spine skeleton
 * toward the movement, and runs melee, ranged and summon attacks as coroutines. FixedUpdate
 * freezes the body and animator when the player is 40 units or more away or the game is over. When
 * a boss first becomes active, FixedUpdate starts its JasonAI or FreddyAI and switches the level
 * to boss mode. Damage lowers health, and at zero Kill or KillBoss spawns bits and a score popup,
 * adds points to GameManager and destroys the object.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

public class MonsterController : MonoBehaviour
{
    public int health = 2;  // How many times does the enemy need to be attacked for it to be destroyed.
    /// <summary>
    /// Set from health in Start, so it keeps the starting value while health counts down.
    /// </summary>
    public int totalHealth;
    public float maxSpeed;
    public float xSpeed;
    public float ySpeed;
    public int score;   // How many points are rewarded for this enemy.
    public int numberOfBits = 2;    // How many bits to spawn when killed.
    public float fireRate;
    /// <summary>
    /// Cooldown in seconds-like units: RangeAttack refuses while it is positive and resets it to
    /// fireRate, and FixedUpdate lowers it each active physics step.
    /// </summary>
    public float canFire;

    public Animator anim;
	public Rigidbody2D body;
	public AudioSource audioSource;
	public GameObject projectilePrefab;
    public GameObject bitsPrefab;
    public Vector2 projectileOffset;
    public Transform scoreSpawner;
	public GameObject scoreText;
    public Sprite scoreSprite;

    public Transform groundedTrans;		// A position marking where to check if the enemy is grounded.
	public LayerMask groundMask;		// A mask determining what is ground to the enemy.

	public bool IsFacingRight;
    public bool isDead = false;
    /// <summary>
    /// True while a melee or range coroutine runs; FixedUpdate skips Move and both attack entry
    /// points refuse while it is set.
    /// </summary>
    public bool inAction = false;
    private bool isEnraged = false;

	private bool grounded = true;
	private bool wasGrounded = true;
	public float groundRadius = 0.2f;
	public float jumpForce = 700f;
	/// <summary>
	/// Previous step's h, so Move can tell starting to walk apart from standing still.
	/// </summary>
	private float exMoved = 0f;
	/// <summary>
	/// Set when an attack coroutine finishes, so the next Move restarts the looping Walk animation.
	/// </summary>
	private bool hasAttacked = false;
    
    public BossType bossType;
    public MonsterType monsterType;
	public SkeletonAnimation monster;
	/// <summary>
	/// Magnitude of the x scale; a negative x scale means facing right, a positive one facing left.
	/// </summary>
	public float monsterXScale = 3.5f;

    // Use this for initializing components.
    void Start ()
	{
        totalHealth = health;
		anim = GetComponent<Animator>();
		body = GetComponent<Rigidbody2D>();
		audioSource = GetComponent<AudioSource>();

        // These are global physics settings, so every instance repeats the same calls harmlessly.
        Physics2D.IgnoreLayerCollision(9, 9); //enemy with enemy
        Physics2D.IgnoreLayerCollision(9, 12); //enemy with destructable
        Physics2D.IgnoreLayerCollision(9, 13); //enemy with animtedObject
        Physics2D.IgnoreLayerCollision(9, 14); //enemy with furniture
    }

	void FixedUpdate ()
	{
        // Out of range or with no player, the enemy is frozen: zero velocity, kinematic so gravity
        // cannot move it, and animator off.
        if (HasDistanceFromPlayer() == false)
        {
            body.velocity = Vector2.zero;
            body.isKinematic = true;
            anim.enabled = false;
        }
        else
        {
                if (isDead == false && GameManager.instance.isGameOver == false)
                {
                    if (inAction == false)
                    {
                        // Runs on every active step while GameManager.bossActivated is false, and
                        // the AI component matching bossType must be present.
                        if (monsterType == MonsterType.Boss && GameManager.instance.bossActivated == false)
                        {
                            if (bossType == BossType.Jason)
                            {
                                GetComponent<JasonAI>().Initiate();
                            }
                            else if (bossType == BossType.Freddy)
                            {
                                GetComponent<FreddyAI>().Initiate();
                            }

                            GameManager.instance.levelLoader.currentLevel.levelMode = LevelMode.BossMode;
                        }

                        body.isKinematic = false;
                        anim.enabled = true;
                        // Subtracts about 1/30 per physics step, so a fireRate of 1 lasts about 30
                        // steps. A small negative remainder is later reset to 0 by RangeAttack.
                        if (canFire > 0f)
                            canFire -= 0.033333335f;
                        Move();
                    }
                }
                else
                {
                    // If the monster is dead but the game is still running, nothing changes here,
                    // so a dying zombie keeps its physics until it is destroyed.
                    if (GameManager.instance.isGameOver)
                    {
                        body.velocity = Vector2.zero;
                        body.isKinematic = true;
                        anim.enabled = false;
                    }
                }
        }
	}

    /// <summary>
    /// Returns true only when the player exists and is closer than 40 units; at exactly 40 it
    /// returns false.
    /// </summary>
    public bool HasDistanceFromPlayer()
    {
        if (GameManager.instance.dave == null)
            return false;

        float distance = Vector3.Distance(transform.position, GameManager.instance.dave.transform.position);
        if (distance < 40f)
        {
            return true;
        }
        return false;
    }

	// Move method.
	public void Move()
	{
		float h = xSpeed;
        float v = ySpeed;

		// Give the Enemy a velocity.
		body.velocity = new Vector2(h * maxSpeed, v * maxSpeed);

		// An h of 0 leaves both the scale and IsFacingRight as they were.
		if(h > 0)
		{
			IsFacingRight = true;
			transform.localScale = new Vector3(-monsterXScale, transform.localScale.y, 1);
		}
		else if(h < 0)
		{
			IsFacingRight = false;
			transform.localScale = new Vector3(monsterXScale, transform.localScale.y, 1);
		}

		// Because && binds tighter than ||, the looping Walk starts when movement begins from a
		// standstill or after any attack. While the monster stays still, Walk is set non-looping
		// and placed at 0.8 s on every step. On the step that movement stops, neither branch runs.
		if(exMoved == 0f && h != 0f || hasAttacked == true)
		{
			monster.state.SetAnimation(0, "Walk", true);
			hasAttacked = false;
		}
		else if(exMoved == 0f && h == 0f)
		{
			TrackEntry track = monster.state.SetAnimation(0, "Walk", false);
			track.TrackTime = 0.8f;
		}

		exMoved = h;
	}


	/// <summary>
	/// Adds an upward jumpForce and tells the animator it is airborne, without checking the ground
	/// first.
	/// </summary>
	public void Jump()
	{
		anim.SetBool("Grounded", false);
		body.AddForce(new Vector2(0f, jumpForce));
    }

    // Damage(): damages the enemy by one.
    public bool Damage()
    {
        anim.SetTrigger("Damage");

        // Bosses can refuse a hit. An enraged Jason returns false without losing health, and
        // otherwise the hit starts his enrage timer. A fast Freddy dodges and returns false. In
        // both refusal cases the Damage trigger has already fired.
        if (bossType == BossType.Jason)
        {
            if (gameObject.GetComponent<JasonAI>().isEnraged == true)
            {
                return false;
            }
            else
            {
                gameObject.GetComponent<JasonAI>().EnragedTimer();
            }
        }
        else if (bossType == BossType.Freddy)
        {
            if (gameObject.GetComponent<FreddyAI>().isFast == true)
            {
                gameObject.GetComponent<FreddyAI>().DodgeAttack();
                return false;
            }
        }


        health--;

        // Only exact zero kills, so with health 2 the second accepted hit kills, and further hits
        // drive health negative without another kill.
        if (health == 0)
        {
            if (monsterType == MonsterType.Normal)
            {
                Kill();
            }
            else
            {
                KillBoss();
            }
        }

        return true;
    }
    /// <summary>
    /// This overload skips the boss checks and always uses the normal kill at burstPoint, even for
    /// bosses.
    /// </summary>
    public bool Damage(GameObject burstPoint)
    {
        anim.SetTrigger("Damage");

        health--;

        if (health == 0)
        {
            Kill(burstPoint);
        }

        return true;
    }

    // Kill(): destroys the enemy.
    public void Kill()
    {
        // Zombies play Death and are destroyed 1 s later, while others are removed at once.
        if (name.Contains("Zombie"))
        {
            monster.state.SetAnimation(0, "Death", false);
        }

        isDead = true;

        // Only this overload adds to numberOfMonsterKilledPerLevel; Kill(burstPoint) and the boss
        // path do not.
        GameManager.instance.numberOfMonsterKilledPerLevel++;

        GameObject bits = Instantiate(bitsPrefab, transform.position, Quaternion.identity);
        bits.GetComponent<BitsController>().Explode(numberOfBits);
        SpawnScore();

        if (name.Contains("Zombie"))
        {
            Destroy(gameObject, 1f);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void KillBoss()
    {
        StartCoroutine(killBoss());
    }

    /// <summary>
    /// Marks the boss dead at once, so FixedUpdate stops moving it and melee hits are skipped. It
    /// then notifies the AI and the level. Bits, score and destruction come only after the 1 s
    /// wait.
    /// </summary>
    IEnumerator killBoss()
    {
        if (name.Contains("Zombie"))
        {
            monster.state.SetAnimation(0, "Death", false);
        }

        isDead = true;

        if (bossType == BossType.Jason)
        {
            GetComponent<JasonAI>().Death();
        }
        else if (bossType == BossType.Freddy)
        {
            GetComponent<FreddyAI>().Death();
        }

        GameManager.instance.levelLoader.currentLevel.BossDied();

        yield return new WaitForSeconds(1f);

        GameObject bits = Instantiate(bitsPrefab, transform.position, Quaternion.identity);
        bits.GetComponent<BitsController>().Explode(numberOfBits);
        SpawnScore();

        Destroy(gameObject);
    }

    public void Kill(GameObject burstPoint)
    {
        if (name.Contains("Zombie"))
        {
            monster.state.SetAnimation(0, "Death", false);
        }

        isDead = true;

        GameObject bits = Instantiate(bitsPrefab, burstPoint.transform.position, Quaternion.identity);
        bits.GetComponent<BitsController>().Explode(numberOfBits);
        SpawnScore();

        if (name.Contains("Zombie"))
        {
            Destroy(gameObject, 1f);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Ignored while another attack runs. time is the wait after the hit check before inAction
    /// clears.
    /// </summary>
    public void MeleeAttack(string attacker, string attackType, float time, bool normalAttack)
    {
        if (inAction == false)
            StartCoroutine(meleeAttack(attacker, attackType, time, normalAttack));
    }
    /// <summary>
    /// Uses a 0.4 s recovery and always performs the hit check.
    /// </summary>
    public void MeleeAttack(string attacker, string attackType)
    {
        if (inAction == false)
            StartCoroutine(meleeAttack(attacker, attackType, 0.4f, true));
    }

    /// <summary>
    /// The hit check happens 0.2 s in, unless the enemy died meanwhile, over radius 2 on layer 8
    /// only (256 = 1 &lt;&lt; 8). The collider found there must have a DaveController.
    /// </summary>
    IEnumerator meleeAttack(string attacker, string attackType, float time, bool normalAttack)
    {
        inAction = true;
        anim.SetTrigger(attackType);
        monster.state.SetAnimation(0, "Attack", false);

        yield return new WaitForSeconds(0.2f);

        // With normalAttack false, only the animation and the timing run, and no one is hit.
        if (normalAttack == true && isDead == false)
        {
            Collider2D hit = Physics2D.OverlapCircle(transform.position, 2f, 256);
            if (hit != null)
            {
                if (attacker == "Zombie_Kill")
                {
                    gameObject.GetComponent<AudioSource>().PlayOneShot(SoundManager.instance.zombiePunch);
                }

                else if (attacker == "Jason_Kill_Melee")
                {
                    gameObject.GetComponent<AudioSource>().PlayOneShot(SoundManager.instance.knifeAttack);
                }
                hit.gameObject.GetComponent<DaveController>().Die(attacker);
            }
        }

        yield return new WaitForSeconds(time);
        hasAttacked = true;
        inAction = false;
    }

    /// <summary>
    /// Returns true only when the cooldown has run out and no attack is running. A leftover
    /// negative cooldown is reset to 0 even when the attack is then refused because inAction is
    /// set.
    /// </summary>
    public bool RangeAttack(string attacker, string attackType, float timer)
    {
        if (canFire > 0)
        {
            return false;
        }
        else
        {
            canFire = 0;
            if (inAction == false)
            {
                canFire = fireRate;
                StartCoroutine(rangeAttack(attacker, attackType, timer));
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    IEnumerator rangeAttack(string attacker, string attackType, float timer)
	{
		inAction = true;
		anim.SetTrigger(attackType);
		monster.state.SetAnimation(0, "Throw", false);

        // Zeroes xSpeed for the windup and restores it before the throw.
        float lastmove = xSpeed;
        xSpeed = 0;

        yield return new WaitForSeconds(timer);
        // If the monster died during the windup, the coroutine ends here, leaving xSpeed at 0 and
        // inAction true.
        if (isDead)
            yield break;
        
 		xSpeed = lastmove;

        GameObject projectile = Instantiate(projectilePrefab, new Vector3(transform.position.x + projectileOffset.x, transform.position.y + projectileOffset.y, 0), Quaternion.identity);
        // The x scale sign picks the throw direction: a positive scale, facing left, throws left.
        // An x scale of exactly 0 spawns a projectile that is never started.
        if (transform.localScale.x > 0)
        {
            projectile.transform.localScale = new Vector3(-1, 1, 1);
            projectile.GetComponent<Projectile>().StartProjection(false, attacker);
        }
        else if (transform.localScale.x < 0)
        {
            projectile.transform.localScale = new Vector3(1, 1, 1);
            projectile.GetComponent<Projectile>().StartProjection(true, attacker);
        }

        yield return new WaitForSeconds(0.3f);
        hasAttacked = true;
        inAction = false;
	}

    /// <summary>
    /// Unlike the other attacks, this one neither checks nor sets inAction, so it can overlap them.
    /// </summary>
    public void Summon(string attackType, float timer)
    {
        StartCoroutine(summon(attackType, timer));
    }

    IEnumerator summon(string attackType, float timer)
    {
        anim.SetTrigger(attackType);

        float lastmove = xSpeed;
        xSpeed = 0;

        yield return new WaitForSeconds(timer);

        xSpeed = lastmove;

        // Spawns at the player's local x but at the monster's own y. The object is destroyed 2.3 s
        // after spawning: the 0.3 s wait plus the 2 s delay.
        GameObject projectile = Instantiate(projectilePrefab, new Vector3(GameManager.instance.dave.transform.localPosition.x, transform.position.y, 0), Quaternion.identity);
        
        yield return new WaitForSeconds(0.3f);
        Destroy(projectile, 2f);
    }

	/// <summary>
	/// The popup appears at the monster's position for 1 s, and score is added to
	/// GameManager.lastLevelScore.
	/// </summary>
	public void SpawnScore()
	{
		GameObject scoreTextRef = Instantiate(scoreText);
		scoreTextRef.GetComponentInChildren<TextMesh>().text = score.ToString();
		scoreTextRef.transform.position = transform.position;
        GameManager.instance.lastLevelScore += score;
        Destroy(scoreTextRef, 1f);
    }

    /// <summary>
    /// Toggles the sign of the y scale, always using a magnitude of 3.5 whatever it was before.
    /// </summary>
    public void FlipVertical()
    {
        if(transform.localScale.y < 0)
        {
            gameObject.transform.localScale = new Vector3(transform.localScale.x, 3.5f, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(transform.localScale.x, -3.5f, 1);
        }
    }

    /// <summary>
    /// Compares the two groundedTrans points. It returns true when the enemy is more than 0 and
    /// less than 11 units above the player and within 12 units to either side. Example: enemy at
    /// (5, 8) and player at (0, 0) give dx 5 and dy 8, so true. A player above the enemy gives
    /// false.
    /// </summary>
    public bool FindPlayerInVicinity()
    {
        float playerYAxis = GameManager.instance.dave.groundedTrans.position.y;
        float playerXAxis = GameManager.instance.dave.groundedTrans.position.x;

        float enemyYAxis = groundedTrans.position.y;
        float enemyXAxis = groundedTrans.position.x;

        float yAxis = enemyYAxis - playerYAxis;
        float XAxis = enemyXAxis - playerXAxis;

        if (yAxis < 11f && yAxis > 0f && XAxis < 12f && XAxis > -12f)
        {
            return true;
        }
        return false;
    }
}
