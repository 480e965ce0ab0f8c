/// <summary>
/// Enumerates three update timings: default, fixed and late.
/// </summary>
public enum UpdateMode {
	Default,
	Fixed,
	Late,
}
