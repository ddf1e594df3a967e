// Stand-in for Anti-Cheat Toolkit's ObscuredLong: a long kept XOR-masked in memory with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        long key;
        long hiddenValue;

        ObscuredLong(long value)
        {
            key = System.Random.Shared.NextInt64(1, long.MaxValue);
            hiddenValue = value ^ key;
        }

        public long GetDecrypted() { return hiddenValue ^ key; }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.GetDecrypted(); }

        public static ObscuredLong operator ++(ObscuredLong value) { return new ObscuredLong(value.GetDecrypted() + 1); }
        public static ObscuredLong operator --(ObscuredLong value) { return new ObscuredLong(value.GetDecrypted() - 1); }

        public bool Equals(ObscuredLong other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return obj is ObscuredLong other && Equals(other); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
