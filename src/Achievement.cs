/*
 * Holds one achievement's ID, goal, progress and earned flag as public serializable fields, with
 * virtual accessors that read and write them directly and check nothing.
 */
using System;

[Serializable]
public class Achievement
{
	public string achievementID;
	public int goal;
	public int progress;
	public bool earned;

	public Achievement()
	{
	}

	public virtual string GetAchievementID()
	{
		return achievementID;
	}

	public virtual int GetGoal()
	{
		return goal;
	}

	public virtual int GetProgress()
	{
		return progress;
	}

	public virtual void SetProgress(int newProgress)
	{
		progress = newProgress;
	}

	public virtual void SetEarned(bool newEarned)
	{
		earned = newEarned;
	}
}
