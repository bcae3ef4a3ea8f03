/*
 * Computes CRC-32 checksums over byte arrays or streams using a 256-entry lookup table that the
 * constructor builds once from the reflected polynomial. Each method starts from all ones and
 * inverts the final value. The constructor also computes and prints a checksum of a fixed sample
 * array.
 */
using System;
using System.Text;
using System.IO;

public class Crc32
{

    uint[] table;
    public Crc32()
    {
        uint poly = 0xedb88320;
        table = new uint[256];
        uint temp = 0;
        // Each entry is its index shifted right eight times, with the polynomial XORed in whenever
        // the bit shifted out is set.
        for (uint i = 0; i < table.Length; ++i)
        {
            temp = i;
            for (int j = 8; j > 0; --j)
            {
                if ((temp & 1) == 1)
                {
                    temp = (uint)((temp >> 1) ^ poly);
                }
                else
                {
                    temp >>= 1;
                }
            }
            table[i] = temp;
        }

        var bytes = new byte[] { 0xff, 0x12, 0x43, 0x54, 0x64, 0xaf, 0x53, 0xd2 };
        var checksum = ComputeChecksumFromTo(bytes, 1, 6);
        Console.Write(checksum);
    }

    /// <summary>
    /// Covers positions from start inclusive to end exclusive and sets Position before every byte,
    /// so the stream must be seekable.
    /// </summary>
    public uint ComputeChecksumFromTo(Stream bytes,int start,int end)
    {
        uint crc = 0xffffffff;
        for (int i = start; i < end; ++i)
        {
            bytes.Position = i;
            byte index = (byte)bytes.ReadByte();
            byte c = (byte)(((crc) & 0xff) ^ index);
            crc = (uint)((crc >> 8) ^ table[c]);
        }
        return ~crc;
    }

    public uint ComputeChecksumFromTo(byte[] bytes, int start, int end)
    {
        uint crc = 0xffffffff;
        for (int i = start; i < end; ++i)
        {
            byte c = (byte)(((crc) & 0xff) ^ bytes[i]);
            crc = (uint)((crc >> 8) ^ table[c]);
        }
        return ~crc;
    }
    
    public uint ComputeChecksum(byte[] bytes,int len)
    {
        uint crc = 0xffffffff;
        for (int i = 0; i < len; ++i)
        {
            byte c = (byte)(((crc) & 0xff) ^ bytes[i]);
            crc = (uint)((crc >> 8) ^ table[c]);
        }
        return ~crc;
    }

    /// <summary>
    /// The byte order of the result follows BitConverter.IsLittleEndian on the running machine.
    /// </summary>
    public byte[] ComputeChecksumBytes(byte[] bytes,int len)
    {
        return BitConverter.GetBytes(ComputeChecksum(bytes, len));
    }

}
