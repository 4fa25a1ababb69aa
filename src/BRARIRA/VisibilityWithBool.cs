using System;

namespace BRARIRA
{
    /// <summary>
    /// Shows a field in the inspector only while the named bool field has the given value.
    /// </summary>
    public class VisibilityWithBool : Attribute
    {
        public VisibilityWithBool(string fieldName, bool value)
        {
        }
    }
}
