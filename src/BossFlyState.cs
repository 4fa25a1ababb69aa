/// <summary>
/// Flying-boss states; BossFly.SetAnimaParam sends T_Escape as StateI value 0.
/// </summary>
public enum BossFlyState
{
    T_Escape,
}
