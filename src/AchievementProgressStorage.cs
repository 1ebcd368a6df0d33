/*
 * A MonoBehaviour holding only a public disableSaving flag and no storage code of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementProgressStorage : MonoBehaviour
{
	public bool disableSaving;

	public AchievementProgressStorage()
	{
	}
}
