using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI For Zombie Monster - AutoAssigned On MonsterAI
/// </summary>

public class ZombieAI : MonoBehaviour
{
    // Monster Controller
    private MonsterController controller;

	// Monster Wall Detecton
	public Transform wallCheckUpper;
	public Transform wallCheckMiddle;

	// Monster Edge Detection
	public Transform platformEdgeCheck;

	// Onewayplatform Detection
	public Transform pointLeft;
	public Transform pointRight;

	// OnewayPlatform Layer
	public LayerMask onePlatformMask;


	// Edge Detecton Layer
	public LayerMask platformEdgeMask;

	// Player Detection Layer
	public LayerMask playerMask;

	// Wall Detection Layer
	public LayerMask wallMask;

	// Delay Check For Player If Turn Around
	private bool delayPlayerSightCheck;

	public float stairDifferenceValue = 0.9f;

	// To Toggle If The Monster Is Moving Down a Platform
	private bool isWalkingDown = false;
	 
	void Start()
    {

        // Initialize Controller
        controller = GetComponent<MonsterController>();
    }


    /// <summary>
    ///  FIXEDUPDATE - Checking Edge Detection, Wall Detection And Player 
    /// </summary>
    void FixedUpdate()
    {
        if (!GameManager.instance.isGameOver && !isWalkingDown)
        {
            // Player checks run only while the zombie is on ground with no wall ahead. Both probes
            // may already have turned it this step.
            if (CheckPlatformEdge() && !CheckWallHit())
            {
                CheckPlayerClose();
                if (!delayPlayerSightCheck)
                {
                    CheckPlayerInSight();
                }
            }

            if (FindPlayerInVicinity() && CheckForOneWayPlatform())
            {
                StartWalkingDown();
            }
        }
    }

	/// <summary>
	/// COROUTINE DELAY - For Property "DelayPlayerSightCheck" = false
	/// </summary>
	IEnumerator DelayPlayerSightCheck() // Delay After Flip (1sec) 
	{
		yield return new WaitForSeconds(1);
		delayPlayerSightCheck = false;
	}


	/// <summary>
	/// CHECK WHEN PLAYER IN MONSTER VISION - Will Run Toward Player
	/// </summary>
	public bool CheckPlayerInSight() // Monster Sight
	{
		bool check = false;
		// Right
		check = Physics2D.Linecast(new Vector2(transform.position.x + 1, transform.position.y + 1), new Vector2(transform.position.x + 20, transform.position.y + 1), playerMask);
		if (check)
		{
            // IsFacingRight is set to false so that ChangeDirection gives xSpeed +1, which sends
            // the zombie toward a player seen on the right.
            controller.IsFacingRight = false;
            ChangeDirection();
            return true;
		}


		// Left
		check = Physics2D.Linecast(new Vector2(transform.position.x - 1, transform.position.y + 1), new Vector2(transform.position.x - 20, transform.position.y + 1), playerMask);
		if (check)
		{
            controller.IsFacingRight = true;
            ChangeDirection();
            return true;
		}

		return false;
	}

    /// <summary>
    ///  CHECK WHEN PLAYER IS CLOSE TO MONSTER - Will Enable Attack Player
    /// </summary>
	public void CheckPlayerClose()
	{
		bool check = false;

		if (controller.IsFacingRight)
		{
			// Check Right
			check = Physics2D.Linecast(new Vector2(transform.position.x + 1, transform.position.y + 1), new Vector2(transform.position.x + 2, transform.position.y + 1), playerMask);
		}
		else
		{
			// Check Left
			check = Physics2D.Linecast(new Vector2(transform.position.x - 1, transform.position.y + 1), new Vector2(transform.position.x - 2, transform.position.y + 1), playerMask);
		}
		if(check) // Attack Player
		{
			controller.MeleeAttack("Zombie_Kill", "Attack");
		}
	}

