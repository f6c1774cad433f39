/*
 * A fixed-size byte array that works as a binary writer and reader with a selectable byte order.
 * Data goes in two ways: the Push methods append at Length and ignore Position, while the Put
 * methods write at Position and move Length forward only when they pass it. The Pop methods read
 * from Position up to Length and advance it. Mixing Push and Put on one instance uses the shared
 * dataLen and pos, so a Put after Pushes writes wherever Position was last left.
 */
using System;
using System.Collections.Generic;

namespace ObteVel.Common
{
    public class ByteBuffer
    {
        /// <summary>
        /// Big-endian unless the caller sets Order; every multi-byte Push, Put and Pop checks it on
        /// each call.
        /// </summary>
        private ByteOrder order = ByteOrder.ByteOrder_BIG_ENDIAN;
        /// <summary>
        /// 1572864 bytes, allocated once and never grown, so any write past that index throws
        /// IndexOutOfRangeException.
        /// </summary>
        private byte[] buffer = new byte[1024 * 1024 * 3 / 2];
        /// <summary>
        /// Count of valid bytes from index 0; the upper bound for all Pop reads.
        /// </summary>
        private int dataLen = 0;
        /// <summary>
        /// Read cursor for Pop methods and write cursor for Put methods; Push methods never move
        /// it.
        /// </summary>
        private int pos = 0;
        /// <summary>
        /// Replaced on each ToByteArray call, so the array returned earlier is not reused by later
        /// calls.
        /// </summary>
        private byte[] tempArray;
        // 字节序
        public ByteOrder Order
        {
            get { return order; }
            set { order = value; }
        }

        // 当前长度
        public int Length
        {
            get { return dataLen; }
        }

        // 当前位置
        public int Position
        {
            get { return pos; }
            // No range check here; a value above Length makes RemainLength negative and makes the
            // checked Pop methods return 0 or an empty array.
            set { pos = value; }
        }

        // 剩余待读取长度
        public int RemainLength
        {
            get { return dataLen - pos; }
        }

        /// <summary>
        /// Copies indices 0 to Length-1, whatever Position is.
        /// </summary>
        public byte[] ToByteArray()
        {
            tempArray = new byte[dataLen];
            Array.Copy(buffer, 0, tempArray, 0, dataLen);
            return tempArray;
        }

        /// <summary>
        /// Reads raw buffer indices and does not compare them with Length, so it can copy bytes
        /// beyond the valid data.
        /// </summary>
        public byte[] ToByteArray(int start, int dataSize)
        {
            tempArray = new byte[dataSize];
            Array.Copy(buffer, start, tempArray, 0, dataSize);
            return tempArray;
        }

        // 初始化
        public void Initialize()
        {
            buffer.Initialize();
            // Resetting both counters lets the next Push or Put overwrite the old contents from
            // index 0.
            dataLen = 0;
            pos = 0;
        }

        public void PushByte(byte by)
        {
            buffer[dataLen++] = by;
        }

        /// <summary>
        /// Copies the whole array at Length in one step; a null array throws before Length changes.
        /// </summary>
        public void PushByteArray(byte[] ByteArray)
        {
            ByteArray.CopyTo(buffer, dataLen);
            dataLen += ByteArray.Length;
        }

        public void PushByteArray(byte[] ByteArray, int srcOffset, int byteCount)
        {
            // Checks only the upper end of the range; each byte is then appended through PushByte.
            if (srcOffset + byteCount > ByteArray.Length)
            {
                throw new Exception("unknow error happened.");
            }

            for (int i = srcOffset; i < srcOffset + byteCount; i++)
            {
                PushByte(ByteArray[i]);
            }
        }

        public void PushUInt16(UInt16 Num)
        {
            // In little-endian order the two bytes are swapped first and then written high byte
            // first, so 0x1234 is stored as 0x34, 0x12; big-endian stores 0x12, 0x34.
            if (order == ByteOrder.ByteOrder_LITTLE_ENDIAN)
            {
                Num = (UInt16)((Num & 0x00FF) << 8 | (Num & 0xFF00) >> 8); // 小端：先交换字节
            }
            buffer[dataLen++] = (byte)((Num & 0xFF00) >> 8 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x00FF) & 0xFF);
        }

