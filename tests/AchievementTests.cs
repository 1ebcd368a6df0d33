/*
 * Checks AchievementProgressStorageUserPrefs against the in-memory PlayerPrefs. Saved unlocks and
 * progress reach fresh Achievement objects through ConfigureLoadedAchievements. Deleting clears
 * both the unlock key and the progress key, and disableSaving stops both writes and deletes. Each
 * test adds its own storage component.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class AchievementTests : SceneTest {
	readonly AchievementProgressStorageUserPrefs storage;
	readonly Achievement unlocked = new Achievement { achievementID = "Unlocked", goal = 1, progress = 1 };
	readonly Achievement counted = new Achievement { achievementID = "Counted", goal = 5, progress = 3 };

	public AchievementTests() {
		storage = (AchievementProgressStorageUserPrefs)new GameObject("Achievements").AddComponent(typeof(AchievementProgressStorageUserPrefs));
	}

	Achievement[] Restore() {
		// Unlocked comes back with progress 7 and Counted with 0, so any other value read
		// afterwards was set by the storage.
		Achievement[] loaded = { new Achievement { achievementID = "Unlocked", goal = 1, progress = 7 }, new Achievement { achievementID = "Counted", goal = 5 } };
		storage.ConfigureLoadedAchievements(new ArrayList(loaded));
		return loaded;
	}

	[Fact]
	public void SavedAchievementsAreRestoredUntilDeleted() {
		storage.SaveUnlockedAchievement(unlocked);
		storage.SaveAchievementProgress(unlocked);
		storage.SaveAchievementProgress(counted);

		Achievement[] loaded = Restore();
		Assert.True(loaded[0].earned);
		Assert.Equal(7, loaded[0].GetProgress()); // a goal of 1 keeps its own progress
		Assert.False(loaded[1].earned);
		Assert.Equal(3, loaded[1].GetProgress());

		// Counted is first marked unlocked, so the checks below show that a delete removes the
		// unlock key as well as the progress key.
		storage.SaveUnlockedAchievement(counted);
		storage.DeleteAchievementProgress(counted);
		storage.DeleteAchievementProgress(unlocked);
		Assert.False(PlayerPrefs.HasKey(storage.AchievementKey(counted)));
		Assert.False(PlayerPrefs.HasKey(storage.AchievementProgressKey(counted)));
		loaded = Restore();
		Assert.False(loaded[0].earned);
		Assert.Equal(0, loaded[1].GetProgress());
	}

	[Fact]
	public void DisabledSavingWritesNothing() {
		storage.SaveUnlockedAchievement(unlocked);
		storage.disableSaving = true;
		storage.SaveUnlockedAchievement(counted);
		storage.SaveAchievementProgress(counted);
		storage.DeleteAchievementProgress(unlocked);
		Assert.False(PlayerPrefs.HasKey(storage.AchievementKey(counted)));
		Assert.False(PlayerPrefs.HasKey(storage.AchievementProgressKey(counted)));
		Assert.True(PlayerPrefs.HasKey(storage.AchievementKey(unlocked)));

		// Saving is turned back on only to remove the unlocked key, because PlayerPrefs is static
		// and would otherwise carry the key into later tests.
		storage.disableSaving = false;
		storage.DeleteAchievementProgress(unlocked);
	}
}
