/*
 * Wraps Steam achievements. Awake initialises the Steam API and records whether that succeeded.
 * The unlock and reset methods act only when it did and otherwise log a warning.
 */
using UnityEngine;
using Steamworks;

public class achievementModule : MonoBehaviour
{
    private bool inited = false;

    void Awake()
    {
        inited = SteamAPI.Init();
         if (!inited)
        {
            Debug.LogWarning("Could not log in to Steam! Achievements are not recorded!");
        }
    }

    public virtual void unlockAchievement(string achievementID)
    {
        if (inited)
        {
            SteamUserStats.SetAchievement(achievementID);
            // Setting an achievement changes only local state; StoreStats sends it to the Steam
            // servers.
            SteamUserStats.StoreStats();
        } else
        {
            Debug.LogWarning("Steam not initialised! Achievement not recorded!");
        }
    }

    public virtual void resetAllAchievements()
    {
        if (inited)
        {
            // Passing true resets achievements as well as stats.
            SteamUserStats.ResetAllStats(true);
            Debug.Log("All Stats and and achievements are reset");
        }
        else
        {
            Debug.LogWarning("Steam not initialised! Stats and achievements not reset!");
        }
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

}
