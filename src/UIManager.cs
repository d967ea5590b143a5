/*
 * Drives the game's Unity UI through one scene-wide instance: the menu, the skin-selection map
 * screen, the in-game HUD, and the pause, settings, game-over and congratulation panels. Most
 * button handlers play a button sound and switch GameObjects on or off. Update redraws the boss
 * health bar each frame and FixedUpdate redraws the score labels, both from GameManager.instance.
 * Screen changes go through OpenScreen, which starts a fade and swaps the three root panels once
 * the fade has had time to run. Skin ownership, high score and touch-control choice persist in
 * PlayerPrefs, and Facebook login chains into link sharing through callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so other scripts reach this component through it only after this object's
    /// Start has run.
    /// </summary>
    public static UIManager instance;
    /// <summary>
    /// Update draws the boss bar only while this is GameScreen; OpenInGameScreen, OpenInMenuScreen
    /// and OpenInMapScreen are what change it.
    /// </summary>
    public ScreenType currentScreenType = ScreenType.MenuScreen;    // To Determine Which Type Of Screen Currently On

    public Image ammoImage;     // UI Image For Ammo Display Count
    public Image loadingImage;
    public Sprite[] loadingImages;
    public Image chapterImage;
    public Sprite[] chapterImages;
    /// <summary>
    /// Indexed directly by the bullets-left count passed to UpdateAmmoUI, so every possible count
    /// needs an entry.
    /// </summary>
    public Sprite[] ammoSprites;    // Ammo Sprites All Images (Bullet Count 8 [0]- 0Left, .... [7] - 8Left)
    /// <summary>
    /// Used instead of ammoSprites when currentSkinSelected is 2, indexed the same way.
    /// </summary>
    public Sprite[] davitaAmmotSprites;
    public Animator fadeBlackScreen; // UI Control For Fading To Blackscreen Animation
    public Text highScoreLabel; // Get High Score Label
    public Text secondHighScoreLabel; // Get 2nd Screen High Score Label
    public Text daveHpText; // Show Remaining Dave Life Label

    public GameObject loadingObj;
    public GameObject otherObj;
    public GameObject loadingBox;
    public GameObject gameOverObj; // Show Game Over Image
    public GameObject inMenuScreen;
    public GameObject inGameScreen;
    public GameObject inMapScreen;

    public GameObject pauseObj; // Pause Screen Control
    public GameObject settingsObj; // Setting Control
    public GameObject blackfadeObj; // Transition Screen

    public GameObject touchControlsObj;// Dave's Control In InGame Screen
    public Toggle touchControlBtn; // Toggle Button Control For Touch Controls

    public GameObject congratulationObj; // Congratulation Screen

    public GameObject congNextBtn;

    public GameObject congRateUsBtn;

    public GameObject congSupportBtn;

    public Text finalResultText; // Final Result Text

    public GameObject supportInfo;

    public GameObject blackfadeObjMenu;

    public GameObject watchVideoObj;

    public GameObject comingSoon;

    public GameObject playBtn;

    public GameObject nextSkinBtn;

    public GameObject previousBtn;

    public GameObject nextChapter;

    public GameObject previousChapter;

    public Image daveSkin;

    public GameObject daveSkinSelectButton;

    public GameObject unlockWithGem;

    public GameObject buyButton;

    public GameObject orText;

    public Text daveSkinHeader;

    public Text daveSkinInfo;

    public GameObject daveSkinSelectBtn;

    public Text bossName;

    public Image bossHealth;

    public GameObject bossHealthBar;

    /// <summary>
    /// Needs at least five entries: 0 to 3 go with the health quarters in Update and 4 marks an
    /// immortal boss.
    /// </summary>
    public Color[] healthColorLevels; 

    /// <summary>
    /// Each entry's SkinId forms the PlayerPrefs key "skin"+SkinId that records whether that skin
    /// is owned.
    /// </summary>
    public DaveSkins[] skins;

    public Text currentTotalChapterScore;

    public Text currentTotalChapterScore2;

    public Text currentDifficultyText;

    public Text gemCostText;

    public Text gemText;

    public GameObject NewCharacterUI;

    public GameObject GetGemsUI;

    public GameObject SupportUSUI;

    public GameObject blackBackUI;

    public Texture2D imageToPublishToFB;

    void Awake()
    {
        // Initializes the Facebook SDK only once; when it is already set up, the app-activation
        // event is logged directly.
        if (!Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.Init(InitCallback, null, null);
        } else
        {
            Facebook.Unity.FB.ActivateApp();
        }
    }

    /// <summary>
    /// Called by FB.Init when it finishes; activation is logged only if initialization succeeded.
    /// </summary>
    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Login callback from ShareFB: a successful login logs the granted permissions and goes
    /// straight on to ShareLink, so login and sharing happen in one user action.
    /// </summary>
    void ReadAuthCallback(Facebook.Unity.ILoginResult result)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }

            ShareLink();
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    void ShareCallback(Facebook.Unity.IShareResult result)
    {
        // Logs the error field of the share result whether or not the share succeeded.
        Debug.Log(result.Error);
    }

    void ShareLink()
    {
        Facebook.Unity.FB.ShareLink(
            new System.Uri("https://play.google.com/store/apps/details?id=com.dangerous.dave&hl=en"),
            "Dangerous Life of Fred",
            "This new shooter game is really fun to play. Check it out!",
            null,
            ShareCallback);
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        Initiate();
    }

    void Update()
    {
        // All the boss bar work is skipped outside the game screen, after game over or when no
        // level is loaded.
        if (currentScreenType == ScreenType.GameScreen)
        {
            if (!GameManager.instance.isGameOver && GameManager.instance.levelLoader.currentLevel != null)
            {

                if (GameManager.instance.levelLoader.currentLevel.levelMode == LevelMode.BossMode)
                {
                    bossName.text = GameManager.instance.levelLoader.currentLevel.boss.bossType.ToString();
   
                    float totalHealth = GameManager.instance.levelLoader.currentLevel.boss.totalHealth;
                    float currentHealth = GameManager.instance.levelLoader.currentLevel.boss.health;
                    bossHealthBar.SetActive(true);
                    // Calculates Boss Health Bar And Status
                    float healthFraction = currentHealth / totalHealth;
                    if (healthFraction > 0.75f)
                    {
                        bossHealth.color = healthColorLevels[0];
                    }
                    else if (healthFraction > 0.50f)
                    {
                        bossHealth.color = healthColorLevels[1];
                    }
                    else if (healthFraction > 0.25f)
                    {
                        bossHealth.color = healthColorLevels[2];
                    }
                    else
                    {
                        bossHealth.color = healthColorLevels[3];
                    }

                    bossHealth.fillAmount = healthFraction;

                    // Change Health Color When The Boss Become Immortal
                    if (GameManager.instance.levelLoader.currentLevel.boss.gameObject.GetComponent<MonsterController>().bossType == BossType.Jason)
                    {
                        if (GameManager.instance.levelLoader.currentLevel.boss.gameObject.GetComponent<JasonAI>().Immortal)
                        {
                            bossHealth.color = healthColorLevels[4];
                        }
                    } else if (GameManager.instance.levelLoader.currentLevel.boss.gameObject.GetComponent<MonsterController>().bossType == BossType.Freddy)
                    {
                        if (GameManager.instance.levelLoader.currentLevel.boss.gameObject.GetComponent<FreddyAI>().Immortal)
                        {
                            bossHealth.color = healthColorLevels[4];
                        }
                    }
                }
                else
                {
                    bossHealthBar.SetActive(false);
                }
            }
        }
    }

    // Initiate When The Game Start
    public void Initiate()
    {
        // Fills the high score labels and the chapter picker from saved state. Touch controls are
        // forced on here no matter what ToggleTouchControls last saved.
        UpdateDaveHighScore();
        touchControlsObj.SetActive(true);
        touchControlBtn.isOn = true;

        SetChapter();
    }

    void FixedUpdate()
    {
        // Redraws the score labels every physics step, so they follow GameManager's score with no
        // explicit call; this stops while timeScale is 0.
        UpdateDaveScore();
    }

    // When User Start The Game
    public void StartGame()
    {
        // In test mode the map and skin screen is skipped and a level load starts at once.
        if (!GameManager.instance.testMode)
        {
            SoundManager.instance.PlayButtonSound();
            otherObj.SetActive(false);
            inMapScreen.SetActive(true);
            SetSkin(GameManager.instance.currentSkinIndex);
        }
        else
        {
            GameManager.instance.levelLoader.StartLevelLoad(false, false);
        }
    }

    // Backgame from skin selection
    public void BackGame()
    {
        SoundManager.instance.PlayButtonSound();
        otherObj.SetActive(true);
        inMapScreen.SetActive(false);
    }

    // To Update Ammo Count
    public void UpdateAmmoUI(int bulletsLeft)
    {
        // Skin index 2 uses its own ammo sprite set; every other skin shares ammoSprites.
        if (GameManager.instance.currentSkinSelected == 2)
        {
            ammoImage.sprite = davitaAmmotSprites[bulletsLeft];
        } else
        {
            ammoImage.sprite = ammoSprites[bulletsLeft];
        }
    }

    // To Update Dave's Life
    public void UpdateDaveLife()
    {
        daveHpText.text = string.Empty + GameManager.instance.daveLife.ToString();
    }

    // To Paused The Game
    public void PauseGame()
    {
        SoundManager.instance.PlayButtonSound();
        pauseObj.SetActive(true);
        blackfadeObj.SetActive(true);
        // A timeScale of 0 stops FixedUpdate and scaled waits, so score updates and timed
        // coroutines hold until ResumeGame, ExitSettings or BackToMainMenu sets it back to 1.
        Time.timeScale = 0f;
    }

    // To Resume The Game From Paused Game
    public void ResumeGame()
    {
        SoundManager.instance.PlayButtonSound();
        Time.timeScale = 1;
        pauseObj.SetActive(false);
        blackfadeObj.SetActive(false);
    }

    // To Show Settings Screen
    public void Settings()
    {
        SoundManager.instance.PlayButtonSound();
        settingsObj.SetActive(true);
        // The pause panel is hidden while settings are open; ExitSettings closes settings and the
        // fade and resumes time, but does not reopen the pause panel.
        pauseObj.SetActive(false);
    }

    // To Back To Main Menu
    public void BackToMainMenu()
    {
        SoundManager.instance.PlayButtonSound();
        // Time is restored before the level is unloaded so that scene work which depends on time
        // does not stay frozen from the pause.
        Time.timeScale = 1;
        pauseObj.SetActive(false);
        blackfadeObj.SetActive(false);
        GameManager.instance.levelLoader.DeLoadLevel();
    }

    // Update Dave's Score
    public void UpdateDaveScore()
    {
        // Shows the running total, the current level's score plus lastLevelScore; the second label
        // mirrors it for the other screen.
        currentTotalChapterScore.text = "Score : " + (GameManager.instance.score + GameManager.instance.lastLevelScore).ToString();
        currentTotalChapterScore2.text = currentTotalChapterScore.text;
    }

    // To Update Dave's Highscore
    public void UpdateDaveHighScore()
    {
        // The high score is stored as a string preference and shows "0" until one has been saved.
        highScoreLabel.text = "HighScore : " + PlayerPrefs.GetString("highscore", "0");
        secondHighScoreLabel.text = highScoreLabel.text; // This is Update For Game Over Screen
    }

    // To Open In InGame Screen
    void OpenInGameScreen()
    {
        currentScreenType = ScreenType.GameScreen;
        inGameScreen.SetActive(true);
        inMenuScreen.SetActive(false);
        inMapScreen.SetActive(false);

        // Resets the ammo display to sprite index 8 each time play begins.
        UpdateAmmoUI(8);
    }

    // To Open In MenuScreen Screen
    void OpenInMenuScreen()
    {
        currentScreenType = ScreenType.MenuScreen;
        inGameScreen.SetActive(false);
        inMenuScreen.SetActive(true);
        inMapScreen.SetActive(false);
    }

    // To Open Screen
    void OpenInMapScreen()
    {
        currentScreenType = ScreenType.MapScreen;
        // Refreshes the skin carousel from the current index before the map panel becomes visible.
        SetSkin(GameManager.instance.currentSkinIndex);
        inGameScreen.SetActive(false);
        inMenuScreen.SetActive(false);
        inMapScreen.SetActive(true);
    }

    // To Show Show When Dave Game Over
    public void ShowGameOver()
    {
        StartCoroutine(showGameOver());
    }

    IEnumerator showGameOver()
    {
        gameOverObj.SetActive(true);
        blackfadeObj.SetActive(true);
        GameManager.instance.GameOverSound();
        // A scaled-time wait, so the game-over image stays two game seconds before the level is
        // unloaded; at timeScale 0 it would not move on.
        yield return new WaitForSeconds(2f);
        blackfadeObj.SetActive(false);
        GameManager.instance.levelLoader.DeLoadLevel();
    }

    // To Change Screen Type (Enum - MenuScreen, GameScreen, MapScreen)
    public void OpenScreen(ScreenType type)
    {
        StartCoroutine(openScreen(type));
    }

    IEnumerator openScreen(ScreenType type)
    {
        // The panels are swapped only after 12 end-of-frame yields, giving the fade animation
        // about 12 frames to cover the screen before the change.
        fadeBlackScreen.SetTrigger("fade");
        for (int x = 0; x < 12; x++)
        {
            yield return new WaitForEndOfFrame();
        }

        // Any ScreenType other than these three leaves the panels unchanged, though the fade still
        // plays.
        switch (type)
        {
            case ScreenType.GameScreen:
                OpenInGameScreen();
                break;
            case ScreenType.MapScreen:
                OpenInMapScreen();
                break;
            case ScreenType.MenuScreen:
                OpenInMenuScreen();
                break;
        }

        yield return null;
    }

    // TO Go To Next Skin
    public void NextSkin()
    {
        SoundManager.instance.PlayButtonSound();
        // Has no bounds check of its own; it relies on SetSkin hiding the next button on the last
        // skin.
        GameManager.instance.currentSkinIndex++;
        SetSkin(GameManager.instance.currentSkinIndex);
    }

    // To Go To Previus Skin
    public void PreviousSkin()
    {
        SoundManager.instance.PlayButtonSound();
        // Likewise depends on SetSkin hiding the previous button at index 0, which keeps the index
        // from going negative.
        GameManager.instance.currentSkinIndex--;
        SetSkin(GameManager.instance.currentSkinIndex);
    }

    // To Set The Skin Based On Index
    public void SetSkin(int index)
    {
        // Hides every optional control first and then turns on only what the skin's state calls
        // for, so nothing left over from the previous skin stays visible.
        daveSkinSelectBtn.SetActive(false);
        daveSkinInfo.gameObject.SetActive(false);
        nextSkinBtn.SetActive(true);
        previousBtn.SetActive(true);
        buyButton.SetActive(false);

        // Example: with 3 skins, index 2 hides the next button and index 0 hides previous; a
        // single skin hides both.
        if (index == skins.Length - 1)
        {
            nextSkinBtn.SetActive(false);
        }

        if (index == 0)
        {
            previousBtn.SetActive(false);
        }

        daveSkinHeader.text = skins[index].skinName;
        daveSkin.sprite = skins[index].skinSprite;

        // Owned when its PlayerPrefs flag is 1. Owned skins show either a select button or
        // "EQUIPPED", by comparing currentSkinSelected with SkinId; this matches only when each
        // SkinId equals its array position, since SelectSkin stores an index.
        if (PlayerPrefs.GetInt("skin" + skins[index].SkinId.ToString(), 0) == 1)
        {
            if (GameManager.instance.currentSkinSelected != skins[index].SkinId)
            {
                daveSkinSelectBtn.SetActive(true);
            }
            else
            {
                daveSkinInfo.gameObject.SetActive(true);
                daveSkinInfo.text = "EQUIPPED";
            }
        }
        else
        {
            daveSkinInfo.gameObject.SetActive(true);
            // Locked skins of the boss-unlock type show their info text; gem-unlock skins show the
            // buy button with their cost.
            if (skins[index].skinType == SkinType.BossUnlock)
            {
                daveSkinInfo.text = skins[index].SkinInfo;
            }
            else if (skins[index].skinType == SkinType.GemUnlock)
            {
                daveSkinInfo.gameObject.SetActive(false);
                buyButton.SetActive(true);
                gemCostText.text = skins[index].skinCost.ToString();
            }
        }
    }

    // To Select Skin
    public void SelectSkin()
    {
        SoundManager.instance.PlayButtonSound();
        // Equips whatever skin is on display. Only skins whose select button SetSkin showed, that
        // is owned ones, can reach this.
        GameManager.instance.currentSkinSelected = GameManager.instance.currentSkinIndex;
        SetSkin(GameManager.instance.currentSkinSelected);
    }

    // To Set Chapter
    public void SetChapter()
    {
        // Only chapter 0 can be played; any other index shows the coming-soon panel.
        if (GameManager.instance.currentChapterIndex == 0)
        {
            playBtn.SetActive(true);
            comingSoon.SetActive(false);
        }
        else
        {
            playBtn.SetActive(false);
            comingSoon.SetActive(true);
        }

        if (GameManager.instance.currentChapterIndex == 0)
        {
            previousChapter.SetActive(false);
        }
        else
        {
            previousChapter.SetActive(true);
        }

        // The next button disappears at index 1, so the arrows move only between chapters 0 and 1,
        // and chapterImages needs at least two sprites.
        if (GameManager.instance.currentChapterIndex == 1)
        {
            nextChapter.SetActive(false);
        }
        else
        {
            nextChapter.SetActive(true);
        }

        chapterImage.sprite = chapterImages[GameManager.instance.currentChapterIndex];
    }

    // To Go To Next Chapter
    public void NextChapter()
    {
        GameManager.instance.currentChapterIndex++;
        SetChapter();
    }

    // To Go To Previous Chapter
    public void PreviousChapter()
    {
        GameManager.instance.currentChapterIndex--;
        SetChapter();
    }

    // UNLOCK THE SKIN USING GEM
    public void UnlockSkin()
    {
        // Check If Gem Bigger Or Equal To Skin Cost
        if (GameManager.instance.DecreaseGems(skins[GameManager.instance.currentSkinIndex].skinCost))
        {
            PlayerPrefs.SetInt("skin" + skins[GameManager.instance.currentSkinIndex].SkinId.ToString(), 1);
            SetSkin(GameManager.instance.currentSkinIndex);
            // Reports achievement progress of 100 through the Play Games manager after a purchase.
            GooglePlayServicesManager.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID", 100f);
        }
        else
        {
            GetGems();
        }
    }
    // To Share On FB
    public void ShareFB()
    {
        // When logged in the link is shared at once; otherwise login runs first and
        // ReadAuthCallback shares afterwards.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            ShareLink();
        }
        else
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            Facebook.Unity.FB.LogInWithReadPermissions(perms, ReadAuthCallback);
        }

        // The congratulation panel closes right away, before the login or share finishes and
        // whatever its result.
        SoundManager.instance.PlayButtonSound();
        blackfadeObjMenu.SetActive(false);
        congratulationObj.SetActive(false);
        otherObj.SetActive(true);
    }

    // To Rate Us On AppStore
    public void RateUS()
    {
        Application.OpenURL("market://details?id=com.dangerous.dave");
        SoundManager.instance.PlayButtonSound();
        blackfadeObjMenu.SetActive(false);
        congratulationObj.SetActive(false);
        otherObj.SetActive(true);
    }

    /// <summary>
    /// Second page of the congratulation panel: the result text gives way to the support info and
    /// the rate and support buttons.
    /// </summary>
    public void Next()
    {
        SoundManager.instance.PlayButtonSound();
        supportInfo.SetActive(true);
        congNextBtn.SetActive(false);
        congSupportBtn.SetActive(true);
        congRateUsBtn.SetActive(true);
        finalResultText.gameObject.SetActive(false);

    }


    // To Open Congratulation Panel
    public void OpenCongratulationPanel()
    {
        // The result text is built first, and this also clears the new-highscore flag and may
        // unlock a skin; the panel then opens on its first page, showing only the next button.
        UpdateFinalResult();
        blackfadeObjMenu.SetActive(true);
        congratulationObj.SetActive(true);
        congNextBtn.SetActive(true);
        congRateUsBtn.SetActive(false);
        congSupportBtn.SetActive(false);
        finalResultText.gameObject.SetActive(true);
        supportInfo.SetActive(false);
    }

    // Exit Settings
    public void ExitSettings()
    {
        SoundManager.instance.PlayButtonSound();
        settingsObj.SetActive(false);
        blackfadeObj.SetActive(false);
        Time.timeScale = 1;
    }

    // Restart, Reset And Reload Current Level
    public void RestartLevel()
    {
        // Closes settings and resumes time before the reload, so the restarted level does not
        // begin paused.
        ExitSettings();
        GameManager.instance.levelLoader.StartLevelLoad(true, false);
    }

    // Toggle Touch Controls State
    public void ToggleTouchControls(bool isEnabled)
    {
        // Reads the toggle's own state rather than the isEnabled argument, and saves it as 1 or 0
        // under "TouchControls".
        touchControlsObj.SetActive(touchControlBtn.isOn);
        if (touchControlBtn.isOn)
        {
            PlayerPrefs.SetInt("TouchControls", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TouchControls", 0);
        }
    }

    // To Update Final Result
    public void UpdateFinalResult()
    {
        string result = "YOU COMPLETED THE CHAPTER!\n";
        // Shows only GameManager's score, without the lastLevelScore that the HUD label adds.
        result += "\nYOUR TOTAL SCORE : " + GameManager.instance.score.ToString();
        if (GameManager.instance.gottenNewScore)
        {
            // The flag is cleared here, so the highscore line appears at most once for each new
            // record.
            GameManager.instance.gottenNewScore = false;
            result += "\n\nYOU GOT NEW HIGHSCORE!\n";
        }

        // If ClassicMode Have Another IF
        if ((GameManager.instance.currentDifficulty == Difficulty.ClassicMode) && (PlayerPrefs.GetInt("skin1", 0) == 0)) // This Skin 1 Is Skin Unlock
        {
            result += "\nYOU UNLOCKED!\nJASON MASK SKIN";
            PlayerPrefs.SetInt("skin1", 1);
        }
        finalResultText.text = result;
    }

    // To Open Watch Video
    public void WatchVideoChance()
    {
        watchVideoObj.SetActive(true);
        blackfadeObj.SetActive(true);
    }

    // To Close Watch Video
    public void WatchVideo()
    {
        // Only hides the offer; nothing else is run from here.
        watchVideoObj.SetActive(false);
        blackfadeObj.SetActive(false);
    }

    // Not To Show Video Ads
    public void DontWatchVideo()
    {
        watchVideoObj.SetActive(false);
        blackfadeObj.SetActive(false);
        // Declining the offer resets the level counter to 1 and then plays the game-over sequence.
        GameManager.instance.currentLevel = 1;
        instance.ShowGameOver();
    }

    // To Change Difficulty
    public void ChangeDifficulty()
    {
        SoundManager.instance.PlayButtonSound();
        // A two-way toggle: Easy switches to Classic, and any other difficulty switches to Easy.
        if (GameManager.instance.currentDifficulty == Difficulty.EasyMode)
        {
            GameManager.instance.currentDifficulty = Difficulty.ClassicMode;
            currentDifficultyText.text = "CLASSIC MODE";
        } else
        {
            GameManager.instance.currentDifficulty = Difficulty.EasyMode;
            currentDifficultyText.text = "EASY MODE";
        }
    }

    public void GetGems()
    {
        SoundManager.instance.PlayButtonSound();
        GetGemsUI.SetActive(true);
    }

    public void CloseGetGems()
    {
        SoundManager.instance.PlayButtonSound();
        GetGemsUI.SetActive(false);
    }

    public void SupportUsUI()
    {
        SoundManager.instance.PlayButtonSound();
        SupportUSUI.SetActive(true);
    }

    public void CLoseSupportUS()
    {
        SoundManager.instance.PlayButtonSound();
        SupportUSUI.SetActive(false);
    }

    // To Open New Character UI
    public void OpenNewCharacterUI()
    {
        // Jumps the carousel straight to skin index 2 and opens the map screen with the
        // new-character panel on top.
        GameManager.instance.currentSkinIndex = 2;
        otherObj.SetActive(false);
        inMapScreen.SetActive(true);
        SetSkin(GameManager.instance.currentSkinIndex);
        NewCharacterUI.SetActive(true);
    }

    public void CloseNewCharacterUI()
    {
        SoundManager.instance.PlayButtonSound();
        NewCharacterUI.SetActive(false);
    }

    public void GetFreeGems()
    {
        SoundManager.instance.PlayButtonSound();
        // CloseGetGems plays the button sound again, so this handler sounds it twice before hiding
        // the panel.
        CloseGetGems();
    }
}

/// <summary>
/// Serializable, so the skins array can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
// Dave Skins
public class DaveSkins
{
    /// <summary>
    /// Forms the PlayerPrefs ownership key "skin"+SkinId, and SetSkin compares it with
    /// currentSkinSelected.
    /// </summary>
    public int SkinId;
    public string skinName;
    public Sprite skinSprite;
    /// <summary>
    /// Gem price passed to DecreaseGems by UnlockSkin and shown on the buy button.
    /// </summary>
    public int skinCost;

    /// <summary>
    /// Chooses what a locked skin offers: its info text for BossUnlock, the buy button for
    /// GemUnlock.
    /// </summary>
    public SkinType skinType;

    /// <summary>
    /// Text shown for a locked BossUnlock skin.
    /// </summary>
    public string SkinInfo;
}
