/*
 * Moves a spawned projectile horizontally at maxSpeed in the direction StartProjection sets, while
 * physics keeps control of its vertical speed. On a trigger contact it kills a Player-tagged
 * collider using the stored attacker name.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float maxSpeed;
	public LayerMask collisionMask;

	private float xSpeed;
	private Rigidbody2D body;
    private string attackerName; // this name will be passed to the dave death switch case.

    // Use this for initialization
    void Start ()
	{
		body = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate ()
    {
        // Until StartProjection runs, xSpeed is 0, so there is no horizontal speed.
        body.velocity = new Vector2(xSpeed * maxSpeed, body.velocity.y);
    }

	public void StartProjection(bool directionRight, string attacker)
	{
        attackerName = attacker;
        if (directionRight == true)
		{
			xSpeed = 1;
		}
		else
		{
			xSpeed = -1;
		}
    }

   public void OnTriggerEnter2D(Collider2D other)
	{
        if(other.gameObject.tag == "Player")
        {
            if (attackerName == "Thief_Kill")
            {
                SoundManager.instance.PlayDelaySoundClip(0.3f, SoundManager.instance.knifeAttack);
            }
            else if(attackerName == "Jason_Kill_Range")
            {
                SoundManager.instance.PlayDelaySoundClip(0f, SoundManager.instance.knifeAttack);
            }
            other.GetComponent<DaveController>().Die(attackerName);
        }
        // Runs after any trigger entry, Player or not, so the first contact always destroys the
        // projectile.
        Destroy(gameObject);
    }
}
