/*
 * Drives a 2D enemy through a MonsterController on the same object. On each physics step while the
 * game runs, linecasts probe the ground and walls ahead and turn the enemy around. Short and long
 * probes then look for the player to melee or chase. A melee starts a 1.25-second timer that may
 * trigger running away. After a second of running, the enemy phases out with its height pinned,
 * may summon attacks at half health or below, and teleports within the bounds given by
 * teleportPoints. The flags isRunningAway, isDodgeing, delayPlayerSightCheck and
 * controller.inAction keep some of these coroutines and checks from restarting while they run.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class FreddyAI : MonoBehaviour
{
	public bool isFast = true;

	private MonsterController controller;
	public Transform wallCheckUpper;

	public Transform wallCheckMiddle;

	public Transform platformEdgeCheck;

	public Transform pointLeft;

	public Transform pointRight;

	public LayerMask onePlatformMask;

	public LayerMask platformEdgeMask;

	public LayerMask playerMask;

	public LayerMask wallMask;

	public AudioClip axeAttack;

	public AudioClip jasonLaugh;

	public AudioClip jasonHurt;

	public AudioClip jasonDeath;

	private bool delayPlayerSightCheck;

	private bool isWalkingDown;

	public float stairDifferenceValue = 0.9f;

	public bool Immortal;

	private bool isDodgeing;

	public float enrageSpeed = 7f;

	public float normalSpeed = 4f;

	private bool isRunningAway;

	private float tempElevation;

	public Transform[] teleportPoints;

	private void Awake()
	{
		controller = GetComponent<MonsterController>();
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (!GameManager.instance.isGameOver)
		{
			// Short-circuit order matters here. CheckPlatformEdge runs first, and when it finds no
			// ground ahead and turns the enemy, the wall check and both player checks are skipped
			// for this step.
			if (CheckPlatformEdge() && !CheckWallHit())
			{
				CheckPlayerClose();
				// After a wall hit, this pause keeps the sight check from overriding the turn made
				// by CheckWallHit for 4 seconds.
				if (!delayPlayerSightCheck)
				{
					CheckPlayerInSight();
				}
			}
		}
	}

	public void OpenTimer()
	{
		isFast = false;
		// StopCoroutine by name cancels coroutines started by name, so each melee restarts the
		// 1.25-second window instead of stacking timers. isFast stays false until the window ends.
		StopCoroutine("openTimer");
		StartCoroutine("openTimer");
	}
	
	private IEnumerator openTimer()
	{
		yield return new WaitForSeconds(1.25f);
		isFast = true;

		// Random.Range with int arguments excludes the upper bound, so decideRun is 0 or 1, a 50%
		// chance to run away.
		int decideRun = Random.Range(0, 2);

		if (decideRun == 0)
		{
			RunAway();
		}
	}

	private IEnumerator DelayPlayerSightCheck()
	{
		yield return new WaitForSeconds(4.0f);

		delayPlayerSightCheck = false;

		yield break;
	}

	/// <summary>
	/// Each cast starts 1 unit out at height +1 and reaches 50 units. For a hit on the right,
	/// IsFacingRight is set false before ChangeDirection, which then gives xSpeed 1 when not
	/// running away. The left cast mirrors this with xSpeed -1. Only a left-side hit returns true.
	/// </summary>
	public bool CheckPlayerInSight()
	{
		bool foundPlayer = false;
		
		foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1f, transform.position.y + 1f), new Vector2(transform.position.x + 50f, transform.position.y + 1f), playerMask);

		if (foundPlayer)
		{
			controller.IsFacingRight = false;
			ChangeDirection();
		}

		foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1f, transform.position.y + 1f), new Vector2(transform.position.x - 50f, transform.position.y + 1f), playerMask);

		if (foundPlayer)
		{
			controller.IsFacingRight = true;
			ChangeDirection();

			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the same line shape as the sight check, but reaches only 8 units and only on the facing
	/// side. A hit triggers the melee and then OpenTimer.
	/// </summary>
	public void CheckPlayerClose()
	{

		bool foundPlayer = false;

		if (controller.IsFacingRight)
		{
			foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1f, transform.position.y + 1f), new Vector2(transform.position.x + 8f, transform.position.y + 1f), playerMask);
		}
		else
		{
			foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1f, transform.position.y + 1f), new Vector2(transform.position.x - 8f, transform.position.y + 1f), playerMask);
		}

		if (foundPlayer)
		{
			controller.MeleeAttack("Jason_Kill_Melee", "Melee_Attack", 1.25f, false);
			OpenTimer();
		}

	}

	/// <summary>
	/// Casts 15 units on the facing side. The axe sound plays only when RangeAttack reports true.
	/// </summary>
	public void CheckPlayerInRange()
	{

		bool foundPlayer = false;

		if (controller.IsFacingRight)
		{
			foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1f, transform.position.y + 1f), new Vector2(transform.position.x + 15f, transform.position.y + 1f), playerMask);
		}
		else
		{
			foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1f, transform.position.y + 1f), new Vector2(transform.position.x - 15f, transform.position.y + 1f), playerMask);
		}

		if (foundPlayer)
		{
			if (controller.RangeAttack("Jason_Kill_Range", "Range_Attack", 0.5f))
			{
				controller.audioSource.PlayOneShot(axeAttack);
			}
		}

	}

	/// <summary>
	/// The probe runs diagonally from platformEdgeCheck, one unit forward and one unit down. No hit
	/// on platformEdgeMask means no ground ahead, so the enemy turns and false is returned.
	/// </summary>
	public bool CheckPlatformEdge()
	{
		bool edgeDetect = false;

		if (controller.IsFacingRight)
		{
			Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x + 1f, platformEdgeCheck.position.y - 1f));
			edgeDetect = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x + 1f, platformEdgeCheck.position.y - 1f), platformEdgeMask);

		}
		else
		{
			Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x - 1f, platformEdgeCheck.position.y - 1f));
			edgeDetect = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x - 1f, platformEdgeCheck.position.y - 1f), platformEdgeMask);

		}


		if (!edgeDetect)
		{
			ChangeDirection();
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// The upper probe is tried first, and the middle one only if the upper misses; each reaches 2
	/// units ahead. A hit turns the enemy and starts the 4-second sight delay. Because the flag is
	/// checked first, the delay is started only once per pause.
	/// </summary>
	public bool CheckWallHit()
	{
		bool wallFound = false;

		if (controller.IsFacingRight)
		{
			wallFound = Physics2D.Linecast(new Vector2(wallCheckUpper.position.x, wallCheckUpper.position.y), new Vector2(wallCheckUpper.position.x + 2f, wallCheckUpper.position.y), wallMask);

			if (!wallFound)
			{
				wallFound = Physics2D.Linecast(new Vector2(wallCheckMiddle.position.x, wallCheckMiddle.position.y), new Vector2(wallCheckMiddle.position.x + 2f, wallCheckMiddle.position.y), wallMask);
			}

		}
		else
		{
			wallFound = Physics2D.Linecast(new Vector2(wallCheckUpper.position.x, wallCheckUpper.position.y), new Vector2(wallCheckUpper.position.x - 2f, wallCheckUpper.position.y), wallMask);

			if (!wallFound)
			{
				wallFound = Physics2D.Linecast(new Vector2(wallCheckMiddle.position.x, wallCheckMiddle.position.y), new Vector2(wallCheckMiddle.position.x - 2f, wallCheckMiddle.position.y), wallMask);
			}
		}


		if (wallFound)
		{
			if (!delayPlayerSightCheck)
			{
				delayPlayerSightCheck = true;
				StartCoroutine(DelayPlayerSightCheck());
			}
			ChangeDirection();
			return true;
		}
		else
		{
			return false;
		}

	}

	/// <summary>
	/// Compares ground point to ground point. Returns true only when the player is below the enemy
	/// by less than 11 units and within 12 units on either side. Example: enemy at (5, 10) and
	/// player at (0, 3) give yDist 7 and xDist 5, so true. A player above gives a negative yDist
	/// and false.
	/// </summary>
	public bool FindPlayerInVicinity()
	{

		float playerY = GameManager.instance.dave.groundedTrans.position.y;
		float playerX = GameManager.instance.dave.groundedTrans.position.x;

		float yDist = (controller.groundedTrans.position.y - playerY);
		float xDist = (controller.groundedTrans.position.x - playerX);

		if ((yDist < 11f && yDist >  0f) && (xDist < 12f && xDist > -12f))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// When not running away, a right-facing enemy gets xSpeed -1 and a left-facing one gets 1.
	/// While isRunningAway is set, the sign matches the facing side instead.
	/// </summary>
	public void ChangeDirection()
	{
		if (controller.IsFacingRight)
		{
			if (isRunningAway)
			{
				controller.xSpeed = 1f;
			}
			else
			{
				controller.xSpeed = -1f;
			}
		}
		else
		{
			if (isRunningAway)
			{
				controller.xSpeed = -1f;
			}
			else
			{
				controller.xSpeed = 1f;
			}
		}
	}

	public bool CheckForOneWayPlatform()
    {
		// Returns true only when both pointLeft and pointRight overlap onePlatformMask within a
		// 0.3 radius.
		return Physics2D.OverlapCircle(pointLeft.position, 0.3f, onePlatformMask) && Physics2D.OverlapCircle(pointRight.position, 0.3f, onePlatformMask);
    }

	public void Initiate()
	{
		GetComponent<AudioSource>().PlayOneShot(jasonLaugh);
	}

	public void Death()
	{
		GetComponent<AudioSource>().PlayOneShot(jasonDeath);

		// Skin index 0 unlocks one achievement, plus a second one in ClassicMode. Index 1 unlocks
		// a different achievement. Any other index unlocks none.
		if (GameManager.instance.currentSkinIndex == 0)
		{
			Debug.Log("achievemtn unlocked killed the killer");
			GooglePlayServicesManager.instance.UnlockAchievement("ACHIEVEMENT_ID_KILLED_THE_KILLER", 100f);

			if (GameManager.instance.currentDifficulty == Difficulty.ClassicMode)
			{
				Debug.Log("achievemtn unlocked dangerous dave");
				GooglePlayServicesManager.instance.UnlockAchievement("ACHIEVEMENT_ID_DANGEROUS_DAVE", 100f);
			}
		}
		else if (GameManager.instance.currentSkinIndex == 1)
		{
			Debug.Log("achievemtn unlocked jason vs jason");
			GooglePlayServicesManager.instance.UnlockAchievement("ACHIEVEMENT_ID_JASON_VS_JASON", 100f);
		}
		
	}

	public void DodgeAttack()
	{
	
		// isDodgeing blocks a second dodge until the 0.5 seconds end, and controller.inAction is
		// held for the same span.
		if (!isDodgeing)
		{
			StartCoroutine(dodgeAttack());
		}
	}

	IEnumerator dodgeAttack()
	{

		isDodgeing = true;
		controller.inAction = true;

		controller.anim.SetTrigger("Dodge");

		yield return new WaitForSeconds(0.5f);

		controller.inAction = false;
		isDodgeing = false;
	    
		yield break;
	}

	public void PhaseOut()
	{
		StartCoroutine(phasedOut());
	}

	IEnumerator phasedOut()
	{
		controller.inAction = true;

		// The current local height is saved before Y is frozen, so the body keeps that height
		// while hidden. Teleport also reads tempElevation, so this save must happen before it.
		tempElevation = transform.localPosition.y;

		controller.body.constraints = (RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY);

		controller.anim.SetBool("PhasedOut", true);

		// Random.Range with float arguments gives a wait anywhere from 2 to 3 seconds.
		yield return new WaitForSeconds(Random.Range(2f, 3f));
		
		//Check if its under 50// Spawn hand moves
		if (controller.health <= (controller.totalHealth / 2))
		{
			// Gives 0, 1 or 2 summons, each followed by 2 seconds, then a 1-second pause. Above
			// half health this whole block is skipped.
			int numOfHandAttack = Random.Range(0, 3);

			for (int i = 0; i < numOfHandAttack; i++)
			{
				controller.Summon("Freddy_Impale", 0.5f);

				yield return new WaitForSeconds(2f);

			}
	
			yield return new WaitForSeconds(1f);
		}
		
		int numOfTeleport = Random.Range(0, 2);

		// numOfTeleport is 0 or 1, so half the time the enemy lands beside the player and
		// otherwise anywhere between the bounds.
		Teleport(numOfTeleport == 0);

		controller.anim.SetBool("PhasedOut", false);
		
		yield return new WaitForSeconds(0.2f);

		// After the 0.2-second delay the saved height is written back before Y is unfrozen, and
		// then inAction is released.
		transform.localPosition = new Vector3(transform.localPosition.x, tempElevation, transform.localPosition.z);

		controller.body.constraints = (RigidbodyConstraints2D.FreezeRotation);
		
		controller.inAction = false;
		
		yield return null;
	}

	public void RunAway()
	{
		// Refused while controller.inAction is set, which includes a phase-out or dodge, or while
		// already running away.
		if (!controller.inAction && !isRunningAway)
		{
			StartCoroutine(runAway());
		}
	}

	IEnumerator runAway()
	{

		// For one second, ChangeDirection keeps the enemy moving toward its facing side. PhaseOut
		// then starts its own coroutine, and the flag is cleared right away.
		isRunningAway = true;
		
		yield return new WaitForSeconds(1f);

		PhaseOut();
		
		isRunningAway = false;


		yield break;
	}

	/// <summary>
	/// Expects teleportPoints[0] as the right bound and [1] as the left.
	/// </summary>
	public void Teleport(bool isNearDave)
	{
		if (isNearDave)
		{
			// Picks a side 2 units from the player at random. If that x lies outside
			// teleportPoints[1]..teleportPoints[0], the opposite side is used. Example: player at
			// x 9 with a right bound of 10 gives 11, which is out of bounds, so 7.
			float xPos = 0;

			if (Random.Range(0, 2) == 0)
			{
				xPos = ( GameManager.instance.dave.transform.localPosition.x + 2);

				if (xPos > teleportPoints[0].localPosition.x || xPos < teleportPoints[1].localPosition.x)
				{
					xPos = (GameManager.instance.dave.transform.localPosition.x - 2);
				}
			}
			else
			{
				xPos = (GameManager.instance.dave.transform.localPosition.x - 2);

				if (xPos > teleportPoints[0].localPosition.x || xPos < teleportPoints[1].localPosition.x)
				{
					xPos = (GameManager.instance.dave.transform.localPosition.x + 2);
				}
			}

			transform.localPosition = new Vector3(xPos, tempElevation, transform.localPosition.z);
		}
		else
		{
			// Float Random.Range gives any x between the two bounds, and the height comes from
			// tempElevation.
			transform.localPosition = new Vector3(Random.Range(teleportPoints[0].localPosition.x, teleportPoints[1].localPosition.x), tempElevation, transform.localPosition.z);
		}
	}

}
