/*
 * Activates the Play Games platform at start, signs the local user in and stores the result in
 * LoggedIn. It reports achievement progress through Social and exposes itself as a static instance
 * set in Awake.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GooglePlayServicesManager : MonoBehaviour
{
    public static GooglePlayServicesManager instance;
    bool LoggedIn = false;

    void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
       {
           Debug.Log("Logged in: " + success);
           LoggedIn = success;
       });
    }

    public void UnlockAchievement(string ach, float nr)
    {
        Social.ReportProgress(ach, nr, success =>
        {
            if (success)
                Debug.Log("Achievement Unlocked!");
        });
    }
}
