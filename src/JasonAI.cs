using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss behaviour driven by MonsterController: patrols, turns at walls and edges, and attacks. It
/// also rages after being hurt and walks down stairs after the player.
/// </summary>
public class JasonAI : MonoBehaviour
{
    MonsterController controller; // reference to the monster controller script
   

    public Transform wallCheckUpper; // trans for walls left or right  
    public Transform wallCheckMiddle;
    public Transform platformEdgeCheck; // trans for the platform edge
    public Transform pointLeft, pointRight; // trans for the one way platforms

    public LayerMask onePlatformMask; // mask to chekc if we are in a one way platform
    public LayerMask platformEdgeMask; // mask for the platform edge
    public LayerMask playerMask; // mask for seeing the player
    public LayerMask wallMask; // layer mask to check for enemy, green sld or interactables


    public float stairDifferenceValue = 0.9f; // adjust stairs up

    public float enrageSpeed = 7f; // speed when JV is enraged
    public float normalSpeed = 4f; // normal speed of JV

    public AudioClip axeAttack; // jason puts audio clips
    public AudioClip jasonLaugh;
    public AudioClip jasonHurt;
    public AudioClip jasonDeath;

    bool delayPlayerSightCheck;        
    bool isWalkingDown;        
    public bool isEnraged;
    public bool Immortal; // for when jason is enraged

    private void Awake()
    {
        controller = GetComponent<MonsterController>();
        // Runs in Awake so the casual-mode health override is in place before any Start or
        // FixedUpdate reads it.
        SetupDifficulty();
    }

    private void Start()
    {
        
    }

    public void SetupDifficulty()
    {
        // bosses are tougher in casual mode
        if (GameManager.instance.currentDifficulty == Difficulty.EasyMode)
        {
            enrageSpeed = 6f;
            normalSpeed = 4f;

            // Casual mode overrides the health set in the inspector with 6.
            controller.health = 6;
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------------------------

    private void FixedUpdate()
    {
        // All patrol and attack logic pauses while walking down, because that coroutine moves the
        // transform directly.
        if (!GameManager.instance.isGameOver && !isWalkingDown) // if the game is not over and we are not walking down
        {
            if (isEnraged) // if we are in our fury
            {
                controller.maxSpeed = enrageSpeed; // set our speed to fast
                // Immortal simply mirrors isEnraged each physics step, so rage and invincibility
                // always end together.
                Immortal = true; // we become invincible
                
            }

            else
            {
                controller.maxSpeed = normalSpeed; // set our speed to normal
                Immortal = false; // we become vulnerable
                
            }

            controller.anim.SetBool("Enraged", isEnraged); // set the animation



            // CheckPlatformEdge runs first and turns Jason itself when no ground is ahead. The &&
            // then skips the wall check, so only one turn happens in that step.
            if (CheckPlatformEdge() && !CheckWallHit()) // if we dont hit the edge and no wall in front
            {
                CheckPlayerClose(); // we check if player is close in front so jason will attack him with the knife



                // Integer division: with totalHealth 9, the axe unlocks at health 4 or less.
                if ( controller.health <= (controller.totalHealth /2) )
                {
                    // if jasons health falls below half, he will attack the player with the axe
                    CheckPlayerInRange();
                }

                if (!delayPlayerSightCheck)
                {
                    // we check if we are facing the player, then we turn
                    CheckPlayerInSight();
                }
            }

            if (FindPlayerInVicinity() && CheckForOneWayPlatform())
            {
                StartWalkingDown();
            }
        }
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------

    public void EnragedTimer()
    {
        GetComponent<AudioSource>().PlayOneShot(jasonHurt);
        StartCoroutine(enragedTimer()); // start the enrage timer

    }

    IEnumerator enragedTimer()
    {
        isEnraged = true;
        // Rage lasts 4 seconds plus the health already lost. For example, totalHealth 10 and
        // health 6 gives 8 seconds.
        yield return new WaitForSeconds(4 + (controller.totalHealth - controller.health));
        isEnraged = false;
    }

    IEnumerator DelayPlayerSightCheck()
    {
        // we control how much we can check for the player
        // so we wont flip a bunch of times
        yield return new WaitForSeconds(4f);
        // Re-enables the sight check that CheckWallHit suppressed, so Jason does not turn straight
        // back toward a player behind the wall.
        delayPlayerSightCheck = false;
    }

    //---------------------------------------------------------------------------------------------------------------------------------------------------

    public bool CheckPlayerInSight()
    {
        bool foundPlayer = false;
        // this method checks if the player is to our right
        foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1, transform.position.y + 1f), new Vector2(transform.position.x + 50, transform.position.y + 1f), playerMask);
        if (foundPlayer)
        {
            // ChangeDirection reverses from the current facing. Marking Jason as facing left
            // therefore makes him move right, toward the player.
            controller.IsFacingRight = false;
            ChangeDirection();
        }

        // checks if the player is to our left
        foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1, transform.position.y + 1f), new Vector2(transform.position.x - 50, transform.position.y + 1f), playerMask);
        if (foundPlayer)
        {
            controller.IsFacingRight = true;
            ChangeDirection();
            return true;
        }

