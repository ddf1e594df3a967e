// Stand-in for Anti-Cheat Toolkit's ObscuredFloat: a float whose bit pattern is kept XOR-masked with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        int key;
        int hiddenValue;

        ObscuredFloat(float value)
        {
            key = System.Random.Shared.Next(1, int.MaxValue);
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        public float GetDecrypted() { return BitConverter.Int32BitsToSingle(hiddenValue ^ key); }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.GetDecrypted(); }

        public static ObscuredFloat operator ++(ObscuredFloat value) { return new ObscuredFloat(value.GetDecrypted() + 1f); }
        public static ObscuredFloat operator --(ObscuredFloat value) { return new ObscuredFloat(value.GetDecrypted() - 1f); }

        public bool Equals(ObscuredFloat other) { return GetDecrypted().Equals(other.GetDecrypted()); }
        public override bool Equals(object obj) { return obj is ObscuredFloat other && Equals(other); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
