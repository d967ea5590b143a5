using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the level of GameManager.currentLevel (1 is the first) and removes it at the end of a run.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    public GameObject[] levels;
    public Level currentLevel;

    /// <summary>
    /// restart reloads the level in play without its score; nextLevel banks the score and moves on.
    /// With neither, a new run starts from zero.
    /// </summary>
    public void StartLevelLoad(bool restart = false, bool nextLevel = false)
    {
        if (restart)
        {
            GameManager.instance.lastLevelScore = 0;
        }
        else if (nextLevel)
        {
            GameManager.instance.ProceedNextLevel();
            GameManager.instance.currentLevel++;
        }
        else
        {
            GameManager.instance.score = 0;
            GameManager.instance.lastLevelScore = 0;
        }

        StartCoroutine(loadLevel(nextLevel));
    }

    IEnumerator loadLevel(bool nextLevel)
    {
        RemoveLevel();
        // The level's Start spawns Dave at its checkpoint.
        currentLevel = Instantiate(levels[GameManager.instance.currentLevel - 1]).GetComponent<Level>();
        GameManager.instance.isGameOver = false;
        UIManager.instance.OpenScreen(ScreenType.GameScreen);
        UIManager.instance.UpdateDaveLife();
        SoundManager.instance.PlayMusic(currentLevel.backGroundMusic);
        if (nextLevel)
            GameManager.instance.NewLevelStartSound();
        else
            GameManager.instance.LevelStartSound();

        // The monsters get their bodies in Start, on the next frame.
        yield return null;
        currentLevel.ActivateAllMonsters();
    }

    public void DeLoadLevel()
    {
        GameManager.instance.ProceedNextLevel();
        GameManager.instance.UpdateHighScore();
        RemoveLevel();
        GameManager.instance.isGameOver = true;
        GameManager.instance.bossActivated = false;
        UIManager.instance.OpenScreen(ScreenType.MenuScreen);
        UIManager.instance.otherObj.SetActive(true);

        if (GameManager.instance.daveLife <= 0)
            GameManager.instance.CompleteGameOver();
        else
            SoundManager.instance.PlayMenuMusic();
    }

    void RemoveLevel()
    {
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);
        if (GameManager.instance.dave != null)
            Destroy(GameManager.instance.dave.gameObject);
    }
}
