/*
 * Writes multi-byte numbers to a stream with the most significant byte first by overriding
 * BinaryWriter's numeric Write overloads. Each override takes the value's bytes from BitConverter,
 * reverses them, and passes the array to the base byte-array Write. Overloads that are not
 * overridden, such as strings, chars and decimal, keep the base BinaryWriter behaviour.
 */
using DaldaTix.Data;
using DaldaTix.IO;
using DaldaTix.MB;
using System;
using System.Data.OleDb;
using System.Linq;
using System.Text;

namespace DaldaTix.IO
{
    internal class BigEndianWriter : System.IO.BinaryWriter
    {
        byte[] a16 = new byte[2];
        byte[] a32 = new byte[4];
        byte[] a64 = new byte[8];
        public BigEndianWriter(System.IO.Stream output)
            : base(output)
        { }

        public override void Write(short value)
        {
            // On a little-endian host BitConverter gives 0x34 0x12 for 0x1234, and the reversal
            // sends 0x12 0x34 to the stream.
            a16 = BitConverter.GetBytes(value);
            Array.Reverse(a16);
            base.Write(a16);
        }

        public override void Write(int value)
        {
            a32 = BitConverter.GetBytes(value);
            Array.Reverse(a32);
            base.Write(a32);
        }

        public override void Write(long value)
        {
            a64 = BitConverter.GetBytes(value);
            Array.Reverse(a64);
            base.Write(a64);
        }

        public override void Write(ushort value)
        {
            a16 = BitConverter.GetBytes(value);
            Array.Reverse(a16);
            base.Write(a16);
        }

        public override void Write(uint value)
        {
            a32 = BitConverter.GetBytes(value);
            Array.Reverse(a32);
            base.Write(a32);
        }

        /// <summary>
        /// The float's four IEEE 754 bytes are reversed exactly like an int's, so single values go
        /// out in the same byte order as the integers.
        /// </summary>
        public override void Write(float value)
        {
            a32 = BitConverter.GetBytes(value);
            Array.Reverse(a32);
            base.Write(a32);
        }

        public override void Write(ulong value)
        {
            a64 = BitConverter.GetBytes(value);
            Array.Reverse(a64);
            base.Write(a64);
        }

        public override void Write(double value)
        {
            a64 = BitConverter.GetBytes(value);
            Array.Reverse(a64);
            base.Write(a64);
        }
    }
}
