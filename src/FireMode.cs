/// <summary>
/// How Sniper fires: semi shoots once a press, auto keeps shooting while the button is held.
/// </summary>
public enum FireMode {
	semi,
	auto
}
