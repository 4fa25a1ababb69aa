using System;

/// <summary>
/// The Chinese name a field shows in the inspector.
/// </summary>
public class CNName : Attribute
{
    public CNName(string name)
    {
    }

    public CNName(string name, bool show)
    {
    }
}
