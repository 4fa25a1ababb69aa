// Stand-in for the KV inspector attribute SerializeName (a display name in the editor; no effect at run time).
using System;

namespace KV
{
    public class SerializeName : Attribute
    {
        public SerializeName(string name)
        {
        }
    }
}
