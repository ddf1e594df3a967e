// Stand-in for Anti-Cheat Toolkit's ObscuredBool: a bool kept XOR-masked in memory with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        int key;
        int hiddenValue;

        ObscuredBool(bool value)
        {
            key = System.Random.Shared.Next(1, int.MaxValue);
            hiddenValue = (value ? 1 : 0) ^ key;
        }

        public bool GetDecrypted() { return (hiddenValue ^ key) != 0; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.GetDecrypted(); }

        public bool Equals(ObscuredBool other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return obj is ObscuredBool other && Equals(other); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
