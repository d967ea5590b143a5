/*
 * Kills the player when a collider tagged "Player" enters this trigger. Before that, for three
 * known attacker names it queues a knife sound, delayed 0.3 s for Thief_Kill and played at once
 * for the other two.
 */
using UnityEngine;

public class AreaDamage : MonoBehaviour {

    public string attackerName;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
        if (other.gameObject.tag == "Player")
        {
            if (attackerName == "Thief_Kill")
            {
                SoundManager.instance.PlayDelaySoundClip(0.3f, SoundManager.instance.knifeAttack);
            }
            else if (attackerName == "Jason_Kill_Range")
            {
                SoundManager.instance.PlayDelaySoundClip(0f, SoundManager.instance.knifeAttack);
            }
            else if (attackerName == "Freddy_Kill_Melee")
            {
                SoundManager.instance.PlayDelaySoundClip(0f, SoundManager.instance.knifeAttack);
            }
            // Die runs on every Player contact, even for attacker names with no sound branch, and
            // the collider must carry a DaveController.
            other.GetComponent<DaveController>().Die(attackerName);
        }
    }
}
