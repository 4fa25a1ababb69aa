public enum BuildChannnel
{
    // The default channel: AldeniaManager keeps is4399 for it.
    V_4399,
    QH_360,
    安智,
    百度,
}
