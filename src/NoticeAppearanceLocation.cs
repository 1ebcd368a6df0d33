/// <summary>
/// Where a notice appears on screen. NoticeManager keeps one queue for each value.
/// </summary>
public enum NoticeAppearanceLocation {
	Unspecified,
	TopLeft,
	TopCenter,
	TopRight,
	BottomLeft,
	BottomCenter,
	BottomRight,
	CenterLeft,
	CenterRight,
	Centered
}
