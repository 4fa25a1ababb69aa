// Stand-in for Anti-Cheat Toolkit's ObscuredBool: a bool kept as an int xor a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool
    {
        int key;
        int hidden;

        public static implicit operator ObscuredBool(bool value)
        {
            ObscuredBool o;
            o.key = Random.Shared.Next();
            o.hidden = (value ? 1 : 0) ^ o.key;
            return o;
        }

        /// <summary>
        /// There is no tamper check here; the toolkit's version compares a plain copy and can alert
        /// ObscuredCheatingDetector.
        /// </summary>
        public static implicit operator bool(ObscuredBool o)
        {
            return (o.hidden ^ o.key) != 0;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool o && (bool)o == (bool)this;
        }

        public override int GetHashCode()
        {
            return ((bool)this).GetHashCode();
        }

        public override string ToString()
        {
            return ((bool)this).ToString();
        }
    }
}
