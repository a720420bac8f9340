/*
 * Builds nine-byte gateway headers by hand and checks that Frame decodes them, refuses a bad
 * checksum and encodes the same bytes. A header packs a 4-bit scope, an 8-bit type split across
 * two bytes, a 20-bit parameter id, a little-endian 32-bit value and an XOR checksum. Further
 * facts cover string frames, whose header announces the full buffer size.
 */
using syvelin;
using syvelin.Eden;
using Xunit;

// The gateway frame, decoded from bytes made by hand and encoded back.
public class FrameTests
{
	static byte[] Header(byte scope, byte type, uint pid, uint value)
	{
		var b = new byte[9];
		// Scope fills the low four bits; the type's low four bits go in the high nibble.
		b[0] = (byte)(scope | (type & 0xF) << 4);
		// The type's high four bits and the id's low four bits share byte 1.
		b[1] = (byte)(type >> 4 | (pid & 0xF) << 4);
		b[2] = (byte)(pid >> 4);
		// Bits 12–19 of the id; anything above bit 19 is dropped. 1010017 fits, as 2^20 - 1 is
		// 1048575.
		b[3] = (byte)(pid >> 12);
		b[4] = (byte)value; b[5] = (byte)(value >> 8); b[6] = (byte)(value >> 16); b[7] = (byte)(value >> 24);
		// The XOR of the eight bytes before it.
		b[8] = (byte)(b[0] ^ b[1] ^ b[2] ^ b[3] ^ b[4] ^ b[5] ^ b[6] ^ b[7]);
		return b;
	}

	[Fact]
	public void DecodesAHandMadeHeaderAndEncodesTheSameBytes()
	{
		var bytes = Header((byte)EProtocolDataFrameScope.Response, (byte)EValue.UInt, 1010017, 123456);
		var frame = new Frame();
		// SetFromHeader returns 0 for a valid header.
		Assert.Equal(0, frame.SetFromHeader(bytes));
		Assert.True(frame.hasValidChk);
		Assert.Equal(EProtocolDataFrameScope.Response, frame.scope);
		Assert.Equal(EValue.UInt, frame.typeValue);
		Assert.Equal(1010017u, frame.parameterID);
		Assert.Equal(123456u, frame.GetAsUInt());

		var built = new Frame();
		built.SetFrameScope(EProtocolDataFrameScope.Response);
		built.SetParameterID(1010017u);
		built.SetAsUInt(123456);
		// The built buffer must match the hand-made bytes exactly.
		Assert.Equal(bytes, built.bufferPtr);
	}

	[Fact]
	public void AStringFrameCarriesItsLengthAndText()
	{
		var frame = new Frame();
		frame.SetParameterID(42u);
		frame.SetAsString("{\"id\":42}");
		Assert.False(frame.isSmall);
		Assert.Equal(Frame.headerSize + frame.dataSize, frame.bufferSize);
		Assert.Equal("{\"id\":42}", frame.GetAsObject());

		var header = new byte[9];
		System.Array.Copy(frame.bufferPtr, header, 9);
		var read = new Frame();
		Assert.Equal(0, read.SetFromHeader(header));
		// From its nine header bytes alone, the frame is expected to know the full size.
		Assert.Equal(frame.bufferSize, read.bufferSize);
	}

	[Fact]
	public void AWrongChecksumIsRefused()
	{
		var bytes = Header((byte)EProtocolDataFrameScope.Write, (byte)EValue.Float, 7, 0);
		// Flipping bits makes the checksum disagree; the expected result is 2, with hasValidChk
		// false.
		bytes[8] ^= 0x5A;
		var frame = new Frame();
		Assert.Equal(2, frame.SetFromHeader(bytes));
		Assert.False(frame.hasValidChk);
	}

	[Fact]
	public void AStringOrDoubleHeaderWithAWrongChecksumIsRefused()
	{
		foreach (var type in new[] { EValue.CharString, EValue.Double })
		{
			var bytes = Header((byte)EProtocolDataFrameScope.Write, (byte)type, 7, 4);
			bytes[8] ^= 0x5A;
			Assert.Equal(2, new Frame().SetFromHeader(bytes));
		}
	}
}
