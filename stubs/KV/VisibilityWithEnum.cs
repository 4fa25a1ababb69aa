// Stand-in for the KV inspector attribute VisibilityWithEnum (shows a field in the editor by an enum; no effect at run time).
using System;

namespace KV
{
    public class VisibilityWithEnum : Attribute
    {
        public VisibilityWithEnum(string fieldName, bool value, params int[] enumValues)
        {
        }
    }
}
