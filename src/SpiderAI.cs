/*
 * Drives a spider enemy each physics step through its MonsterController. It turns at platform
 * edges and walls, walks toward a nearby player, and starts an attack when the player is within
 * 0.3 units horizontally. Each turn sets delayPlayerSightCheck and starts a one-second coroutine
 * that clears it, so chasing pauses after turning. The attack coroutine owns isAttacking and
 * lastPos, which FixedUpdate reads to pin the spider in place and test for kills until the attack
 * has wound down.
 */
using System.Collections; using UnityEngine;
using Spine.Unity; using Spine;

public class SpiderAI : MonoBehaviour
{    
    private MonsterController controller;
    public Transform wallCheckMiddle;
    public Transform platformEdgeCheck;
    public Transform groundTrans;
    public LayerMask platformEdgeMask;
    public LayerMask playerMask;
    public LayerMask wallMask;
    public Transform spiderAttackTrans;
    /// <summary>
    /// While true, FixedUpdate skips chasing and attacking. It is set on each turn and cleared one
    /// second later by DelayPlayerSightCheck.
    /// </summary>
    private bool delayPlayerSightCheck;
    /// <summary>
    /// The coroutine clears this when its ramp reaches 1, and FixedUpdate clears it when the attack
    /// point touches a wall; either way the ramp down begins.
    /// </summary>
    public bool inAttackingPhase;
    public SkeletonAnimation spiderAttackanim;
    public SkeletonAnimation monster;
    /// <summary>
    /// Captured at attack start and written back every step, so the spider cannot drift while
    /// attacking.
    /// </summary>
    Vector2 lastPos;
    private bool isAttacking;
      
    private void Start(){
        controller = GetComponent<MonsterController>();
        controller.ySpeed = 1.0f;
    }
    
    private void FixedUpdate(){    
        if(!GameManager.instance.isGameOver){
            // When attacking
            if(isAttacking){
                // The spider is held in place for the whole attack, including the ramp down, and
                // the 0.8 radius kill test runs every step until isAttacking clears.
                controller.xSpeed = 0f;
                transform.position = lastPos;
                if(Physics2D.OverlapCircle(spiderAttackTrans.position, .4f, wallMask)){
                    inAttackingPhase = false;
                }
                if(Physics2D.OverlapCircle(spiderAttackTrans.position, .8f, playerMask)){
                    GameManager.instance.dave.Die("Spider_Kill");
                }
            }
    
            // Order matters here. The edge and wall checks turn the spider as a side effect and
            // run even during the sight delay. CheckWallHit runs only when a surface lies ahead,
            // and the player search runs only when both checks pass and no delay is pending.
            if (CheckPlatformEdge() && !CheckWallHit() && !delayPlayerSightCheck && controller.FindPlayerInVicinity() ) {
               
                float playerPosX = GameManager.instance.dave.transform.position.x;
                float spiderPosX = transform.position.x;
                float relativePos = spiderPosX - playerPosX;
                // The next step turns this into the absolute horizontal distance. For example, a
                // spider at 3 and a player at 5 give relativePos -2 and a factor of 2, so there is
                // no attack and xSpeed becomes 1, walking right.
                float relationFactor = relativePos;

                if (relativePos < 0) {
                    relationFactor = relativePos * -1;
                }
                // if the player is next to the spider, attack
                if (relationFactor < 0.3f) {
                    controller.xSpeed = 0;
                    SpiderAttack();
                }
                // without this condition, Spider keeps switching the way 
                else if(!isAttacking) {
                    // Only players within 10 units on either side steer the spider; farther away,
                    // xSpeed is left unchanged.
                    if (relativePos > -10 && relativePos < 0) {
                        controller.xSpeed = 1.0f;
                    }
                    else if (relativePos < 10 && relativePos > 0) {
                        controller.xSpeed = -1.0f;
                    }  
                }
           }        
        }
    }
    

