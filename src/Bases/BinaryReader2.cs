/*
 * Reads values stored big-endian by reversing bytes before conversion. On a little-endian machine,
 * the 16-, 32- and 64-bit integer reads and ReadFloat turn network-order bytes into native values.
 * ReadString expects a two-byte length prefix read the same way, followed by that many UTF-8
 * bytes.
 */
using UnityEngine;
using System;
using System.IO;

namespace Bases
{

    public class BinaryReader2 : System.IO.BinaryReader
    {
        public BinaryReader2( Stream stream) : base(stream){
        }

        /// <summary>
        /// BitConverter uses the machine's byte order. Reversing first means bytes 00 00 01 02 give
        /// 258 on a little-endian machine.
        /// </summary>
        public override int ReadInt32(){
            byte[] buffer = base.ReadBytes(4);
            Array.Reverse(buffer);
            int value = BitConverter.ToInt32(buffer, 0);
            buffer = null;
            return value;
        }
        public override short ReadInt16()
        {
            byte[] buffer = base.ReadBytes(2);
            Array.Reverse(buffer);
            short value = BitConverter.ToInt16(buffer, 0);
            buffer = null;
            return value;
        }

        public override long ReadInt64()
        {
            byte[] buffer = base.ReadBytes(8);
            Array.Reverse(buffer);
            long value = BitConverter.ToInt64(buffer, 0);
            buffer = null;
            return value;
        }
        public override uint ReadUInt32()
        {
            byte[] buffer = base.ReadBytes(4);
            Array.Reverse(buffer);
            uint value = BitConverter.ToUInt32(buffer, 0);
            buffer = null;
            return value;
        }

        /// <summary>
        /// The length is signed, so usable prefixes run from 0 to 32767. A prefix at or above
        /// 0x8000 reads as negative, and the array allocation then throws.
        /// </summary>
        public override string ReadString(){
            short length = ReadInt16();
            byte[] buffer = new byte[length];
            buffer = base.ReadBytes(length);
           string value = System.Text.Encoding.UTF8.GetString(buffer);
            buffer = null;
            return value;
        }

        /// <summary>
        /// The base ReadSingle reads the four bytes little-endian. Getting them back and reversing
        /// them makes the value come from the stream bytes taken big-endian.
        /// </summary>
        public float ReadFloat(){
			byte[] buffer = BitConverter.GetBytes(base.ReadSingle());
			Array.Reverse(buffer);
            float value = BitConverter.ToSingle(buffer, 0);
            buffer = null;
            return value;
        }

        new public void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }

}
