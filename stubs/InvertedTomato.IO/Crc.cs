/*
 * Replacement for the package InvertedTomato.Crc (namespace InvertedTomato.IO), which no registry
 * here serves. CRC-32 hands on to System.IO.Hashing.Crc32; CRC-16/X-25 (reflected poly 0x1021,
 * init and final XOR 0xFFFF) is computed here. Only the members the code calls.
 */
using System;

namespace InvertedTomato.IO
{
    public abstract class Crc
    {
        public abstract void Append(byte[] input, int offset, int count);
        public abstract ulong ToUInt64();
    }

    public static class CrcAlgorithm
    {
        public static Crc CreateCrc16X25() => new Crc16X25();
        public static Crc CreateCrc32() => new Crc32();

        private class Crc16X25 : Crc
        {
            private ushort _register = 0xFFFF;

            public override void Append(byte[] input, int offset, int count)
            {
                for (int i = offset; i < offset + count; i++)
                {
                    _register ^= input[i];
                    for (int bit = 0; bit < 8; bit++)
                        _register = (ushort)((_register & 1) != 0 ? (_register >> 1) ^ 0x8408 : _register >> 1);
                }
            }

            public override ulong ToUInt64() => (ushort)(_register ^ 0xFFFF);
        }

        private class Crc32 : Crc
        {
            private readonly System.IO.Hashing.Crc32 _crc = new System.IO.Hashing.Crc32();

            public override void Append(byte[] input, int offset, int count) => _crc.Append(new ReadOnlySpan<byte>(input, offset, count));

            public override ulong ToUInt64() => _crc.GetCurrentHashAsUInt32();
        }
    }
}
