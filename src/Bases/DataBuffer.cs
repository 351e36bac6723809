/*
 * Wraps a byte array in a MemoryStream read through a BinaryReader2. Close releases both and sets
 * them to null, so a second Close does nothing.
 */
using UnityEngine;

namespace Bases
{
    public class DataBuffer
    {
        public DataBuffer(byte[] data)
        {
            stream = new System.IO.MemoryStream(data);
            reader = new BinaryReader2(stream);
        }

        public void Close()
        {
            if (reader != null)
            {
                reader.Close();
                reader.Dispose(true);
            }
            if (stream != null)
            {
                stream.Dispose();
                stream.Close();
            }

            reader = null;
            stream = null;
        }

        public System.IO.MemoryStream stream;
        public BinaryReader2 reader;
    }
}
