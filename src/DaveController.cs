using UnityEngine;
using System.Collections;

/// <summary>
/// The player. Dies once per life: the level restarts while lives are left, else the game is over.
/// </summary>
public class DaveController : MonoBehaviour
{
    public Transform groundedTrans; // Dave's feet

    private bool isDead;

    public void Die(string killer)
    {
        if (isDead)
            return;

        isDead = true;
        GameManager.instance.daveLife--;
        GameManager.instance.numberOfTimesDied++;
        GameManager.instance.canGetUntouchable = false;
        GameManager.instance.DaveLostHealth(killer);
        UIManager.instance.UpdateDaveLife();

        if (GameManager.instance.daveLife > 0)
        {
            StartCoroutine(restartLevel());
        }
        else
        {
            GameManager.instance.isGameOver = true;
            UIManager.instance.ShowGameOver();
        }
    }

    IEnumerator restartLevel()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.levelLoader.StartLevelLoad(true, false);
    }
}
