public enum VersionType
{
	/// <summary>
	/// First member, so it is 0 and the default edition.
	/// </summary>
	Nomal ,//普通版本
    JiZhan,//集战版本
    XuanDou,//宣传版本
}
