/// <summary>
/// Why the revive screen shows; ReviveMenu gives each its text.
/// </summary>
public enum RestartReason {
	fewGold,
	noball,
	enemy,
	obstacle,
	sideOut
}
