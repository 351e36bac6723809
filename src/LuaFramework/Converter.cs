/*
 * Converts numbers between the host's byte order and a fixed big-endian or little-endian order.
 * Each public overload checks BitConverter.IsLittleEndian and either returns the value as it is or
 * passes it to the matching private swapByteOrder overload. On a little-endian host, GetBigEndian
 * reverses the bytes and GetLittleEndian returns the value unchanged; on a big-endian host it is
 * the other way round. Integer swaps use masks and shifts, float goes through its 32-bit pattern,
 * and double reverses the eight bytes of its array form.
 */
using System;

namespace LuaFramework {
    /// <summary>
    /// 字节序转换
    /// </summary>
    public class Converter {

        public static int GetBigEndian(int value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static ushort GetBigEndian(ushort value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static uint GetBigEndian(uint value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static long GetBigEndian(long value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static double GetBigEndian(double value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static float GetBigEndian(float value) {
            if (BitConverter.IsLittleEndian) {
                // The float is not swapped arithmetically: its raw 32-bit pattern is taken,
                // byte-swapped as an int and reinterpreted, so only the bit order changes and no
                // numeric conversion happens.
                return BitConverter.Int32BitsToSingle(swapByteOrder(BitConverter.SingleToInt32Bits(value)));
            }
            return value;
        }

        public static int GetLittleEndian(int value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static uint GetLittleEndian(uint value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static ushort GetLittleEndian(ushort value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static double GetLittleEndian(double value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        /// <summary>
        /// Example: 0x12345678 becomes 0x78563412. The right shift is arithmetic and fills high
        /// bits with the sign, so each term is masked to a single byte. The top mask is a long
        /// literal so it stays positive, and the final cast keeps only the low 32 bits.
        /// </summary>
        private static int swapByteOrder(int value) {
            int swapped = (int)(0x000000FF & value >> 24
                              | 0x0000FF00 & value >> 8
                              | 0x00FF0000 & value << 8
                              | 0xFF000000L & value << 24);
            return swapped;
        }

        private static long swapByteOrder(long value) {
            // Shifting as ulong makes >> logical, so no sign bits leak into the low bytes before
            // masking.
            ulong bits = (ulong)value;
            ulong swapped = 0x00000000000000FFUL & bits >> 56
                          | 0x000000000000FF00UL & bits >> 40
                          | 0x0000000000FF0000UL & bits >> 24
                          | 0x00000000FF000000UL & bits >> 8
                          | 0x000000FF00000000UL & bits << 8
                          | 0x0000FF0000000000UL & bits << 24
                          | 0x00FF000000000000UL & bits << 40
                          | 0xFF00000000000000UL & bits << 56;
            return (long)swapped;
        }

        private static ushort swapByteOrder(ushort value) {
            // Example: 0x1234 becomes 0x3412.
            return (ushort)(0x00FF & value >> 8 | 0xFF00 & value << 8);
        }

        private static uint swapByteOrder(uint value) {
            uint swapped = 0x000000FFu & value >> 24
                         | 0x0000FF00u & value >> 8
                         | 0x00FF0000u & value << 8
                         | 0xFF000000u & value << 24;
            return swapped;
        }

        /// <summary>
        /// Reverses all eight bytes of the double's array form and reads them back as a double.
        /// </summary>
        private static double swapByteOrder(double value) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes, 0, bytes.Length);
            return BitConverter.ToDouble(bytes, 0);
        }
    }
}
