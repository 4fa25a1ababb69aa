/// <summary>
/// Names the throw phases, from ThrowNull through start, side, idle, back and end states.
/// </summary>
[System.Serializable]
public enum ThrowState
{
	ThrowNull,
	ThrowStart1,
	ThrowLeft,
	ThrowRight,
	ThrowIdle,
	ThrowStart2,
	ThrowBack,
	ThrowEnd
}
