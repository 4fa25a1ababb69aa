using UnityEngine;
///<summary>
///角色类 记录玩家当前的状态
///</summary>
public class Role
{
	public RoleType roleType; //角色类型
	/// <summary>
	/// Vehicle number within its type.
	/// </summary>
	public int roleI; // 角色编号
}
