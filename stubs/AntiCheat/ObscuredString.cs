// Stand-in for Anti-Cheat Toolkit's ObscuredString: a string whose characters are kept XOR-masked with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString
    {
        readonly char key;
        readonly char[] hiddenValue;

        ObscuredString(string value)
        {
            key = (char)System.Random.Shared.Next(1, char.MaxValue);
            hiddenValue = Mask(value.ToCharArray(), key);
        }

        static char[] Mask(char[] chars, char key)
        {
            for (int i = 0; i < chars.Length; i++) chars[i] = (char)(chars[i] ^ key);
            return chars;
        }

        public string GetDecrypted() { return new string(Mask((char[])hiddenValue.Clone(), key)); }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value == null ? null : value.GetDecrypted(); }

        public override bool Equals(object obj) { return obj is ObscuredString other && GetDecrypted() == other.GetDecrypted(); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted(); }
    }
}
