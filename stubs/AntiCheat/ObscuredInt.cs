// Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-masked in memory with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        int key;
        int hiddenValue;

        ObscuredInt(int value)
        {
            key = System.Random.Shared.Next(1, int.MaxValue);
            hiddenValue = value ^ key;
        }

        public int GetDecrypted() { return hiddenValue ^ key; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.GetDecrypted(); }

        public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.GetDecrypted() + 1); }
        public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.GetDecrypted() - 1); }

        public bool Equals(ObscuredInt other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return obj is ObscuredInt other && Equals(other); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
