// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredInt, an int kept encrypted in memory.
using System;
using System.Numerics;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// An int stored XOR-ed with a random key chosen for each new value, next to a checksum of the
    /// value. Reading it back (the implicit conversion to int) decrypts it and checks the checksum;
    /// a mismatch means the memory was edited, and is reported to ObscuredCheatingDetector.
    /// default(ObscuredInt) is 0. There are deliberately no ==/!= operators: comparisons go
    /// through the conversion to int.
    /// </summary>
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        int cryptoKey;
        int hiddenValue;
        int checksum;

        ObscuredInt(int value)
        {
            cryptoKey = NewKey();
            hiddenValue = value ^ cryptoKey;
            checksum = Checksum(value, cryptoKey);
        }

        static int NewKey()
        {
            int key;
            do
            {
                key = Random.Shared.Next(int.MinValue, int.MaxValue);
            } while (key == 0);
            return key;
        }

        // Checksum(0, 0) == 0, so default(ObscuredInt) is a valid 0.
        static int Checksum(int value, int key)
        {
            unchecked
            {
                return (int)(BitOperations.RotateLeft((uint)value, 11) ^ ((uint)key * 0x9E3779B1u));
            }
        }

        int Decrypt()
        {
            int value = hiddenValue ^ cryptoKey;
            if (checksum != Checksum(value, cryptoKey))
                ObscuredCheatingDetector.OnCheatingDetected();
            return value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Decrypt();
        }

        public bool Equals(ObscuredInt other)
        {
            return Decrypt() == other.Decrypt();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return Decrypt().GetHashCode();
        }

        public override string ToString()
        {
            return Decrypt().ToString();
        }
    }
}