        public void PushInt(UInt32 Num)
        {
            if (order == ByteOrder.ByteOrder_LITTLE_ENDIAN)
            {
                // Reverses all four bytes, so the high-first writes below lay out 0x11223344 as
                // 0x44, 0x33, 0x22, 0x11.
                Num = (Num & 0x000000FF) << 24 | (Num & 0x0000FF00) << 8 | (Num & 0x00FF0000) >> 8 | (Num & 0xFF000000) >> 24; // 小端：先交换字节
            }
            buffer[dataLen++] = (byte)((Num & 0xFF000000) >> 24 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x00FF0000) >> 16 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x0000FF00) >> 8 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x000000FF) & 0xFF);
        }

        public void PushLong(long Num)
        {
            // Only the low 32 bits are kept: the masks below drop everything above bit 31, so this
            // writes four bytes laid out like PushInt.
            if (order == ByteOrder.ByteOrder_LITTLE_ENDIAN)
            {
                Num = (Num & 0x000000FF) << 24 | (Num & 0x0000FF00) << 8 | (Num & 0x00FF0000) >> 8 | (Num & 0xFF000000) >> 24; // 小端：先交换字节
            }
            buffer[dataLen++] = (byte)((Num & 0x00000000FF000000) >> 24 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x0000000000FF0000) >> 16 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x000000000000FF00) >> 8 & 0xFF);
            buffer[dataLen++] = (byte)((Num & 0x000000000000FF) & 0xFF);
        }

        public byte PopByte()
        {
            // Unlike the other Pop methods it does not compare pos with dataLen.
            return buffer[pos++];
        }

        public UInt16 PopUInt16()
        {
            UInt16 num = 0;
            // Needs two unread bytes: with pos 4 and dataLen 5, 5 >= 5 returns 0 and leaves pos
            // unchanged, so a 0 result cannot be told apart from a stored zero.
            if (pos + 1 >= dataLen)
            {
                return 0;
            }
            switch (order)
            {
                // LITTLE_ENDIAN
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    num = (UInt16)(buffer[pos + 1] << 8 | buffer[pos]);
                    pos += 2;
                    break;
                // BIG_ENDIAN
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    num = (UInt16)(buffer[pos] << 8 | buffer[pos + 1]);
                    pos += 2;
                    break;
                default:
                    return 0;
            }
            return num;
        }

        public UInt32 PopUInt()
        {
            UInt32 num = 0;
            // Needs four unread bytes; otherwise returns 0 and leaves pos unchanged.
            if (pos + 3 >= dataLen)
            {
                return 0;
            }
            switch (order)
            {
                // LITTLE_ENDIAN
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    num = ((UInt32)buffer[pos + 3] << 24 | (UInt32)buffer[pos + 2] << 16 | (UInt32)buffer[pos + 1] << 8 | buffer[pos]);
                    pos += 4;
                    break;
                // BIG_ENDIAN
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    num = ((UInt32)buffer[pos] << 24 | (UInt32)buffer[pos + 1] << 16 | (UInt32)buffer[pos + 2] << 8 | buffer[pos + 3]);
                    pos += 4;
                    break;
                default:
                    return 0;
            }
            return num;
        }

        public long PopLong()
        {
            // Reads four bytes, not eight, matching what PushLong and PutLong write; the result is
            // a UInt32 widened to long, so it is always between 0 and 4294967295.
            if (pos + 3 >= dataLen)
            {
                return 0;
            }
            switch (order)
            {
                // ByteOrder_BIG_ENDIAN
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    UInt32 big_endian_num = ((UInt32)buffer[pos] << 24 | (UInt32)buffer[pos + 1] << 16 | (UInt32)buffer[pos + 2] << 8 | buffer[pos + 3]);
                    pos += 4;
                    return big_endian_num;
                // ByteOrder_LITTLE_ENDIAN
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    UInt32 little_endian_num = ((UInt32)buffer[pos + 3] << 24
                        | (UInt32)buffer[pos + 2] << 16
                        | (UInt32)buffer[pos + 1] << 8
                        | buffer[pos]);
                    pos += 4;
                    return little_endian_num;
                default:
                    return 0;
            }
        }

        public byte[] PopByteArray(int Length)
        {
            byte[] temp;
            // When fewer than Length bytes remain, returns an empty array and leaves pos
            // unchanged.
            if (pos + Length > dataLen)
            {
                return new byte[0];
            }
            temp = new byte[Length];
            Array.Copy(buffer, pos, temp, 0, Length);
            pos += Length;
            return temp;
        }

        public byte[] PopByteArray()
        {
            int copyCount;
            byte[] temp;
            // Takes everything left between pos and dataLen; if nothing is left, returns an empty
            // array and pos stays where it is.
            copyCount = dataLen - pos;
            if (copyCount > 0)
            {
                temp = new byte[copyCount];
                Array.Copy(buffer, pos, temp, 0, copyCount);
            }
            else
            {
                return new byte[0];
            }

            pos += copyCount;
            return temp;
        }

        public byte Get(Int64 index)
        {
            // Absolute index into the whole backing array; neither Get nor Put looks at or changes
            // pos or dataLen.
            return buffer[index];
        }

        public void Put(Int64 index, byte value)
        {
            buffer[index] = value;
        }

        public void PutByte(byte by)
        {
            buffer[pos++] = by;
            // Writing inside the existing data overwrites a byte without changing Length; writing
            // at Length grows it by one.
            if (pos > dataLen)
            {
                dataLen++;
            }
        }

        public void PutUInt16(UInt16 Num)
        {
            switch (order)
            {
                // ByteOrder_LITTLE_ENDIAN
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    buffer[pos++] = (byte)(Num & 0x00FF & 0xFF);
                    buffer[pos++] = (byte)((Num & 0xFF00) >> 8 & 0xFF);
                    break;
                // ByteOrder_BIG_ENDIAN
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    buffer[pos++] = (byte)((Num & 0xFF00) >> 8 & 0xFF);
                    buffer[pos++] = (byte)(Num & 0x00FF & 0xFF);
                    break;
                default:
                    break;
            }
            // Raises Length to pos only when the write went past it, so overwriting in the middle
            // keeps the old length.
            if (pos > dataLen)
            {
                dataLen = pos;
            }
        }

        public void PutInt(UInt32 Num)
        {
            // Little-endian writes the low byte first, so 0x11223344 becomes 0x44, 0x33, 0x22,
            // 0x11 at pos.
            switch (order)
            {
                // ByteOrder_BIG_ENDIAN
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    buffer[pos++] = (byte)((Num & 0xFF000000) >> 24 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x00FF0000) >> 16 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x0000FF00) >> 8 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x000000FF) & 0xFF);
                    break;
                // ByteOrder_LITTLE_ENDIAN
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    buffer[pos++] = (byte)((Num & 0x000000FF) & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x0000FF00) >> 8 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x00FF0000) >> 16 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0xFF000000) >> 24 & 0xFF);
                    break;
                default:
                    break;
            }
            if (pos > dataLen)
            {
                dataLen = pos;
            }
        }

        public void PutLong(Int64 Num)
        {
            // Like PushLong, only bits 0 to 31 are written, four bytes in the chosen order.
            switch (order)
            {
                // ByteOrder_BIG_ENDIAN
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    buffer[pos++] = (byte)((Num & 0x00000000FF000000) >> 24 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x0000000000FF0000) >> 16 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x000000000000FF00) >> 8 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x000000000000FF) & 0xFF);
                    break;
                // ByteOrder_LITTLE_ENDIAN
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    buffer[pos++] = (byte)((Num & 0x000000000000FF) & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x000000000000FF00) >> 8 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x0000000000FF0000) >> 16 & 0xFF);
                    buffer[pos++] = (byte)((Num & 0x00000000FF000000) >> 24 & 0xFF);
                    break;
                default:
                    break;
            }
            if (pos > dataLen)
            {
                dataLen = pos;
            }
        }

        public void PutByteArray(byte[] ByteArray, int srcOffset, int byteCount)
        {
            int i = 0;
            // The range is checked before any byte is written, so a range past the end of the
            // array throws without a partial write.
            if (srcOffset + byteCount > ByteArray.Length)
            {
                throw new Exception("unknow error happened.");
            }
            for (i = srcOffset; i < srcOffset + byteCount; i++)
            {
                PutByte(ByteArray[i]);
            }
        }

        public void PutByteArray(byte[] ByteArray)
        {
            // Each byte goes through PutByte, so Length grows only for bytes written past it.
            for (int i = 0; i < ByteArray.Length; i++)
            {
                PutByte(ByteArray[i]);
            }
        }

        public void PutIntArray(UInt32[] Array)
        {
            int i = 0;
            // Each element takes four bytes in the current Order, so n values advance Position by
            // 4n.
            for (i = 0; i < Array.Length; ++i)
            {
                PutInt(Array[i]);
            }
        }
    }
}
