/*
 * A MonoBehaviour whose LoadAchievementsFromDatasource returns null, so callers get no achievement
 * list.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AchievementLoader : MonoBehaviour
{
	public AchievementLoader()
	{
	}

	public virtual ArrayList LoadAchievementsFromDatasource()
	{
		return null;
	}

	public virtual void Main()
	{
	}
}
