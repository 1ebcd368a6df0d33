/*
 * Persists achievement state in Unity PlayerPrefs under keys built from each achievement's ID: an
 * earned flag stored as 1 and a progress integer. ConfigureLoadedAchievements reads both back onto
 * a list of loaded achievements. The save and delete methods write or remove those keys unless
 * disableSaving is set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AchievementProgressStorageUserPrefs : AchievementProgressStorage
{
	public AchievementProgressStorageUserPrefs()
	{
	}

	public virtual string AchievementKey(Achievement theAchievement)
	{
		// For an ID of 7 this yields "Achievement.7", the key holding the earned flag.
		return string.Format("Achievement.{0}", theAchievement.GetAchievementID());
	}

	public virtual string AchievementProgressKey(Achievement theAchievement)
	{
		return string.Format("Achievement.{0}.Progress", theAchievement.GetAchievementID());
	}

	public virtual void ConfigureLoadedAchievements(ArrayList configureAchievements)
	{
		for (int i = 0; i < configureAchievements.Count; i++)
		{
			Achievement currAchievement = (Achievement) configureAchievements[i];
			string currKey = AchievementKey(currAchievement);
			// A missing key reads as 0, so unsaved achievements load as not earned.
			currAchievement.SetEarned(PlayerPrefs.GetInt(currKey, 0) > 0);
			// Progress is only read for goals above 1; single-step achievements rely on the earned
			// flag alone.
			if (currAchievement.GetGoal() > 1)
			{
				currKey = AchievementProgressKey(currAchievement);
				currAchievement.SetProgress(PlayerPrefs.GetInt(currKey, 0));
			}
		}
	}

	public virtual void DeleteAchievementProgress(Achievement theAchievement)
	{
		if (!disableSaving)
		{
			string key = AchievementKey(theAchievement);
			if (PlayerPrefs.HasKey(key)) PlayerPrefs.DeleteKey(key);
			key = AchievementProgressKey(theAchievement);
			if (PlayerPrefs.HasKey(key)) PlayerPrefs.DeleteKey(key);
		}
	}

	public virtual void SaveUnlockedAchievement(Achievement theAchievement)
	{
		if (!disableSaving)
		{
			string key = AchievementKey(theAchievement);
			PlayerPrefs.SetInt(key, 1);
		}
	}

	public virtual void SaveAchievementProgress(Achievement theAchievement)
	{
		if (!disableSaving)
		{
			string key = AchievementProgressKey(theAchievement);
			PlayerPrefs.SetInt(key, theAchievement.GetProgress());
		}
	}

	public virtual void Main()
	{
	}
}
