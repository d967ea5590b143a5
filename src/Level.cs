/*
 * On Start, asks GameManager to spawn the player, then in easy mode turns off the classic-only
 * monsters. Update starts boss music once in a boss-mode level, using GameManager.bossActivated as
 * a shared once-only flag. BossDied clears that flag and the level mode. CompleteLevel settles the
 * monster-killer flag before reporting completion.
 */
using UnityEngine;

public class Level : MonoBehaviour {

    public GameObject levelMainCheckPoint;
    // list of monsters in certain levels
    public MonsterController[] monsters;
    public MonsterController[] classicMonsters;
    public GameObject levelMainBounds;
    public AudioClip backGroundMusic;
    public AudioClip bossBattleMusic;

    public LevelMode levelMode; // null, boss or pacifist

    public MonsterController boss; // boss for the specific level

    private void Start()
    {
        GameManager.instance.SpawnDave();
        SetupLevel();
    }

    public void SetupLevel()
    {
        if (GameManager.instance.currentDifficulty == Difficulty.EasyMode)
        {
            // Only easy mode hides these monsters; every other difficulty leaves them active as
            // placed.
            foreach (MonsterController monster in classicMonsters)
            {
                monster.gameObject.SetActive(false);
            }
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------

    private void Update()
    {
        // if a BOSS MODE level, we have boss music
        if (!GameManager.instance.bossActivated && levelMode == LevelMode.BossMode)
        {
            // The flag is set before the music starts, so later frames skip this block and the
            // track does not restart every frame.
            GameManager.instance.bossActivated = true;
            SoundManager.instance.PlayMusic(bossBattleMusic);
        }

    }

    //---------------------------------------------------------------------------------------------------------------------

    public void ActivateAllMonsters()
    {
        //---------------------------------------------
        // method to turn on all the monsters when entering the level

        foreach (MonsterController monster in monsters)
        {
            // A monster with no body is skipped entirely, so its animator is also left unchanged.
            if (monster.body != null)
            {

                
                monster.body.isKinematic = false;
                monster.anim.enabled = true;
            }
        }

    }

    public void BossDied()
    {
        // method for when boss level is complete
        GameManager.instance.bossActivated = false;
        // Resetting the mode to None keeps Update from seeing a boss level with a cleared flag and
        // starting the boss music again.
        levelMode = LevelMode.None;
        SoundManager.instance.StopMusic();
    }

    public void CompleteLevel()
    {
        foreach (MonsterController monster in monsters)
        {
            // Unity treats destroyed objects as null, so any monster still alive clears the
            // monster-killer flag.
            if (monster != null) 
            {
                GameManager.instance.canGetMonsterKiller = false;
            }
        }

        GameManager.instance.DaveCompletedLevel();
    }
}
