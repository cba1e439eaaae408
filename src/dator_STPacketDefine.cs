/*
 * Defines fixed-layout binary packets exchanged with a server. Each class fixes its code and
 * expected length. The Ask classes serialise request fields into a new byte array, and the other
 * classes parse a received byte array into public fields. Every packet starts with a 4-byte length
 * at offset 0 and a 4-byte code at offset 4, and responses add a 4-byte result at offset 8.
 * Requests write integers through ElviTec_Network.getByte4 and strings as ASCII at fixed offsets.
 * Responses read integers with BitConverter.ToInt32, which uses the machine's byte order.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared header. For requests, nPacketLength counts the body only; the extra byte 23 appended by
/// SetData lies outside it.
/// </summary>
internal class t_hdr
{
	public int nPacketLength;

	public int nCode;
}
/// <summary>
/// Adds the result code that every response carries at offset 8.
/// </summary>
internal class STResult : t_hdr
{
	public int nResult;
}
internal class STServerConnectAsk : t_hdr
{
	public STServerConnectAsk()
	{
		nCode = ElviTec_Network.PTC_SERVER_CONNECT_ASK;
		// 84 = 8 header bytes + 20 for gameid + four 4-byte ints + 20 for min + 20 for nick.
		nPacketLength = 84;
	}

	public byte[] SetData(string gameid, int ver, int type, int apptype, int access, string min, string nick)
	{
		// Sized one byte past the length to hold the trailing 23. Bytes not written stay zero,
		// which pads any shorter string out to its slot.
		byte[] array = new byte[nPacketLength + 1];
		byte[] array2 = new byte[4];
		array2 = ElviTec_Network.getByte4(nPacketLength);
		byte[] array3 = new byte[4];
		array3 = ElviTec_Network.getByte4(nCode);
		byte[] array4 = new byte[20];
		ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
		// GetBytes returns an array sized to the string, replacing the 20-byte allocation above.
		// The copy at offset 8 uses that real length, so gameid must fit its 20-byte slot. The
		// same applies to min and nick.
		array4 = aSCIIEncoding.GetBytes(gameid);
		byte[] array5 = new byte[4];
		array5 = ElviTec_Network.getByte4(ver);
		byte[] array6 = new byte[4];
		array6 = ElviTec_Network.getByte4(type);
		byte[] array7 = new byte[4];
		array7 = ElviTec_Network.getByte4(apptype);
		byte[] array8 = new byte[4];
		array8 = ElviTec_Network.getByte4(access);
		byte[] array9 = new byte[20];
		array9 = aSCIIEncoding.GetBytes(min);
		byte[] array10 = new byte[20];
		array10 = aSCIIEncoding.GetBytes(nick);
		Buffer.BlockCopy(array2, 0, array, 0, 4);
		Buffer.BlockCopy(array3, 0, array, 4, 4);
		Buffer.BlockCopy(array4, 0, array, 8, array4.Length);
		Buffer.BlockCopy(array5, 0, array, 28, 4);
		Buffer.BlockCopy(array6, 0, array, 32, 4);
		Buffer.BlockCopy(array7, 0, array, 36, 4);
		Buffer.BlockCopy(array8, 0, array, 40, 4);
		Buffer.BlockCopy(array9, 0, array, 44, array9.Length);
		Buffer.BlockCopy(array10, 0, array, 64, array10.Length);
		// Placed at index nPacketLength, immediately after the last counted byte.
		array[nPacketLength] = 23;
		return array;
	}
}
internal class STServerConnect : STResult
{
	public int nUserSEQ;

	public string szMDN;

	public STServerConnect()
	{
		nCode = ElviTec_Network.PTS_SERVER_CONNECT;
		// SetData reads the length at offset 0, the code at 4, the result at 8, nUserSEQ at 12 and
		// a 20-byte ASCII MDN at 16, so data must hold at least 36 bytes.
		nPacketLength = 32;
	}

	public void SetData(byte[] data)
	{
		byte[] array = new byte[4];
		Buffer.BlockCopy(data, 0, array, 0, 4);
		// Replaces the length and code preset by the constructor with the received values.
		nPacketLength = BitConverter.ToInt32(array, 0);
		byte[] array2 = new byte[4];
		Buffer.BlockCopy(data, 4, array2, 0, 4);
		nCode = BitConverter.ToInt32(array2, 0);
		byte[] array3 = new byte[4];
		Buffer.BlockCopy(data, 8, array3, 0, 4);
		nResult = BitConverter.ToInt32(array3, 0);
		byte[] array4 = new byte[4];
		Buffer.BlockCopy(data, 12, array4, 0, 4);
		nUserSEQ = BitConverter.ToInt32(array4, 0);
		byte[] array5 = new byte[20];
		Buffer.BlockCopy(data, 16, array5, 0, 20);
		Encoding aSCII = Encoding.ASCII;
		// GetString keeps the zero padding, so szMDN always has 20 characters, including any
		// trailing '\0' characters.
		szMDN = aSCII.GetString(array5);
	}
}
internal class STServerConnect2Ask : t_hdr
{
	public STServerConnect2Ask()
	{
		nCode = ElviTec_Network.PTC_SERVER_CONNECT2_ASK;
		// 104 = the 84-byte connect request plus one more 20-byte string. mdn takes offset 64, and
		// nick moves to offset 84.
		nPacketLength = 104;
	}

	public byte[] SetData(string gameid, int ver, int type, int apptype, int access, string min, string mdn, string nick)
	{
		byte[] array = new byte[nPacketLength + 1];
		byte[] array2 = new byte[4];
		array2 = ElviTec_Network.getByte4(nPacketLength);
		byte[] array3 = new byte[4];
		array3 = ElviTec_Network.getByte4(nCode);
		byte[] array4 = new byte[20];
		ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
		array4 = aSCIIEncoding.GetBytes(gameid);
		byte[] array5 = new byte[4];
		array5 = ElviTec_Network.getByte4(ver);
		byte[] array6 = new byte[4];
		array6 = ElviTec_Network.getByte4(type);
		byte[] array7 = new byte[4];
		array7 = ElviTec_Network.getByte4(apptype);
		byte[] array8 = new byte[4];
		array8 = ElviTec_Network.getByte4(access);
		byte[] array9 = new byte[20];
		array9 = aSCIIEncoding.GetBytes(min);
		byte[] array10 = new byte[20];
		array10 = aSCIIEncoding.GetBytes(mdn);
		byte[] array11 = new byte[20];
		array11 = aSCIIEncoding.GetBytes(nick);
		Buffer.BlockCopy(array2, 0, array, 0, 4);
		Buffer.BlockCopy(array3, 0, array, 4, 4);
		Buffer.BlockCopy(array4, 0, array, 8, array4.Length);
		Buffer.BlockCopy(array5, 0, array, 28, 4);
		Buffer.BlockCopy(array6, 0, array, 32, 4);
		Buffer.BlockCopy(array7, 0, array, 36, 4);
		Buffer.BlockCopy(array8, 0, array, 40, 4);
		Buffer.BlockCopy(array9, 0, array, 44, array9.Length);
		Buffer.BlockCopy(array10, 0, array, 64, array10.Length);
		Buffer.BlockCopy(array11, 0, array, 84, array11.Length);
		array[nPacketLength] = 23;
		return array;
	}
}
internal class STServerConnect2 : STResult
{
	public int nUserSEQ;

	public string szMDN;

	public STServerConnect2()
	{
		nCode = ElviTec_Network.PTS_SERVER_CONNECT2;
		nPacketLength = 32;
	}

	/// <summary>
	/// Same layout as STServerConnect.SetData: result at 8, nUserSEQ at 12, and a 20-byte MDN at
	/// 16.
	/// </summary>
	public void SetData(byte[] data)
	{
		byte[] array = new byte[4];
		Buffer.BlockCopy(data, 0, array, 0, 4);
		nPacketLength = BitConverter.ToInt32(array, 0);
		byte[] array2 = new byte[4];
		Buffer.BlockCopy(data, 4, array2, 0, 4);
		nCode = BitConverter.ToInt32(array2, 0);
		byte[] array3 = new byte[4];
		Buffer.BlockCopy(data, 8, array3, 0, 4);
		nResult = BitConverter.ToInt32(array3, 0);
		byte[] array4 = new byte[4];
		Buffer.BlockCopy(data, 12, array4, 0, 4);
		nUserSEQ = BitConverter.ToInt32(array4, 0);
		byte[] array5 = new byte[20];
		Buffer.BlockCopy(data, 16, array5, 0, 20);
		Encoding aSCII = Encoding.ASCII;
		szMDN = aSCII.GetString(array5);
	}
}
internal class STMessageAsk : t_hdr
{
	public STMessageAsk()
	{
		nCode = ElviTec_Network.PTC_MESSAGE_ASK;
		// 12 = the 8-byte header + the 4-byte locate value at offset 8.
		nPacketLength = 12;
	}

	public byte[] SetData(int locate)
	{
		byte[] array = new byte[nPacketLength + 1];
		byte[] array2 = new byte[4];
		array2 = ElviTec_Network.getByte4(nPacketLength);
		byte[] array3 = new byte[4];
		array3 = ElviTec_Network.getByte4(nCode);
		byte[] array4 = new byte[4];
		array4 = ElviTec_Network.getByte4(locate);
		Buffer.BlockCopy(array2, 0, array, 0, 4);
		Buffer.BlockCopy(array3, 0, array, 4, 4);
		Buffer.BlockCopy(array4, 0, array, 8, 4);
		array[nPacketLength] = 23;
		return array;
	}
}
internal class STMessage : STResult
{
	public int nMsgType;

	public string szMessage;

	public STMessage()
	{
		nCode = ElviTec_Network.PTS_MESSAGE;
		// 532 = 16 bytes of header, result and nMsgType, plus a 516-byte text block at offset 16.
		nPacketLength = 532;
	}

	public void SetData(byte[] data)
	{
		byte[] array = new byte[4];
		Buffer.BlockCopy(data, 0, array, 0, 4);
		nPacketLength = BitConverter.ToInt32(array, 0);
		byte[] array2 = new byte[4];
		Buffer.BlockCopy(data, 4, array2, 0, 4);
		nCode = BitConverter.ToInt32(array2, 0);
		byte[] array3 = new byte[4];
		Buffer.BlockCopy(data, 8, array3, 0, 4);
		nResult = BitConverter.ToInt32(array3, 0);
		byte[] array4 = new byte[4];
		Buffer.BlockCopy(data, 12, array4, 0, 4);
		nMsgType = BitConverter.ToInt32(array4, 0);
		byte[] array5 = new byte[516];
		// The 516 bytes are converted from code page 51949 to UTF-8 and then decoded, so zero
		// padding remains as '\0' characters in szMessage. If the encoding is unavailable or
		// conversion throws, the error is only logged, and szMessage keeps its previous value,
		// which is null on a fresh object.
		Buffer.BlockCopy(data, 16, array5, 0, 516);
		Debug.Log(" Encoding.... 51949 before ");
		try
		{
			Encoding encoding = Encoding.GetEncoding(51949);
			Debug.Log(" Encoding.... 51949 after ");
			Encoding uTF = Encoding.UTF8;
			byte[] bytes = Encoding.Convert(encoding, uTF, array5);
			szMessage = Encoding.UTF8.GetString(bytes);
		}
		catch
		{
			Debug.Log("------------------------ What Problem in Encoding... ------------------------------");
		}
	}
}
internal class STSMSReceiveAsk : t_hdr
{
	public STSMSReceiveAsk()
	{
		nCode = ElviTec_Network.PTC_SMS_RECEIVE_ASK;
		// 8 = header only; this request has no body.
		nPacketLength = 8;
	}

	public byte[] SetData()
	{
		byte[] array = new byte[nPacketLength + 1];
		byte[] array2 = new byte[4];
		array2 = ElviTec_Network.getByte4(nPacketLength);
		byte[] array3 = new byte[4];
		array3 = ElviTec_Network.getByte4(nCode);
		Buffer.BlockCopy(array2, 0, array, 0, 4);
		Buffer.BlockCopy(array3, 0, array, 4, 4);
		array[nPacketLength] = 23;
		return array;
	}
}
internal class STSMSReceive : STResult
{
	public STSMSReceive()
	{
		nCode = ElviTec_Network.PTS_SMS_RECEIVE;
		// 12 = header plus result, the only three fields SetData reads.
		nPacketLength = 12;
	}

	public void SetData(byte[] data)
	{
		byte[] array = new byte[4];
		Buffer.BlockCopy(data, 0, array, 0, 4);
		nPacketLength = BitConverter.ToInt32(array, 0);
		byte[] array2 = new byte[4];
		Buffer.BlockCopy(data, 4, array2, 0, 4);
		nCode = BitConverter.ToInt32(array2, 0);
		byte[] array3 = new byte[4];
		Buffer.BlockCopy(data, 8, array3, 0, 4);
		nResult = BitConverter.ToInt32(array3, 0);
	}
}
internal class STPreChargeAsk : t_hdr
{
	public STPreChargeAsk()
	{
		nCode = ElviTec_Network.PTC_PRE_CHARGE_ASK;
		// 20 = header plus type, index and chargetype at offsets 8, 12 and 16.
		nPacketLength = 20;
	}

	public byte[] SetData(int type, int index, int chargetype)
	{
		byte[] array = new byte[nPacketLength + 1];
		byte[] array2 = new byte[4];
		array2 = ElviTec_Network.getByte4(nPacketLength);
		byte[] array3 = new byte[4];
		array3 = ElviTec_Network.getByte4(nCode);
		byte[] array4 = new byte[4];
		array4 = ElviTec_Network.getByte4(type);
		byte[] array5 = new byte[4];
		array5 = ElviTec_Network.getByte4(index);
		byte[] array6 = new byte[4];
		array6 = ElviTec_Network.getByte4(chargetype);
		Buffer.BlockCopy(array2, 0, array, 0, 4);
		Buffer.BlockCopy(array3, 0, array, 4, 4);
		Buffer.BlockCopy(array4, 0, array, 8, 4);
		Buffer.BlockCopy(array5, 0, array, 12, 4);
		Buffer.BlockCopy(array6, 0, array, 16, 4);
		array[nPacketLength] = 23;
		return array;
	}
}
internal class STPreCharge : STResult
{
	public int nType;

	public int nIndex;

	public int nChargeType;

	public int nChargeCode1;

	public int nChargeCode2;

	public int nLimitAmount;

	public STPreCharge()
	{
		nCode = ElviTec_Network.PTS_PRE_CHARGE;
		// 36 = header, result, and six ints at offsets 12 through 32, so data must hold at least
		// 36 bytes.
		nPacketLength = 36;
	}

	public void SetData(byte[] data)
	{
		byte[] array = new byte[4];
		Buffer.BlockCopy(data, 0, array, 0, 4);
		nPacketLength = BitConverter.ToInt32(array, 0);
		byte[] array2 = new byte[4];
		Buffer.BlockCopy(data, 4, array2, 0, 4);
		nCode = BitConverter.ToInt32(array2, 0);
		byte[] array3 = new byte[4];
		Buffer.BlockCopy(data, 8, array3, 0, 4);
		nResult = BitConverter.ToInt32(array3, 0);
		byte[] array4 = new byte[4];
		Buffer.BlockCopy(data, 12, array4, 0, 4);
		nType = BitConverter.ToInt32(array4, 0);
		byte[] array5 = new byte[4];
		Buffer.BlockCopy(data, 16, array5, 0, 4);
		nIndex = BitConverter.ToInt32(array5, 0);
		byte[] array6 = new byte[4];
		Buffer.BlockCopy(data, 20, array6, 0, 4);
		nChargeType = BitConverter.ToInt32(array6, 0);
		byte[] array7 = new byte[4];
		Buffer.BlockCopy(data, 24, array7, 0, 4);
		nChargeCode1 = BitConverter.ToInt32(array7, 0);
		byte[] array8 = new byte[4];
		Buffer.BlockCopy(data, 28, array8, 0, 4);
		nChargeCode2 = BitConverter.ToInt32(array8, 0);
		byte[] array9 = new byte[4];
		Buffer.BlockCopy(data, 32, array9, 0, 4);
		nLimitAmount = BitConverter.ToInt32(array9, 0);
	}
}
internal class STChargeAsk : t_hdr
{
	public STChargeAsk()
	{
		nCode = ElviTec_Network.PTC_CHARGE_ASK;
		// 536 = 24 bytes for the header and four ints, plus a 512-byte block at offset 24.
		nPacketLength = 536;
	}

	public byte[] SetData(int type, int index, int chargetype, int userhistorysize)
	{
		byte[] array = new byte[nPacketLength + 1];
		byte[] array2 = new byte[4];
		array2 = ElviTec_Network.getByte4(nPacketLength);
		byte[] array3 = new byte[4];
		array3 = ElviTec_Network.getByte4(nCode);
		byte[] array4 = new byte[4];
		array4 = ElviTec_Network.getByte4(type);
		byte[] array5 = new byte[4];
		array5 = ElviTec_Network.getByte4(index);
		byte[] array6 = new byte[4];
		array6 = ElviTec_Network.getByte4(chargetype);
		byte[] array7 = new byte[4];
		array7 = ElviTec_Network.getByte4(userhistorysize);
		// Copied in as all zeros. userhistorysize goes to offset 20, but nothing is written into
		// this block.
		byte[] array8 = new byte[512];
		Buffer.BlockCopy(array2, 0, array, 0, 4);
		Buffer.BlockCopy(array3, 0, array, 4, 4);
		Buffer.BlockCopy(array4, 0, array, 8, 4);
		Buffer.BlockCopy(array5, 0, array, 12, 4);
		Buffer.BlockCopy(array6, 0, array, 16, 4);
		Buffer.BlockCopy(array7, 0, array, 20, 4);
		Buffer.BlockCopy(array8, 0, array, 24, 512);
		array[nPacketLength] = 23;
		return array;
	}
}
internal class STCharge : STResult
{
	public int nType;

	public int nIndex;

	public int nChargeType;

	public int nLimitAmount;

	public STCharge()
	{
		nCode = ElviTec_Network.PTS_CHARGE;
		// The preset length is 92, but SetData reads only the first 28 bytes: header, result,
		// nType, nIndex, nChargeType and nLimitAmount.
		nPacketLength = 92;
	}

	public void SetData(byte[] data)
	{
		byte[] array = new byte[4];
		Buffer.BlockCopy(data, 0, array, 0, 4);
		nPacketLength = BitConverter.ToInt32(array, 0);
		byte[] array2 = new byte[4];
		Buffer.BlockCopy(data, 4, array2, 0, 4);
		nCode = BitConverter.ToInt32(array2, 0);
		byte[] array3 = new byte[4];
		Buffer.BlockCopy(data, 8, array3, 0, 4);
		nResult = BitConverter.ToInt32(array3, 0);
		byte[] array4 = new byte[4];
		Buffer.BlockCopy(data, 12, array4, 0, 4);
		nType = BitConverter.ToInt32(array4, 0);
		byte[] array5 = new byte[4];
		Buffer.BlockCopy(data, 16, array5, 0, 4);
		nIndex = BitConverter.ToInt32(array5, 0);
		byte[] array6 = new byte[4];
		Buffer.BlockCopy(data, 20, array6, 0, 4);
		nChargeType = BitConverter.ToInt32(array6, 0);
		byte[] array7 = new byte[4];
		Buffer.BlockCopy(data, 24, array7, 0, 4);
		nLimitAmount = BitConverter.ToInt32(array7, 0);
	}
}
