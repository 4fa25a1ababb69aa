// Stand-in for Anti-Cheat Toolkit's ObscuredFloat: a float's bits kept xor a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat
    {
        int key;
        int hidden;

        public static implicit operator ObscuredFloat(float value)
        {
            ObscuredFloat o;
            // Unlike the toolkit's ObscuredFloat, no fake value is kept and a cheating detector is
            // never told of tampering.
            o.key = Random.Shared.Next();
            o.hidden = BitConverter.SingleToInt32Bits(value) ^ o.key;
            return o;
        }

        public static implicit operator float(ObscuredFloat o)
        {
            return BitConverter.Int32BitsToSingle(o.hidden ^ o.key);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat o && ((float)o).Equals((float)this);
        }

        public override int GetHashCode()
        {
            return ((float)this).GetHashCode();
        }

        public override string ToString()
        {
            return ((float)this).ToString();
        }
    }
}
