/*
 * Scatters debris pieces from this object's position and feeds their animators the pieces'
 * vertical speed until the object destroys itself two seconds later. Explode sets the exploded
 * flag that FixedUpdate checks, activates the first numOfBits bodies and pushes each one in its
 * own direction. Entries in anim and body are paired by index.
 */
using UnityEngine;
using System.Collections;

public class BitsController : MonoBehaviour {

    public Animator[] anim;
    public Rigidbody2D[] body;
    bool exploded = false;

    // Use this for initialization
    void Start () {

	}

    /// <summary>
    /// Clears the flag so a reused object does not update animators before its next Explode.
    /// </summary>
    void OnDisable()
    {
        exploded = false;
    }

    void FixedUpdate()
    {
        if (exploded == true)
        {
            // Loops over anim.Length but indexes body with the same i, so body needs at least as
            // many entries as anim.
            for (int i = 0; i < anim.Length; i++)
            {
                anim[i].SetFloat("ySpeed", body[i].velocity.y);
            }
        }
    }

    public void Explode(int numOfBits)
    {
        exploded = true;
        // A numOfBits above body.Length throws. Indexes 0 to 3 each get a diagonal force and a
        // matching mirrored scale, while any later index is only activated and placed.
        for (int i = 0; i < numOfBits; i++)
        {
            body[i].gameObject.SetActive(true);
            body[i].transform.position = transform.position;
            if (i == 0)
            {
                body[i].AddForce(new Vector2(500, 700));
                body[i].transform.localScale = new Vector3(1, 1, 1);
            }

            if (i == 1)
            {
                body[i].AddForce(new Vector2(-500, 700));
                body[i].transform.localScale = new Vector3(-1, 1, 1);
            }

            if (i == 2)
            {
                body[i].AddForce(new Vector2(-700, -500));
                body[i].transform.localScale = new Vector3(-1, 1, 1);
            }

            if (i == 3)
            {
                body[i].AddForce(new Vector2(700, -500));
                body[i].transform.localScale = new Vector3(1, 1, 1);
            }
        }
        StartCoroutine(delayDisable());
    }

    IEnumerator delayDisable()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