    public void CheckPlayerClose() {
        bool dectectPlayer = false;
        if (controller.IsFacingRight) {           
            dectectPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1.0f, 
            transform.position.y + 1.0f ), new Vector2(transform.position.x + 25.0f, transform.position.y + 1.0f), 256 );
        }        
        else {
            dectectPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1.0f,
            transform.position.y + 1.0f ), new Vector2(transform.position.x - 25.0f, transform.position.y + 1.0f), 256 );
        }
    }

    /// <summary>
    /// Both callers start this only when the flag was false, so at most one runs at a time.
    /// </summary>
    IEnumerator DelayPlayerSightCheck() {
        yield return new WaitForSeconds(1.0f);
        delayPlayerSightCheck = false;
    }

    /// <summary>
    /// Casts one unit forward and one up on platformEdgeMask. A miss means no surface ahead, so the
    /// spider turns, starts the sight delay and returns false.
    /// </summary>
    public bool CheckPlatformEdge() {
        bool edgeDetected = false;
        if (controller.IsFacingRight) {
            Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x + 1.0f, platformEdgeCheck.position.y + 1.0f));

            edgeDetected = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x + 1.0f, platformEdgeCheck.position.y + 1.0f), platformEdgeMask );
        }
        else {
            Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x - 1.0f, platformEdgeCheck.position.y + 1.0f));

            edgeDetected = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x - 1.0f, platformEdgeCheck.position.y + 1.0f), platformEdgeMask );
        }
        if (!edgeDetected) {
            if (!delayPlayerSightCheck) {
                delayPlayerSightCheck = true;
                StartCoroutine(DelayPlayerSightCheck());
            }
            ChangeDirection();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Casts two units straight ahead on wallMask. A hit turns the spider, starts the sight delay
    /// and returns true.
    /// </summary>
    public bool CheckWallHit() {
        bool hitDetected = false;
        if (controller.IsFacingRight) {
            hitDetected = Physics2D.Linecast(new Vector2(wallCheckMiddle.position.x, wallCheckMiddle.position.y), 
            new Vector2(wallCheckMiddle.position.x + 2.0f, wallCheckMiddle.position.y), wallMask );
        }
        else {
            hitDetected = Physics2D.Linecast(new Vector2(wallCheckMiddle.position.x, wallCheckMiddle.position.y), 
            new Vector2(wallCheckMiddle.position.x - 2.0f, wallCheckMiddle.position.y), wallMask );
        }

        if (hitDetected) {
            if (!delayPlayerSightCheck) {
                delayPlayerSightCheck = true;
                StartCoroutine(DelayPlayerSightCheck());
            }

            ChangeDirection();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reverses by giving xSpeed the sign opposite to the current facing, always with a magnitude
    /// of 1.
    /// </summary>
    public void ChangeDirection() {
        if (controller.IsFacingRight) {
            controller.xSpeed = -1.0f;
        }
        else {
            controller.xSpeed = 1.0f;
        }
    }
    

    public void SpiderAttack(){
        // StartCoroutine runs the coroutine up to its first yield at once, and isAttacking is set
        // before then, so repeated calls during an attack start nothing.
        if(!isAttacking)
            StartCoroutine(spiderAttack());
    }
    
    IEnumerator spiderAttack(){

        // Swaps the walking skeleton for the looping attack skeleton and disables both colliders
        // until the end of the attack.
        monster.gameObject.SetActive(false);
        spiderAttackanim.gameObject.SetActive(true);
        spiderAttackanim.state.SetAnimation(0, "animation", true); 
        inAttackingPhase = true;

        lastPos = transform.position;

        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;

        isAttacking = true; 
        controller.anim.SetBool("IsAttacking", true);
        
        controller.anim.SetTrigger("Attack");
        float attackVal = 0;
        controller.anim.SetFloat("attacklength", 0);
        // During the ramp up, attackVal grows by the frame time each fixed step and feeds
        // attacklength. It stops at 1 or when FixedUpdate clears inAttackingPhase; at 0.02 per
        // step, this takes about 50 steps.
        while(inAttackingPhase){
            attackVal += Time.deltaTime;
            yield return new WaitForFixedUpdate();
            controller.anim.SetFloat("attacklength", attackVal);

            if(attackVal >= 1f){
                inAttackingPhase = false;
            }
            
        }

        // Counts down from whatever value was reached, so an attack cut short by a wall also ends
        // sooner.
        while (attackVal > 0){
            attackVal -= Time.deltaTime;
            yield return new WaitForFixedUpdate();
            controller.anim.SetFloat("attacklength", attackVal);
        }

        // The countdown usually ends slightly below zero, so attacklength is forced to exactly 0.
        controller.anim.SetFloat("attacklength", 0);
        controller.anim.SetBool("IsAttacking", false);
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<CircleCollider2D>().enabled = true;

        isAttacking = false;

        spiderAttackanim.gameObject.SetActive(false);
        monster.gameObject.SetActive(true);       

    }
}
