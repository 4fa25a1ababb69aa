/*
 * An item kind paired with a count, serializable as a Unity field.
 */
using System;

[Serializable]
public class GameItem
{
    /// <summary>
    /// Indexes Constant's itemIcons and objStrs by its int value.
    /// </summary>
    public Constant.T_IitemType itemType;
    public int itemNum;
}
