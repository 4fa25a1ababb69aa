/// <summary>
/// GameDoubleHit.showHitAni plays a value's ToString() as an Animator state name.
/// </summary>
public enum HitAniType
{
}
