public enum RoleType
{
    // LogmentScript reads (int)roleType == 0 as a tank.
    T_Tank = 0,
    T_Plane,
    XiongDa,
}
