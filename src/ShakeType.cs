/// <summary>
/// A single shake kind, shakeType1; no other values are declared.
/// </summary>
public enum ShakeType
{
    shakeType1,
}