        return false;
    }

    public void CheckPlayerClose()
    {
        // checks if the player is within attack distance, then jason will attack with the knife
        bool foundPlayer = false;

        if (controller.IsFacingRight)
        {
            // The melee reach starts 1 unit ahead and ends 2 units ahead, 1 unit above the pivot.
            foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1, transform.position.y + 1f), new Vector2(transform.position.x + 2, transform.position.y + 1f), playerMask);
        }

        else
        {
            foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1, transform.position.y + 1f), new Vector2(transform.position.x - 2, transform.position.y + 1f), playerMask);
        }

        if (foundPlayer)
        {
            controller.MeleeAttack("Jason_Kill_Melee", "Melee_Attack");
        }

    }

    public void CheckPlayerInRange()
    {
        // checks if we are in range to sense the player, then we attack him with the axe from distance
        bool foundPlayer = false;

        if (controller.IsFacingRight)
        {
            // The axe reach runs from 1 to 15 units ahead at the same height as the melee check.
            foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1, transform.position.y + 1f), new Vector2(transform.position.x + 15, transform.position.y + 1f), playerMask);
        }

        else
        {
            foundPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1, transform.position.y + 1f), new Vector2(transform.position.x - 15, transform.position.y + 1f), playerMask);
        }

        if (foundPlayer)
        {
            // if the axe attack is successful, jason plays sound
            if (controller.RangeAttack("Jason_Kill_Range", "Range_Attack", 0.1f))
            {
                // The sound only plays when RangeAttack reports that the attack actually fired.
                controller.audioSource.PlayOneShot(axeAttack);
            }
        }
    }

    //-----------------------------------------------------------------------------------------------------------------------------------------------------

    public bool CheckPlatformEdge()
    {
        // checks to see if we detect a platform edge
        // so that we can change direction when falling likely
        bool edgeDetect = false;

        if (controller.IsFacingRight)
        {
            Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x + 1f, (platformEdgeCheck.position.y - 1f)));
            // Casts diagonally 1 unit forward and 1 unit down from platformEdgeCheck. A miss means
            // there is no ground ahead.
            edgeDetect = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x + 1f, (platformEdgeCheck.position.y - 1f)), platformEdgeMask);
        }

        else
        {
            Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x - 1f, (platformEdgeCheck.position.y - 1f)));
            edgeDetect = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), new Vector2(platformEdgeCheck.position.x - 1f, (platformEdgeCheck.position.y - 1f)), platformEdgeMask);
        }

        if (!edgeDetect)
        {
            ChangeDirection();
            return false;
        }

        return true;
    }

    public bool CheckWallHit()
    {
        bool wallFound = false;

        if (controller.IsFacingRight)
        {
            // The middle probe is only cast when the upper probe finds nothing. Either hit within
            // 2 units counts as a wall.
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
            // The flag guard keeps repeated wall hits from stacking several delay coroutines.
            if (!delayPlayerSightCheck)
            {
                delayPlayerSightCheck = true;
                StartCoroutine(DelayPlayerSightCheck());
            } // if we detect a wall, we start sight check delay coroutine

            ChangeDirection();

            return true;
        }


        return false;
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------

    public bool FindPlayerInVicinity()
    {
        // method for finding the player in range of attack
        float playerGroundPos = GameManager.instance.dave.groundedTrans.position.y;
        float playerXPos = GameManager.instance.dave.groundedTrans.position.x;

        float yDistanceFromPlayer = (controller.groundedTrans.position.y - playerGroundPos);
        float xDistanceFromPlayer = (controller.groundedTrans.position.x - playerXPos);

        // True when Jason's ground point is between 0 and 11 units above the player's and
        // horizontally within 12 units either way. For example, Jason at y 20 and the player at y
        // 12 gives 8, which passes.
        if (yDistanceFromPlayer < 11f && yDistanceFromPlayer > 0f && xDistanceFromPlayer < 12 && xDistanceFromPlayer > -12)
        {
            return true;
        }

        return false;
    }

    public void ChangeDirection()
    {
        // method for changing the direction
        if (controller.IsFacingRight)
        {
            // Only xSpeed is changed here; the facing flag itself is left to the controller.
            controller.xSpeed = -1f;
        }

        else
        {
            controller.xSpeed = 1f;
        }
    }

    //------------------------------------------------------------------------------------------------------------------------------------------

    public void StartWalkingDown()
    {
        float playerGroundPos = GameManager.instance.dave.groundedTrans.position.y;
        
        // check if player is below jason
        if (playerGroundPos < controller.groundedTrans.position.y)
        {
            // walking down animation triggered
            isWalkingDown = true;
            controller.xSpeed = 0;
            // Kinematic so physics does not fight the stepwise repositioning done in walkingDown.
            controller.body.isKinematic = true;
            StartCoroutine(walkingDown());
        }
    }

    IEnumerator walkingDown()
    {
        // randomly pick the starting stair direction
        if (UnityEngine.Random.Range(0, 2) < 1)
        {
            controller.anim.SetBool("StairRight", true);
        }

        else
        {
            controller.anim.SetBool("StairLeft", true);
        }

        controller.anim.SetTrigger("StairStart");

        // while player is below, we move down
        while (controller.groundedTrans.position.y > GameManager.instance.dave.groundedTrans.position.y)
        {
            ToggleStairAnimation();

            Vector3 stairsDownPos = new Vector3(controller.groundedTrans.position.x, controller.groundedTrans.position.y - 1f, controller.groundedTrans.position.z);
            RaycastHit2D col = Physics2D.Linecast(controller.groundedTrans.position, stairsDownPos, controller.groundMask);
            
            // smooth movement when moving dwon
            transform.position = new Vector3(transform.position.x, (col ? col.point.y : stairsDownPos.y) + 1.86f, transform.position.z);

            yield return new WaitForSeconds(0.3f);

            // this check is used to see if the platforms jason stands on are one way, controls jason a bit better
            if (!CheckForOneWayPlatform())
            {
                Debug.Log("Code Breaking");
                break;
            }

        }

        controller.anim.SetBool("StairLeft", false);
        controller.anim.SetBool("StairRight", false);
        // Restores normal control and physics, then sets xSpeed from the facing so patrolling
        // resumes in that direction.
        isWalkingDown = false;
        controller.body.isKinematic = false;

        if (controller.IsFacingRight)
        {
            controller.xSpeed = 1f;
        }

        else
        {
            controller.xSpeed = -1f;
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------------

    public void ToggleStairAnimation()
    {
        // when we go down the stairs, the toggle swaps the stair direction
        bool isLeft = controller.anim.GetBool("StairLeft");
        // Swaps the two stair flags and retriggers StairStart, so each step alternates feet.
        controller.anim.SetBool("StairLeft", controller.anim.GetBool("StairRight"));
        controller.anim.SetBool("StairRight", isLeft);
        controller.anim.SetTrigger("StairStart");
    }

    //----------------------------------------------------------------------------------------------------------------------------------

    public bool CheckForOneWayPlatform()
    {
        // method for seeing if we are on a one way platform
        if (Physics2D.OverlapCircle(pointLeft.position, 0.3f, onePlatformMask) && Physics2D.OverlapCircle(pointRight.position, 0.3f, onePlatformMask))
        {
            return true;
        }

        return false;
    }
    
    public void Initiate()
    {
        // method for when jason enters level
        GetComponent<AudioSource>().PlayOneShot(jasonLaugh);
    }

    public void Death()
    {
        // method for play death sound
        GetComponent<AudioSource>().PlayOneShot(jasonDeath);

        // Skin 0 grants the killer achievement, and also the second achievement in classic mode.
        // Skin 1 grants only its own achievement, and any other skin grants nothing.
        if (GameManager.instance.currentSkinIndex == 0)
        {
            Debug.Log("achievemtn unlocked killed the killer");
            GooglePlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_killed_the_killer, 100f);
            if (GameManager.instance.currentDifficulty == Difficulty.ClassicMode)
            {

                Debug.Log("achievemtn unlocked dangerous dave");
                GooglePlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_dangerous_dave, 100f);
            }
        }

        else if (GameManager.instance.currentSkinIndex == 1)
        {
            Debug.Log("achievemtn unlocked jason vs jason");
            GooglePlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_jason_vs_jason, 100f);
        }
    }


}
