// Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept xor a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        int key;
        int hidden;

        public static implicit operator ObscuredInt(int value)
        {
            ObscuredInt o;
            // Unlike the toolkit's ObscuredInt, no fake value is kept and a cheating detector is
            // never told of tampering.
            o.key = Random.Shared.Next();
            o.hidden = value ^ o.key;
            return o;
        }

        public static implicit operator int(ObscuredInt o)
        {
            return o.hidden ^ o.key;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt o && (int)o == (int)this;
        }

        public override int GetHashCode()
        {
            return ((int)this).GetHashCode();
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }
}
