using System;

namespace BRARIRA
{
    // Shows a field in the inspector only while the named bool field has the given value.
    public class VisibilityWithBool : Attribute
    {
        public VisibilityWithBool(string fieldName, bool value)
        {
        }
    }
}
