/*
 * Drives a thief enemy each physics step through its MonsterController. It turns at platform edges
 * and walls, and while it keeps walking it looks ahead for the player and tries a knife attack,
 * playing the sound only when the controller reports that the attack happened.
 */
using System.Collections.Generic; using UnityEngine;

public class ThiefAI : MonoBehaviour {
    private MonsterController controller;
    public Transform wallCheckMiddle;
    public Transform platformEdgeCheck;
    public LayerMask platformEdgeMask;
    public LayerMask playerMask;
    public LayerMask wallMask;
    public AudioClip knifeAttack; // Whole Knife Attack
    
    // Start is called before the first frame update
    private void Start() { 
        controller = GetComponent<MonsterController>();
        // The float version of Random.Range gives each thief its own starting value between 1 and
        // 4.1.
        controller.canFire = Random.Range(1f, 4.1f);
        controller.health = 1;
    }

    private void FixedUpdate() {
        // Short-circuiting orders the checks. The edge check always runs and may turn the thief;
        // the wall check runs only if ground lies ahead, and the player search only if no wall was
        // hit.
        if (!GameManager.instance.isGameOver && CheckPlatformEdge() && !CheckWallHit()) {
            CheckPlayerClose();
        }
    }
    
    /// <summary>
    /// Casts a level line from 1 to 18 units ahead, one unit above the pivot, on playerMask.
    /// </summary>
    public void CheckPlayerClose() {
        bool dectectPlayer = false; 
        if (controller.IsFacingRight) {           
            dectectPlayer = Physics2D.Linecast(new Vector2(transform.position.x + 1.0f, 
            transform.position.y + 1.0f ), new Vector2(transform.position.x + 18.0f, transform.position.y + 1.0f), playerMask );
        }        
        else {
            dectectPlayer = Physics2D.Linecast(new Vector2(transform.position.x - 1.0f,
            transform.position.y + 1.0f ), new Vector2(transform.position.x - 18.0f, transform.position.y + 1.0f), playerMask );
        }

        if (dectectPlayer && controller.RangeAttack("Thief_Kill", "Attack", 0.5f)) {
            controller.audioSource.PlayOneShot(knifeAttack);
        }
    }
    
    /// <summary>
    /// Casts one unit forward and one down on platformEdgeMask. A miss means the ground ends ahead,
    /// so the thief turns and returns false.
    /// </summary>
    public bool CheckPlatformEdge() {
        bool edgeDetected = false;
        if (controller.IsFacingRight) {
            Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x + 1.0f, platformEdgeCheck.position.y - 1.0f));

            edgeDetected = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x + 1.0f, platformEdgeCheck.position.y - 1.0f), platformEdgeMask );
        }
        else {
            Debug.DrawLine(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x - 1.0f, platformEdgeCheck.position.y - 1.0f));

            edgeDetected = Physics2D.Linecast(new Vector2(platformEdgeCheck.position.x, platformEdgeCheck.position.y), 
            new Vector2(platformEdgeCheck.position.x - 1.0f, platformEdgeCheck.position.y - 1.0f), platformEdgeMask );
        }
        if (!edgeDetected) {
            ChangeDirection();
            return false;
        }
        return true;
    }

    /// <summary>
    /// A hit two units ahead turns the thief and skips this step's player search.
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
            ChangeDirection();
            return true;
        }
        return false;
    }

    public void ChangeDirection() {
        if (controller.IsFacingRight) {
            controller.xSpeed = -1.0f;
        }
        else {
            controller.xSpeed = 1.0f;
        }
    }
}
