/*
 * Encodes and decodes one protocol data frame held in a single byte array. The first 9 bytes are a
 * header: bytes 0–3 pack the scope, an 8-bit value type and a 20-bit parameter ID; bytes 4–7 hold
 * either an inline value of up to 4 bytes or a payload length; byte 8 is an XOR checksum. A
 * payload may follow the header. The typed SetAs methods resize the array through adjust_buffer,
 * which keeps bytes 0–3 and rewrites the length, then store the value and recompute the checksum,
 * and the GetAs methods and GetAsObject read it back by type. A received header is loaded with
 * SetFromHeader, which checks the checksum and grows the array so the payload can be copied in
 * after the header.
 */
using System;
using System.Text;

namespace syvelin.Eden
{
    public class Frame : IFrame
    {
        /// <summary>
        /// Whole frame: bytes 0–8 are the header and any bytes after index 8 are the payload.
        /// Resizing replaces the array, so references taken earlier through bufferPtr go stale.
        /// </summary>
        private byte[] m_pBuffer = new byte[Frame.headerSize];

        public Frame()
        {
            reset_buffer(Frame.headerSize);
            // All header bytes are zero here, so the XOR checksum is also 0.
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        /// <summary>
        /// Header length in bytes: 4 bytes of scope, type and ID, 4 bytes of inline value or
        /// payload length, and 1 checksum byte.
        /// </summary>
        private static uint _S_HEADER_SIZE = 9;

        public static uint headerSize
        {
            get { return _S_HEADER_SIZE; }
        }


        public byte chk
        {
            // Returns the stored byte as last written, without recomputing it.
            get { return m_pBuffer[8]; }
        }

        public bool hasValidChk
        {
            // True when byte 8 equals the XOR of bytes 0–7; payload bytes are not covered by the
            // checksum.
            get { return m_pBuffer[8] != GetChk(m_pBuffer) ? false : true; }
        }


        public bool isSmall
        {
            get { return IsSmall(typeValue); }
        }

        public byte[] bufferPtr
        {
            // Returns the live array, not a copy, so writes through it bypass the checksum update.
            get { return m_pBuffer; }
        }

        public uint bufferSize
        {
            get { return (uint)m_pBuffer.Length; }
        }

        public EProtocolDataFrameScope scope
        {
            // Scope is the low nibble of byte 0.
            get { return GetScope(m_pBuffer[0]); }
        }

        public EValue typeValue
        {
            get { return GetTypeValue(m_pBuffer[0], m_pBuffer[1]); }
        }

        public uint parameterID
        {
            get { return GetParameterID(m_pBuffer[1], m_pBuffer[2], m_pBuffer[3]); }
        }

        public uint dataPtrIndex
        {
            // A header-only frame keeps its value inline, so data starts at byte 4; otherwise the
            // payload starts right after the 9-byte header.
            get { return (m_pBuffer.Length <= Frame.headerSize) ? 4 : Frame.headerSize; }
        }

        public uint dataSize
        {
            // Header-only frames report the 4 inline bytes; larger frames decode the payload
            // length from bytes 4–7.
            get { return (m_pBuffer.Length <= Frame.headerSize) ? 4 : GetDataSize(m_pBuffer[4], m_pBuffer[5], m_pBuffer[6], m_pBuffer[7]); }
        }


        public uint[] GetDataAsUInt32Array()
        {
            if (typeValue == EValue.BinaryData)
            {
                // Trailing bytes that do not fill a whole 4-byte word are ignored; for example, a
                // 10-byte payload gives 2 values. Any type other than BinaryData yields null.
                uint[] result = new uint[dataSize / 4];
                for (int i = 0; i < result.Length; ++i)
                    result[i] = BitConverter.ToUInt32(m_pBuffer, (int)dataPtrIndex + i * 4);
                return result;
            }

            return null;
        }

        public static byte GetChk(byte[] p8)
        {
            // Reads only the first 8 bytes of p8, so the payload never affects the checksum.
            // Example: 01 02 04 00 00 00 00 00 gives 0x07.
            return (byte)(p8[0] ^ p8[1] ^ p8[2] ^ p8[3] ^ p8[4] ^ p8[5] ^ p8[6] ^ p8[7]);
        }

        public static EProtocolDataFrameScope GetScope(byte byte0)
        {
            return (EProtocolDataFrameScope)(byte0 & 0xF);
        }

        public static EValue GetTypeValue(byte byte0, byte byte1)
        {
            // The type byte is split across two nibbles: its low nibble is the high nibble of byte
            // 0, and its high nibble is the low nibble of byte 1. Example: byte0 0xA3 and byte1
            // 0x52 give type 0x2A, with scope 3.
            return (EValue)((byte0 >> 4 & 0xF) | ((byte1 & 0xF) << 4));
        }

        public static uint GetParameterID(byte byte1, byte byte2, byte byte3)
        {
            // The high nibble of byte 1 supplies bits 0–3, and the word that Globals.MakeWord
            // builds from bytes 2 and 3 is shifted above it. The mask 1048575 keeps 20 bits.
            return (((uint)Globals.MakeWord(byte2, byte3) << 4 | (uint)(byte1 >> 4)) & 1048575U);
        }

        public static uint GetDataSize(byte byte4, byte byte5, byte byte6, byte byte7)
        {
            return Globals.MakeDWord(Globals.MakeWord(byte4, byte5), Globals.MakeWord(byte6, byte7));
        }

        public string Dump(int maxDataLength = 32)
        {
            string dumpString = "[" + ((!isSmall) ? "Big" : "Small") + "][" + scope + "][" + typeValue + "]";

            uint pid = parameterID;
            // IDs strictly between Application and UserData print as system parameter names, and
            // IDs above UserData print as command names. IDs equal to either bound, or below
            // Application, print as raw numbers.
            if (pid > (uint)EEdenSystemParameters.Application && pid < (uint)EEdenSystemParameters.UserData)
                dumpString += "[" + (EEdenSystemParameters)pid + "]";
            else if (pid > (uint)EEdenSystemParameters.UserData)
                dumpString += "[" + (EEveCommand)pid + "]";
            else
                dumpString += "[id][" + pid + "]";

            dumpString += "[size][" + dataSize + "]";
            dumpString += String.Format("[chk][0x{0:X2}][", chk);

            if (typeValue == EValue.BinaryData)
            {
                for (uint i = 0; i < dataSize; ++i)
                {
                    dumpString += String.Format("0x{0:X2} ", bufferPtr[dataPtrIndex + i]);

                    // The byte at index maxDataLength is appended before this check, so up to
                    // maxDataLength + 1 bytes print (33 for the default) before the ellipsis.
                    if (i == maxDataLength)
                    {
                        dumpString += "...";
                        break;
                    }

                }
            }
            else if (isSmall || m_pBuffer.Length > Frame.headerSize)
                dumpString += GetAsObject();

            dumpString += "]";

            return dumpString;
        }

        public bool IsCommand(EEveCommand eCmdType)
        {
            // Compares only the 20-bit parameter ID; scope and type are not checked.
            return (parameterID == (int)eCmdType) ? true : false;
        }

        public bool IsScope(EProtocolDataFrameScope eScopeType)
        {
            return (scope == eScopeType) ? true : false;
        }

        public static bool IsSmall(EValue typeValue)
        {
            bool isSmall = false;

            // These types fit in the 4 inline header bytes, and UnKnown also counts as small. Any
            // other type, including Double, CharString and BinaryData, needs a payload.
            switch (typeValue)
            {

                case EValue.UnKnown:
                case EValue.Bool:
                case EValue.Char:
                case EValue.UChar:
                case EValue.Short:
                case EValue.UShort:
                case EValue.Int:
                case EValue.UInt:
                // Long and ULong use the same 4 inline bytes as Int, so only their low 32 bits
                // travel in the frame.
                case EValue.Long:
                case EValue.ULong:
                case EValue.Float:
                    isSmall = true;
                    break;
                default:
                    break;
            }
            return isSmall;
        }

        public int SetFromHeader(byte[] p9bytes)
        {
            // Return codes: 1 when the input is not exactly 9 bytes, 2 on a checksum mismatch, and
            // 0 on success.
            if (p9bytes.Length != Frame.headerSize)
                return 1;

            // Shrinking to a bare header first makes the checksum test and Dump read just these 9
            // bytes.
            reset_buffer(Frame.headerSize);

            Buffer.BlockCopy(p9bytes, 0, m_pBuffer, 0, (int)Frame.headerSize);

            if (!hasValidChk)
            {
                // The rejected header stays in the buffer after this return.
                Console.WriteLine("[Invalid Checksum][" + Dump() + "]");
                return 2;
            }

            // For payload types, the array grows to header plus declared length, so the caller can
            // copy the payload in from dataPtrIndex. Inline types stay at 9 bytes.
            reinterpret_frame();

            return 0;
        }

        public void SetFrameScope(EProtocolDataFrameScope scope)
        {
            // Replaces only the low nibble; the high nibble carries the low half of the type.
            m_pBuffer[0] = (byte)(((int)scope & 0xF) | (m_pBuffer[0] & 0xF0));
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetTypeValue(byte type)
        {
            // Keeps the scope and parameter-ID bits. Example: type 0x2A sets byte 0's high nibble
            // to 0xA and byte 1's low nibble to 0x2.
            m_pBuffer[0] = (byte)((m_pBuffer[0]) & 0xF | (type << 4));
            m_pBuffer[1] = (byte)((m_pBuffer[1]) & 0xF0 | (type >> 4));
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetParameterID(uint prmID)
        {
            // BitConverter follows machine byte order. On a little-endian machine, bits 0–3 land
            // in byte 1's high nibble, bits 4–11 in byte 2 and bits 12–19 in byte 3, and higher
            // bits are dropped. Example: 0x12345 gives nibble 5, then 0x34, then 0x12.
            byte[] b = BitConverter.GetBytes(prmID);
            m_pBuffer[1] = (byte)((m_pBuffer[1]) & 0xF | (b[0] << 4));
            m_pBuffer[2] = (byte)((b[0] >> 4) | (b[1] << 4));
            m_pBuffer[3] = (byte)((b[1] >> 4) | (b[2] << 4));
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetParameterID(EEdenSystemParameters sysParameterID)
        {
            SetParameterID((uint)sysParameterID);
        }

        public void SetAsData(byte[] pData)
        {
            // Resizing comes first because it discards everything past byte 3; it also writes the
            // payload length into bytes 4–7.
            adjust_buffer(Frame.headerSize + (uint)pData.Length);
            SetTypeValue((byte)EValue.BinaryData);
            Buffer.BlockCopy(pData, 0, m_pBuffer, (int)Frame.headerSize, pData.Length);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsBool(bool val)
        {
            // Shrinks any earlier payload back to a bare header; bytes 0–3 survive the resize.
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.Bool);
            m_pBuffer[4] = (byte)((val == false) ? 0 : 1);
            // Explicit zeroing is needed because adjust_buffer leaves a 9-byte array untouched, so
            // bytes from an earlier inline value could remain.
            m_pBuffer[5] = m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsChar(char val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.Char);
            // Only the low byte of the char is kept, so GetAsChar returns a value from 0 to 255.
            m_pBuffer[4] = (byte)val;
            m_pBuffer[5] = m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsUChar(byte val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.UChar);
            m_pBuffer[4] = val;
            m_pBuffer[5] = m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsShort(short val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.Short);
            // Stored little-endian: the low byte goes at index 4 and the high byte at index 5.
            m_pBuffer[4] = (byte)(val & 0xFF);
            m_pBuffer[5] = (byte)(val >> 8);
            m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsUShort(ushort val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.UShort);
            m_pBuffer[4] = (byte)(val & 0xFF);
            m_pBuffer[5] = (byte)(val >> 8);
            m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsInt(int val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.Int);
            m_pBuffer[4] = (byte)(val & 0xFF);
            m_pBuffer[5] = (byte)(val >> 8);
            m_pBuffer[6] = (byte)(val >> 16);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsUInt(uint val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.UInt);
            m_pBuffer[4] = (byte)(val & 0xFF);
            m_pBuffer[5] = (byte)(val >> 8);
            m_pBuffer[6] = (byte)(val >> 16);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsLong(long val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.Long);
            // Only bits 0–31 are written, and GetAsLong reads them back as signed 32 bits; for
            // example, 0x100000005 comes back as 5.
            m_pBuffer[4] = (byte)(val & 0xFF);
            m_pBuffer[5] = (byte)(val >> 8);
            m_pBuffer[6] = (byte)(val >> 16);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsULong(ulong val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.ULong);
            // Same 32-bit limit as SetAsLong; GetAsULong reads the value back unsigned.
            m_pBuffer[4] = (byte)(val & 0xFF);
            m_pBuffer[5] = (byte)(val >> 8);
            m_pBuffer[6] = (byte)(val >> 16);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsFloat(float val)
        {
            adjust_buffer(Frame.headerSize);
            SetTypeValue((byte)EValue.Float);
            // The bytes are in machine order, matching BitConverter.ToSingle in GetAsFloat.
            byte[] fByte = BitConverter.GetBytes(val);
            m_pBuffer[4] = fByte[0];
            m_pBuffer[5] = fByte[1];
            m_pBuffer[6] = fByte[2];
            m_pBuffer[7] = fByte[3];
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsDouble(double val)
        {
            // A double does not fit inline, so it travels as an 8-byte payload, and bytes 4–7 hold
            // the length 8.
            adjust_buffer(Frame.headerSize + sizeof(double));
            SetTypeValue((byte)EValue.Double);
            byte[] dByte = BitConverter.GetBytes(val);
            m_pBuffer[Frame.headerSize + 0] = dByte[0];
            m_pBuffer[Frame.headerSize + 1] = dByte[1];
            m_pBuffer[Frame.headerSize + 2] = dByte[2];
            m_pBuffer[Frame.headerSize + 3] = dByte[3];
            m_pBuffer[Frame.headerSize + 4] = dByte[4];
            m_pBuffer[Frame.headerSize + 5] = dByte[5];
            m_pBuffer[Frame.headerSize + 6] = dByte[6];
            m_pBuffer[Frame.headerSize + 7] = dByte[7];
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsString(string str)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // A NUL terminator is appended before encoding, so "abc" becomes 4 bytes and the frame
            // becomes 13 bytes.
            byte[] strByte = encoding.GetBytes(str + '\0');
            adjust_buffer(Frame.headerSize + (uint)strByte.Length);
            SetTypeValue((byte)EValue.CharString);
            Buffer.BlockCopy(strByte, 0, m_pBuffer, (int)Frame.headerSize, strByte.Length);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public int SetValueWithCast(object val)
        {
            // Returns -1 for null or for a type with no case below (for example UnKnown), and 0
            // otherwise.
            if (val == null)
                return -1;

            // Dispatch follows the type already in the header, so that type must be set first.
            // Each cast is an unboxing, which throws InvalidCastException unless val boxes exactly
            // that type; a boxed int fails for Short, for example.
            switch (typeValue)
            {
                case EValue.Bool:
                    SetAsBool((bool)val);
                    break;
                case EValue.Char:
                    SetAsChar((char)val);
                    break;
                case EValue.UChar:
                    SetAsUChar((byte)val);
                    break;
                case EValue.Short:
                    SetAsShort((short)val);
                    break;
                case EValue.UShort:
                    SetAsUShort((ushort)val);
                    break;
                case EValue.Int:
                    SetAsInt((int)val);
                    break;
                case EValue.UInt:
                    SetAsUInt((uint)val);
                    break;
                case EValue.Long:
                    SetAsLong((long)val);
                    break;
                case EValue.ULong:
                    SetAsULong((ulong)val);
                    break;
                case EValue.Float:
                    SetAsFloat((float)val);
                    break;
                case EValue.Double:
                    SetAsDouble((double)val);
                    break;
                case EValue.CharString:
                    SetAsString(val.ToString());
                    break;
                case EValue.BinaryData:
                    SetAsData(Utility.BinaryFormatter(val));
                    break;
                default:
                    return -1;
            }

            return 0;
        }

        public object GetAsObject()
        {
            object val = null;

            switch (typeValue)
            {
                case EValue.CharString:
                    // Decodes the payload minus its last byte, where SetAsString puts the
                    // terminator, and strips any other NULs. Types with no case return null.
                    val = System.Text.Encoding.UTF8.GetString(m_pBuffer, (int)Frame.headerSize, m_pBuffer.Length - (int)Frame.headerSize - 1).Replace("\0", string.Empty);
                    break;
                case EValue.Bool:
                    val = GetAsBool();
                    break;
                case EValue.Char:
                    val = GetAsChar();
                    break;
                case EValue.Double:
                    val = GetAsDouble();
                    break;
                case EValue.Float:
                    val = GetAsFloat();
                    break;
                case EValue.Int:
                    val = GetAsInt();
                    break;
                case EValue.Long:
                    val = GetAsLong();
                    break;
                case EValue.Short:
                    val = GetAsShort();
                    break;
                case EValue.UChar:
                    val = GetAsUChar();
                    break;
                case EValue.UInt:
                    val = GetAsUInt();
                    break;
                case EValue.ULong:
                    val = GetAsULong();
                    break;
                case EValue.UShort:
                    val = GetAsUShort();
                    break;
                case EValue.BinaryData:
                    uint dataSize = this.dataSize;
                    byte[] data = new byte[dataSize];
                    // The result is a copy, so changing the returned array leaves the frame
                    // unchanged.
                    for (uint i = 0; i < dataSize; ++i)
                        data[i] = bufferPtr[dataPtrIndex + i];
                    val = data;
                    break;
                default:
                    break;
            }

            return val;
        }

        public string GetAsString()
        {
            // Returned unchanged for any type with no case below.
            string retStr = "UnKnown";

            switch (typeValue)
            {

                case EValue.CharString:
                    // Unlike GetAsObject, this decodes the whole payload including the terminator
                    // and relies on Replace to remove it.
                    retStr = System.Text.Encoding.UTF8.GetString(m_pBuffer, (int)Frame.headerSize, m_pBuffer.Length - (int)Frame.headerSize).Replace("\0", string.Empty);
                    break;
                case EValue.Bool:
                    retStr = GetAsBool().ToString();
                    break;
                case EValue.Char:
                    retStr = GetAsChar().ToString();
                    break;
                case EValue.Double:
                    retStr = GetAsDouble().ToString();
                    break;
                case EValue.Float:
                    retStr = GetAsFloat().ToString();
                    break;
                case EValue.Int:
                    retStr = GetAsInt().ToString();
                    break;
                case EValue.Long:
                    retStr = GetAsLong().ToString();
                    break;
                case EValue.Short:
                    retStr = GetAsShort().ToString();
                    break;
                case EValue.UChar:
                    retStr = GetAsUChar().ToString();
                    break;
                case EValue.UInt:
                    retStr = GetAsUInt().ToString();
                    break;
                case EValue.ULong:
                    retStr = GetAsULong().ToString();
                    break;
                case EValue.UShort:
                    retStr = GetAsUShort().ToString();
                    break;
                case EValue.BinaryData:
                    retStr = String.Empty;
                    uint dataSize = this.dataSize;
                    // Each byte prints as 0xNN followed by a space, so a non-empty result ends
                    // with a space.
                    for (uint i = 0; i < dataSize; ++i) retStr += String.Format("0x{0:X2} ", bufferPtr[dataPtrIndex + i]);
                    break;
                default:
                    break;
            }

            return retStr;
        }

        public bool GetAsBool()
        {
            // Any non-zero byte counts as true.
            return (m_pBuffer[4] > 0) ? true : false;
        }

        public char GetAsChar()
        {
            return (char)m_pBuffer[4];
        }

        public byte GetAsUChar()
        {
            return m_pBuffer[4];
        }

        public short GetAsShort()
        {
            // Reads from dataPtrIndex: byte 4 in a header-only frame, or byte 9 once a payload
            // exists.
            return BitConverter.ToInt16(m_pBuffer, (int)dataPtrIndex);
        }

        public ushort GetAsUShort()
        {
            return BitConverter.ToUInt16(m_pBuffer, (int)dataPtrIndex);
        }

        public int GetAsInt()
        {
            return BitConverter.ToInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public uint GetAsUInt()
        {
            return BitConverter.ToUInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public long GetAsLong()
        {
            // Reads only the 4 bytes that SetAsLong stores and sign-extends them to long.
            return BitConverter.ToInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public ulong GetAsULong()
        {
            // The 4 bytes are read unsigned and widened, so the result never exceeds
            // uint.MaxValue.
            return BitConverter.ToUInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public float GetAsFloat()
        {
            return BitConverter.ToSingle(m_pBuffer, (int)dataPtrIndex);
        }

        public double GetAsDouble()
        {
            // Only a Double frame has the 8-byte payload this reads; any other type gives 0.
            if (typeValue == EValue.Double)
                return BitConverter.ToDouble(m_pBuffer, (int)Frame.headerSize);

            return 0;
        }

        public void Reset()
        {
            // Clears scope, type and ID; the checksum of all-zero bytes is 0.
            reset_buffer(Frame.headerSize);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        /// <summary>
        /// Zeroes the frame at the given length. A same-size array is cleared in place and keeps
        /// its identity; otherwise a new array replaces it. The checksum is left to the caller.
        /// </summary>
        private byte[] reset_buffer(uint size)
        {
            if (size == m_pBuffer.Length)
            {
                for (uint i = 0; i < size; ++i)
                {
                    m_pBuffer[i] = 0;
                }
                return m_pBuffer;
            }

            // Sizes below the header are raised to 9 bytes.
            if (size < Frame.headerSize)
                size = Frame.headerSize;

            m_pBuffer = new byte[size];
            for (uint i = 0; i < size; ++i)
            {
                m_pBuffer[i] = 0;
            }

            // Writes the payload length little-endian; for example, size 13 gives length 4,
            // written as 04 00 00 00.
            if (size > Frame.headerSize)
            {
                uint dataSize = size - Frame.headerSize;
                m_pBuffer[4] = (byte)(dataSize & 0xFF);
                m_pBuffer[5] = (byte)(dataSize >> 8);
                m_pBuffer[6] = (byte)(dataSize >> 16);
                m_pBuffer[7] = (byte)(dataSize >> 24);
            }

            return m_pBuffer;
        }

        private byte[] adjust_buffer(uint size)
        {
            // A matching length returns at once without clearing, so bytes 4–8 and any payload
            // stay as they were.
            if (size == m_pBuffer.Length)
                return m_pBuffer;

            // Bytes 0–3 hold scope, type and parameter ID, which must survive reset_buffer's
            // clearing.
            byte[] temp = new byte[4];
            temp[0] = m_pBuffer[0];
            temp[1] = m_pBuffer[1];
            temp[2] = m_pBuffer[2];
            temp[3] = m_pBuffer[3];

            reset_buffer(size);

            // The checksum is not refreshed here; every caller updates byte 8 afterwards.
            m_pBuffer[0] = temp[0];
            m_pBuffer[1] = temp[1];
            m_pBuffer[2] = temp[2];
            m_pBuffer[3] = temp[3];
            
            return m_pBuffer;
        }

        private bool reinterpret_frame()
        {
            // Inline types are already complete in the 9-byte header.
            if (isSmall)
                return true;

            uint dataSize = GetDataSize(m_pBuffer[4], m_pBuffer[5], m_pBuffer[6], m_pBuffer[7]);

            // reset_buffer rewrites bytes 4–7 from this length, so the checksum is recomputed
            // afterwards. A length of 0 leaves the array at 9 bytes.
            adjust_buffer(Frame.headerSize + dataSize);
            m_pBuffer[8] = GetChk(m_pBuffer);

            return true;
        }

    }
}
