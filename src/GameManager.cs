/*
 * Holds the state of a run in a static instance: score, lives, gems, difficulty, skin choice and
 * achievement flags. Gems and the high score persist through PlayerPrefs and are mirrored into
 * UIManager texts when they change. SpawnDave creates the player from the selected skin's prefab
 * at the level checkpoint. Update accumulates timeSpent, and the Analytics methods report it,
 * folding it into totalTimeSpent per level or death. That total is reported and cleared at game
 * over or at the end of a playthrough.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public bool testMode;

	public long score;

	public long lastLevelScore;

	public int currentGems;

	public long highScore;

	public int daveLife = 3;

	public int currentChapterIndex;

	public CameraController cameraController;

	public GameObject[] davePrefab;

	public DaveController dave;

	public LevelLoader levelLoader;

	public bool isGameOver = true;

	private AudioSource audioSource;

	public AudioClip levelStartAudio;
	public AudioClip newLevelStartAudio;

	public AudioClip gameOverAudio;

	public int currentLevel = 1;

	public bool canGetUntouchable = true;
	public bool canGetMonsterKiller = true;

	public bool bossActivated;
	
	public int currentSkinIndex;
	public int currentSkinSelected;

	public bool gottenNewScore;

	private void Awake()
	{
		// Whichever GameManager awakes last becomes the instance that other objects read.
		instance = this;
		audioSource = GetComponent<AudioSource>();

		// Disables collisions between layer 14 and layers 9, 11, 12 and 13 for the whole physics
		// scene.
		Physics2D.IgnoreLayerCollision(14, 9);
		Physics2D.IgnoreLayerCollision(14, 11);
		Physics2D.IgnoreLayerCollision(14, 12);
		Physics2D.IgnoreLayerCollision(14, 13);

		// Writes "skin0" = 1 on every start, so the first skin counts as unlocked even with empty
		// PlayerPrefs.
		DefaultUnlocks();

		canGetUntouchable = true;
    }
  
	private void Start()
    {
		// Start runs after every Awake in the scene, so UIManager.instance is read only after the
		// other objects have awoken.
		currentGems = PlayerPrefs.GetInt("gem", 0);
		UIManager.instance.gemText.text = currentGems.ToString();
	}

	void Update()
    {
		timeSpent += Time.deltaTime;
    }

	public void DefaultUnlocks()
    {
		PlayerPrefs.SetInt("skin" + 0, 1);
    }

	public void PlayGame()
    {
		SoundManager.instance.PlayButtonSound();
		levelLoader.StartLevelLoad();
    }

	public void ExitGame()
    {
		SoundManager.instance.PlayButtonSound();
		Application.Quit();
	}
  
	public void SpawnDave()
	{
		Transform checkPoint = levelLoader.currentLevel.levelMainCheckPoint.transform;
		
		// currentSkinSelected indexes davePrefab directly and must be within its length. The new
		// DaveController replaces the reference in dave.
		GameObject daveGO = Instantiate(davePrefab[currentSkinSelected], checkPoint.position, Quaternion.identity);
		dave = daveGO.GetComponent<DaveController>();
	}
	
	public void ProceedNextLevel()
	{
		// Banks the level score into the total and clears it, so the next level counts from zero.
		score += lastLevelScore;
		lastLevelScore = 0;
    }

	public void LevelStartSound()
	{
		audioSource.PlayOneShot(levelStartAudio);
	}

	public void NewLevelStartSound()
	{
		audioSource.PlayOneShot(newLevelStartAudio);
	}

	public void GameOverSound()
	{
		audioSource.PlayOneShot(gameOverAudio);
	}
	
	public void CompleteGameOver()
	{
		daveLife = 3;
		canGetUntouchable = true;
		canGetMonsterKiller = true;
		isGameOver = false;

		UIManager.instance.gameOverObj.SetActive(false);
		SoundManager.instance.PlayMenuMusic();

		DaveGameOver();
	}

	public void UpdateHighScore()
    {
		// The high score is stored as a string because PlayerPrefs has no long setter. Example: a
		// score of 1200 against a stored "900" saves "1200". gottenNewScore is only ever set here,
		// never cleared.
		highScore = long.Parse(PlayerPrefs.GetString("highscore", "0"));

		if (score > highScore)
		{
			highScore = score;
			
			PlayerPrefs.SetString("highscore", highScore.ToString());

			gottenNewScore = true;
		}

		UIManager.instance.UpdateDaveHighScore();
    }

	public int numberOfMonsterKilledPerLevel;
	public float timeSpent;
	public float totalTimeSpent;
	public int numberOfTimesDied;

	public Difficulty currentDifficulty;

	public void DaveCompletedLevel()
	{
		string eventName = "LevelComplete";

		Dictionary<string, object> eventData = new Dictionary<string, object>();

		// Reports timeSpent and then moves it into totalTimeSpent, so the next event measures from
		// zero.
		eventData.Add("Score", lastLevelScore);
		eventData.Add("MonsterKilled", numberOfMonsterKilledPerLevel);
		eventData.Add("TimeSpent", timeSpent);

		totalTimeSpent += timeSpent;
		timeSpent = 0;

		Analytics.CustomEvent(eventName, eventData);
	}

	public void DaveLostHealth(string killer)
	{
		string eventName = "LostHealth";

		Dictionary<string, object> eventData = new Dictionary<string, object>();
		
		eventData.Add("Score", lastLevelScore);
		eventData.Add("KilledBy", killer);
		eventData.Add("TimeSpent", timeSpent);

		totalTimeSpent += timeSpent;
		timeSpent = 0;

		Analytics.CustomEvent(eventName, eventData);

	}

	public void DaveCompletedPlaythrough()
	{
		string eventName = "CompletedChapter";

		Dictionary<string, object> eventData = new Dictionary<string, object>();

		// Reports highScore, not score, as TotalScore, then clears totalTimeSpent.
		eventData.Add("TotalScore", instance.highScore);
		eventData.Add("NumberOfTimesDied", numberOfTimesDied);
		eventData.Add("TotalTimeSpent", totalTimeSpent);

		totalTimeSpent = 0;

		Analytics.CustomEvent(eventName, eventData);
	}

	public void DaveGameOver()
	{
		string eventName = "GameOver";

		Dictionary<string, object> eventData = new Dictionary<string, object>();

		eventData.Add("TotalScore", instance.highScore);
		eventData.Add("TotalTimeSpent", totalTimeSpent);

		totalTimeSpent = 0;

		Analytics.CustomEvent(eventName, eventData);
	}

	public void TrackWatchVideoAd()
	{
		string eventName = "WatchedVideo";

		Dictionary<string, object> eventData = new Dictionary<string, object>();

		// Unlike the playthrough and game-over events, this one leaves totalTimeSpent running.
		eventData.Add("TotalScore", instance.highScore);
		eventData.Add("TotalTimeSpent", totalTimeSpent);
		
		Analytics.CustomEvent(eventName, eventData);
	}

	public void IncreaseGems(int gem)
    {
		currentGems += gem;
		
		PlayerPrefs.SetInt("gem", currentGems);
		UIManager.instance.gemText.text = currentGems.ToString();
	}

	public bool DecreaseGems(int gem)
	{
		// Rejects a spend that would go negative and leaves the balance untouched. With 5 gems,
		// spending 8 returns false, while spending 5 leaves 0 and returns true.
		if (currentGems - gem < 0)
        {
			return false;
        }
		else
        {
			currentGems -= gem;

			PlayerPrefs.SetInt("gem", currentGems);
			UIManager.instance.gemText.text = currentGems.ToString();

			return true;
		}
	}

}