    /// <summary>
    ///  CHECK PLATFORM EDGE - Will Make Monster Turn Around In Edge 
    /// </summary>
    public bool CheckPlatformEdge()
	{
		bool check = false;
		if (controller.IsFacingRight)
		{
			// Check Right
			Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x + 1, platformEdgeCheck.position.y - 1));
			// The probe runs one unit ahead and one unit down. No hit means the ground ends ahead,
			// so the zombie turns.
			check = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x + 1, platformEdgeCheck.position.y - 1), platformEdgeMask);
		}else
		{
			// Check Left
			Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x - 1, platformEdgeCheck.position.y - 1));
			check = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x - 1, platformEdgeCheck.position.y - 1), platformEdgeMask);
		}

		if (!check)
		{
			// After a turn at an edge or a wall, the sight check is paused for one second so a
			// player seen behind does not flip the zombie straight back.
			if (!delayPlayerSightCheck)
			{
				delayPlayerSightCheck = true;
				StartCoroutine(DelayPlayerSightCheck());
			}

			// If No Edge Found - Change Direction
            ChangeDirection();
			return false;
		}

		return true;
    }

	/// <summary>
	/// CHECK WALL DETECTION - Will Make Monster Turn Around In Wall 
	/// </summary>
	public bool CheckWallHit()
	{
		bool check = false;

		if (controller.IsFacingRight)
		{
			// Check Right
			check = Physics2D.Linecast(new Vector2(wallCheckUpper.position.x, wallCheckUpper.position.y), new Vector2(wallCheckUpper.position.x + 2, wallCheckUpper.position.y), wallMask);
			if (!check)
			{

				check = Physics2D.Linecast(new Vector2(wallCheckMiddle.position.x, wallCheckMiddle.position.y), new Vector2(wallCheckMiddle.position.x + 2, wallCheckMiddle.position.y), wallMask);
			}
		}
		else
		{
			// Check Left
			check = Physics2D.Linecast(new Vector2(wallCheckUpper.position.x, wallCheckUpper.position.y), new Vector2(wallCheckUpper.position.x - 2, wallCheckUpper.position.y), wallMask);
			if (!check)
			{
				check = Physics2D.Linecast(new Vector2(wallCheckMiddle.position.x, wallCheckMiddle.position.y), new Vector2(wallCheckMiddle.position.x - 2, wallCheckMiddle.position.y), wallMask);
			}
		}

		if (check)
		{
			if (!delayPlayerSightCheck)
			{
				delayPlayerSightCheck = true;
				StartCoroutine(DelayPlayerSightCheck());
			}

			// If Wall Found - Change Direction
			ChangeDirection();
			return true;
		}

		return false;
    }

	/// <summary>
	/// CHECK IF PLAYER IS IN THE LOWER PLATFORM - Will Make Monster Walk To The Lower Platform
	/// </summary>
	public bool FindPlayerInVicinity()
	{
		float playerY = GameManager.instance.dave.groundedTrans.position.y;
		float playerX = GameManager.instance.dave.groundedTrans.position.x;

		float yDifference = (controller.groundedTrans.position.y - playerY);
		float xDifference = (controller.groundedTrans.position.x - playerX);
		// The player must be lower by more than 0 and less than 11 units, and within 12 units
		// either side. For example, a zombie at y 10 and a player at y 2 gives a difference of 8,
		// which passes.
		if (yDifference < 11 && yDifference > 0)
		{
			if (xDifference < 12 && xDifference > -12)
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// CHANGE DIRECTION FUNCTION - To Change Var xSpeed In Controller Script
    /// </summary>
    public void ChangeDirection() // XSpeed Change
    {
        // xSpeed is set opposite to IsFacingRight. Callers set IsFacingRight to the reverse of the
        // wanted heading before calling this.
        if (controller.IsFacingRight)
        {
            controller.xSpeed = -1.0F;
        }
        else
        {
            controller.xSpeed = 1.0F;
        }
    }

    /// <summary>
    /// WALK DOWN ONE WAY PLATFORM FUNCTION - To Change Var xSpeed In Controller Script
    /// </summary>
    public void StartWalkingDown()
	{
		float playerY = GameManager.instance.dave.groundedTrans.position.y;
		if(playerY < controller.groundedTrans.position.y)
		{
			isWalkingDown = true;
			controller.xSpeed = 0f;
			// The zombie is made kinematic so physics does not move it while the coroutine sets its
			// position directly.
			controller.body.isKinematic = true;
			StartCoroutine(walkingDown());
		}
	}

	/// <summary>
	/// (COROUTINE WALK DOWN ONE WAY PLATFORM) - To Change Animation In Controller Script
	/// </summary>
	IEnumerator walkingDown()
	{
		if (Random.Range(0, 2) < 1)
		{
			controller.anim.SetBool("StairRight", true);
		}
		else
		{
			controller.anim.SetBool("StairLeft", true);
		}
		controller.anim.SetTrigger("StairStart");

		// Steps down every 0.3 seconds until it is no lower than the player's ground level or the
		// one-way platform is gone.
		while (controller.groundedTrans.position.y > GameManager.instance.dave.groundedTrans.position.y)
		{
			ToggleStairAnimation();
			Vector3 stairsDownPos = new Vector3(controller.groundedTrans.position.x, controller.groundedTrans.position.y - 1, controller.groundedTrans.position.z);
			var col = Physics2D.Linecast(controller.groundedTrans.position, stairsDownPos, controller.groundMask);
			// Snaps the zombie onto the ground found up to one unit below its feet, else one unit
			// down, raised by 1.86.
			transform.position = new Vector3(transform.position.x, (col ? col.point.y : stairsDownPos.y) + 1.86f, transform.position.z);
			yield return new WaitForSeconds(0.3f);

			if(!CheckForOneWayPlatform()){
				Debug.Log("Code Breaking");
				break;
			}
		}

        controller.anim.SetBool("StairLeft", false);
		controller.anim.SetBool("StairRight", false);
        isWalkingDown = false;
        controller.body.isKinematic = false;

        // Speed is restored to match the current facing, without reversing it.
        if (controller.IsFacingRight)
        {
            controller.xSpeed = 1.0F;
        }
        else
        {
            controller.xSpeed = -1.0F;
        }
	}

	public void ToggleStairAnimation(){
		// Swaps the left and right step flags so consecutive steps alternate.
		bool left = controller.anim.GetBool("StairLeft");
		controller.anim.SetBool("StairLeft", controller.anim.GetBool("StairRight"));
		controller.anim.SetBool("StairRight", left);
		controller.anim.SetTrigger("StairStart");

	}

    /// <summary>
    /// CHECK IF MONSTER ABLE TO WALK DOWN THE ONE WAY PLATFORM - Will Change isWalkingDown Var
    /// </summary>
    public bool CheckForOneWayPlatform()
	{
		// Both side points must overlap the one-way layer within a radius of 0.3.
		if (Physics2D.OverlapCircle(pointLeft.position, 0.3f, onePlatformMask) && Physics2D.OverlapCircle(pointRight.position, 0.3f, onePlatformMask))
		{
			return true;
		}

		return false;
	}
}
