/*
 * Declares an empty MonoBehaviour: its constructor and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementIDs_Enum : MonoBehaviour
{
	public AchievementIDs_Enum()
	{
	}

	public virtual void Main()
	{
	}
}
