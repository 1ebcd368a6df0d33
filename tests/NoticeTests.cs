/*
 * Runs the notice system through frames in a scene set up for each test. It checks how long a
 * notice shows and how its queue moves on, where sliding notices start, rest and leave, and how
 * UPMessenger events post, expire and announce notices. It also covers how new items take the
 * template's looks but the manager's defaults, box size and origin, and the single-manager rule.
 * Announced counts the notices announced on "upmhelper_postednotice" and keeps the latest.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class NoticeTests : SceneTest {
	NoticeItem announced;
	int announcements;

#pragma warning disable xUnit1013 // a listener that UPMessenger calls by name
	/// <summary>
	/// Public, with one parameter, so UPMessenger's Broadcast hands it the notice.
	/// </summary>
	public void Announced(System.Object notice) {
		announced = notice as NoticeItem;
		announcements++;
	}
#pragma warning restore xUnit1013

	[Fact]
	public void PostedNoticeShowsForItsDurationThenTheNextInItsQueue() {
		NoticeManager manager = Manager();
		// Durations are in seconds, and the default applies to both notices posted through the
		// manager below.
		manager.SetDefaultDuration(1);
		manager.postNotice("First", "one").SetSoundEffect(new AudioClip { name = "chime" });
		NoticeItem second = manager.postNotice("Second", "two");
		second.SetSoundEffect(new AudioClip { name = "bell" });

		string drawn = Frames(manager, 5);
		Rect box = Box(drawn, "First").Value;
		// A top of 0 and a centre near 400 on the 800-pixel-wide screen put the first notice at
		// the top centre.
		Assert.Equal(0, box.y);
		Assert.InRange(box.x + box.width / 2, 399, 401);
		Assert.Equal(5, Count(drawn, "GUI.Box \"First\""));
		// The sound plays once, though the box is drawn on five frames.
		Assert.Equal(1, Count(drawn, "plays chime"));
		Assert.Equal(0, Count(drawn, "Second"));
		// Once the first notice has run out, a frame draws nothing.
		Assert.Equal("", Frames(manager, 1));

		drawn = Frames(manager, 2);
		// Posting the same item again starts its clock over, as the zero elapsed time shows.
		manager.postNotice(second);
		Assert.Equal(0, second.GetElapsedDisplayDuration());
		drawn += Frames(manager, 6);
		Assert.Equal(7, Count(drawn, "GUI.Box \"Second\""));
		Assert.Equal(1, Count(drawn, "plays bell"));
		Assert.Equal("", Frames(manager, 1));
	}

	[Fact]
	public void SlidingNoticesComeInRestAndLeaveOnlyAfterSlidingOut() {
		NoticeManager manager = Manager();
		NoticeItem peek = new PeekingNoticeItem(), scroll = new ScrollingNoticeItem();
		peek.SetTitle("Peek");
		peek.SetDisplayLocation(NoticeAppearanceLocation.TopLeft);
		scroll.SetTitle("Scroll");
		scroll.SetDisplayLocation(NoticeAppearanceLocation.BottomRight);
		foreach (NoticeItem item in new[] { peek, scroll }) {
			item.SetDisplayDuration(1);
			item.post();
		}

		string drawn = Frames(manager, 1);
		Rect peekBox = Box(drawn, "Peek").Value, scrollBox = Box(drawn, "Scroll").Value;
		// The peeking box starts fully off the top-left corner, moved back by its own width and
		// height.
		Assert.Equal(new Rect(-peekBox.width, -peekBox.height, peekBox.width, peekBox.height), peekBox);
		// The scrolling box starts just past the left edge.
		Assert.Equal(-scrollBox.width, scrollBox.x);

		drawn = Frames(manager, 4); // one second in
		Assert.Equal(new Rect(0, 0, peekBox.width, peekBox.height), Box(drawn, "Peek"));
		// At rest each box sits in its own corner of the 800 by 600 screen.
		Assert.Equal(new Rect(800 - scrollBox.width, 600 - scrollBox.height, scrollBox.width, scrollBox.height), Box(drawn, "Scroll"));

		drawn = Frames(manager, 4); // past the duration, sliding out
		// Sliding out, the peeking box returns to the place where it started.
		Assert.Equal(peekBox, Box(drawn, "Peek"));
		// The scrolling box leaves past the right edge instead of going back the way it came.
		Assert.Equal(800, Box(drawn, "Scroll").Value.x);
		Assert.Equal("", Frames(manager, 1));
	}

	[Fact]
	public void MessengerPostsExpiresAndAnnouncesNotices() {
		NoticeManager manager = Manager();
		UPMessenger.AddListener("upmhelper_postednotice", this, "Announced");
		// A negative duration, given as a string, is expected to become DisplayDurationInfinite.
		Hashtable contents = new Hashtable { { "Title", "Hello" }, { "Message", "World" }, { "Duration", "-5" }, { "Position", "CenterRight" } };

		UPMessenger.Broadcast("display_notice", contents);
		NoticeItem item = announced;
		Assert.Equal("Hello", item.GetTitle());
		Assert.Equal("World", item.GetMessage());
		Assert.Equal(NoticeItem.DisplayDurationInfinite, item.GetDisplayDuration());
		Assert.Equal(NoticeAppearanceLocation.CenterRight, item.GetDisplayLocation());
		Assert.NotNull(Box(Frames(manager, 1), "Hello"));

		UPMessenger.Broadcast("expire_notice", item);
		// Expiring the notice removes it by the next frame.
		Assert.Equal("", Frames(manager, 1));

		UPMessenger.Broadcast("blank_notice");
		// A blank notice is a new item with no title, and it is announced too.
		Assert.NotSame(item, announced);
		Assert.Null(announced.GetTitle());
		// UPMessenger's listener table is static, so without this the listener would outlive this
		// test.
		UPMessenger.RemoveListener("upmhelper_postednotice", this, "Announced");
	}

	[Fact]
	public void NewItemTakesTheTemplatesLooksButTheManagersDurationAndLocation() {
		NoticeManager manager = Manager();
		manager.SetDefaultDuration(9);
		manager.SetDefaultLocation(NoticeAppearanceLocation.BottomRight);
		// With no template set, a new item still takes the manager's default location.
		Assert.Equal(NoticeAppearanceLocation.BottomRight, NoticeItem.newItem().GetDisplayLocation());

		NoticeItem template = new NoticeItem();
		template.SetNoticeSkin(new GUISkin());
		template.SetIcon(new Texture2D(4, 4));
		template.SetSoundEffect(new AudioClip());
		template.SetTitle("Title");
		template.SetMessage("Message");
		template.SetDisplayDuration(2);
		template.SetDisplayLocation(NoticeAppearanceLocation.TopLeft);
		manager.SetDefaultItem(template);

		NoticeItem item = NoticeItem.newItem();
		Assert.NotSame(template, item);
		Assert.Same(template.GetNoticeSkin(), item.GetNoticeSkin());
		Assert.Same(template.GetIcon(), item.GetIcon());
		Assert.Same(template.GetSoundEffect(), item.GetSoundEffect());
		Assert.Equal("Title", item.GetTitle());
		Assert.Equal("Message", item.GetMessage());
		// The template's own duration of 2 and location TopLeft give way to the manager's
		// defaults.
		Assert.Equal(9, item.GetDisplayDuration());
		Assert.Equal(NoticeAppearanceLocation.BottomRight, item.GetDisplayLocation());
	}

	[Fact]
	public void BoxSizeMakesRoomForTheIconAndBorderUpToTheScreenCap() {
		Manager();
		NoticeItem item = new NoticeItem();
		item.SetTitle("Title");
		item.SetMessage("abc");
		// The stand-in measures 8 px a character and 16 a line: the title's 40 beats the message's 24 + 15.
		Assert.Equal(new Vector2(40, 75), item.calculateBoxSize());

		item.SetIcon(new Texture2D(64, 64));
		item.GetNoticeSkin().box.border = new RectOffset { left = 3, right = 4, top = 5, bottom = 6 };
		// The border adds its left and right (3 + 4) to the width and its top and bottom (5 + 6)
		// to the height.
		Assert.Equal(new Vector2(40 + 64 + 5 + 7, 64 + 16 + 11), item.calculateBoxSize());

		item.SetMessage(new string('m', 200));
		// Two hundred characters measure 1600 pixels, so the width is capped at 99% of the
		// 800-pixel screen, which is 792.
		Assert.Equal(800 * .99f, item.calculateBoxSize().x);
	}

	[Theory]
	[InlineData(NoticeAppearanceLocation.TopLeft, 0, 0)]
	[InlineData(NoticeAppearanceLocation.Centered, 350, 280)]
	[InlineData(NoticeAppearanceLocation.BottomRight, 700, 560)]
	[InlineData(NoticeAppearanceLocation.Unspecified, 350, 560)]
	public void BoxOriginFollowsTheLocation(NoticeAppearanceLocation location, float x, float y) {
		NoticeItem item = new NoticeItem();
		item.SetDisplayLocation(location);
		// The expected values show 40 as the height and 100 as the width. BottomRight gives 800 -
		// 100 = 700 and 600 - 40 = 560, Centered halves both to 350 and 280, and Unspecified falls
		// at the bottom centre.
		Assert.Equal(new Vector2(x, y), item.calculateBoxOrigin(40, 100));
	}

	[Fact]
	public void GetInstanceMakesTheOnlyManagerAndASecondDestroysItself() {
		// With no manager in the scene, GetInstance makes one.
		NoticeManager made = NoticeManager.GetInstance();
		Assert.Same(made, Object.FindObjectOfType(typeof(NoticeManager)));

		GameObject second = new GameObject("Second manager");
		second.AddComponent(typeof(NoticeManager));
		// The second manager's GameObject is destroyed as soon as the component is added.
		Assert.False(second);
		Assert.Same(made, NoticeManager.GetInstance());
		Assert.Single(Object.FindObjectsOfType(typeof(NoticeManager)));

		// The destroyed second one does not listen: one blank notice is announced, and posting works.
		UPMessenger.AddListener("upmhelper_postednotice", this, "Announced");
		UPMessenger.Broadcast("blank_notice");
		UPMessenger.Broadcast("display_notice", new Hashtable { { "Title", "Hello" } });
		UPMessenger.RemoveListener("upmhelper_postednotice", this, "Announced");
		// One announcement each for the blank notice and the displayed one.
		Assert.Equal(2, announcements);
	}
}
