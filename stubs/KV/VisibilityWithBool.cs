// Stand-in for the KV inspector attribute VisibilityWithBool (shows a field in the editor by a bool; no effect at run time).
using System;

namespace KV
{
    public class VisibilityWithBool : Attribute
    {
        public VisibilityWithBool(string fieldName, bool value)
        {
        }
    }
}
