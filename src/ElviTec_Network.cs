using UnityEngine;
using System.Text;

using System;
using System.Net.Sockets;

#region ElviTec
internal class STChargeFailAsk : t_hdr			//결제 오류 보고
{
	public STChargeFailAsk()
	{
		nCode = ElviTec_Network.PTC_CHARGE_FAIL_ASK;
		nPacketLength = 32;
	}
	
	/// <summary>
	/// The frame layout is length, code, type, index and chargetype as 4-byte fields at offsets
	/// 0-16, then 12 bytes of reserved text at offset 20.
	/// </summary>
	public byte[]	SetData( int type, int index, int chargetype, string reserved )
	{
		// The buffer is one byte longer than nPacketLength so the 0x17 terminator can go at index
		// nPacketLength, after the 32 payload bytes. The frame sent is 33 bytes.
		byte[] data = new byte[nPacketLength+1];
		byte[] byByteOfPacketLength = new byte[4];		byByteOfPacketLength		= ElviTec_Network.getByte4( nPacketLength );
		byte[] byByteOfCode = new byte[4];				byByteOfCode				= ElviTec_Network.getByte4( nCode );
		byte[] byByteOfType = new byte[4];				byByteOfType				= ElviTec_Network.getByte4( type );
		byte[] byByteOfIndex = new byte[4];				byByteOfIndex				= ElviTec_Network.getByte4( index );
		byte[] byByteOfChargeType = new byte[4];		byByteOfChargeType			= ElviTec_Network.getByte4( chargetype );
		// Characters outside ASCII are encoded by ASCIIEncoding as substitute bytes, so non-ASCII
		// reserved text does not reach the server as written.
		byte[] byByteOfReseved = new byte[12];			byByteOfReseved				= new ASCIIEncoding().GetBytes( reserved );
		
		
		Buffer.BlockCopy( byByteOfPacketLength, 0, data, 0, 4 );
		Buffer.BlockCopy( byByteOfCode, 0, data, 4, 4 );
		Buffer.BlockCopy( byByteOfType, 0, data, 8, 4 );
		Buffer.BlockCopy( byByteOfIndex, 0, data, 12, 4 );
		Buffer.BlockCopy( byByteOfChargeType, 0, data, 16, 4 );
		// Only the first 12 bytes of the ASCII text are copied. A shorter string leaves the rest
		// of bytes 20-31 as zero, and an empty string writes nothing there.
		Buffer.BlockCopy( byByteOfReseved, 0, data, 20, Math.Min( byByteOfReseved.Length, 12 ) );
		
		data[nPacketLength] = 0x17;
		
		return data;
	}

};

internal class STGiftboxListAsk : t_hdr		// 선물함 리스트 요청 
{
	public STGiftboxListAsk()
	{
		nCode = ElviTec_Network.PTC_GIFTBOX_LIST_ASK;
		nPacketLength = 12;
	}
	
	/// <summary>
	/// The frame is 13 bytes: the length field holding 12, the code, the count, and then the
	/// terminator.
	/// </summary>
	public byte[]	SetData( int count )
	{
		byte[] data = new byte[nPacketLength+1];
		byte[] byByteOfPacketLength = new byte[4];	byByteOfPacketLength		= ElviTec_Network.getByte4( nPacketLength );
		byte[] byByteOfCode = new byte[4];			byByteOfCode				= ElviTec_Network.getByte4( nCode );
		byte[] byByteOfCount = new byte[4];     	byByteOfCount 				= ElviTec_Network.getByte4( count );
		
		Buffer.BlockCopy( byByteOfPacketLength, 0, data, 0, 4 );
		Buffer.BlockCopy( byByteOfCode, 0, data, 4, 4 );
		Buffer.BlockCopy( byByteOfCount, 0, data, 8, 4 );
		
		data[nPacketLength] = 0x17;
		
		return data;
	}
};

internal class STGiftBoxNode					// Node 
{
	public int		nSEQ;					// 순번 
	public string 	szSendDate;				// 보낸날짜
	public string 	szMessage;				// 게시판 내용 
};
	
internal class STGiftboxList : STResult	// 선물함 리스트 응답 
{
	public int nTotalCount;	// 전체 갯수 
	public int nCount; 		// response 갯수 	
	public STGiftBoxNode node = new STGiftBoxNode();
	
	public STGiftboxList()
	{
		nCode = ElviTec_Network.PTS_GIFTBOX_LIST;
		nPacketLength = 800;
	}
	
	/// <summary>
	/// The reader expects at least 292 bytes: a 20-byte header and counts, then one node made of
	/// seq (4), date (12) and message (256). Only a single node is read here, even when nCount is
	/// larger.
	/// </summary>
	public void SetData(byte[] data)
	{
		byte[] nPacketLengthOfData = new byte[4];
		Buffer.BlockCopy( data, 0, nPacketLengthOfData, 0, 4 );
		// This replaces the 800 set in the constructor with the length the server sends.
		nPacketLength = BitConverter.ToInt32(nPacketLengthOfData, 0);
		
		byte[] nCodeOfData = new byte[4];
		Buffer.BlockCopy( data, 4, nCodeOfData, 0, 4 ); 	
		nCode = BitConverter.ToInt32(nCodeOfData, 0);
		
		byte[] nResultOfData = new byte[4];
		Buffer.BlockCopy( data, 8, nResultOfData, 0, 4 );
		nResult = BitConverter.ToInt32(nResultOfData, 0);
		
		byte[] nTotalCountOfData = new byte[4];
		Buffer.BlockCopy( data, 12, nTotalCountOfData, 0, 4 );
		nTotalCount = BitConverter.ToInt32(nTotalCountOfData, 0);	
		
		byte[] nCountOfData = new byte[4];
		Buffer.BlockCopy( data, 16, nCountOfData, 0, 4 );
		nCount = BitConverter.ToInt32(nCountOfData, 0);
		
		byte[] nSEQOfData = new byte[4];
		Buffer.BlockCopy( data, 20, nSEQOfData, 0, 4 );
		node.nSEQ = BitConverter.ToInt32(nSEQOfData, 0);
		
		byte[] szSendDateOfData = new byte[12];
		Buffer.BlockCopy( data, 24, szSendDateOfData, 0, 12);
		
		Encoding enc = Encoding.ASCII;			
		// The fixed-width fields are decoded in full, so any trailing zero padding stays in the
		// string as '\0' characters.
		node.szSendDate = enc.GetString(szSendDateOfData);
		
		byte[] szMessageOfData = new byte[256];		
		Buffer.BlockCopy( data, 36, szMessageOfData, 0, 256 );
		
		enc = Encoding.ASCII;			
		node.szMessage = enc.GetString(szMessageOfData);
	}	
};

internal class STGiftboxReceiveAsk : t_hdr	// 선물수령 요청 
{
	public STGiftboxReceiveAsk()
	{
		nCode = ElviTec_Network.PTC_GIFTBOX_RECEIVE_ASK;
		nPacketLength = 12;
	}
	
	/// <summary>
	/// seq is expected to match nSEQ from a gift box list entry.
	/// </summary>
	public byte[]	SetData( int seq )
	{	
		byte[] data = new byte[nPacketLength+1];
		byte[] byByteOfPacketLength = new byte[4];	byByteOfPacketLength		= ElviTec_Network.getByte4( nPacketLength );
		byte[] byByteOfCode = new byte[4];			byByteOfCode				= ElviTec_Network.getByte4( nCode );
		byte[] byByteOfSeq = new byte[4];     		byByteOfSeq 				= ElviTec_Network.getByte4( seq );
		
		Buffer.BlockCopy( byByteOfPacketLength, 0, data, 0, 4 );
		Buffer.BlockCopy( byByteOfCode, 0, data, 4, 4 );
		Buffer.BlockCopy( byByteOfSeq, 0, data, 8, 4 );
		
		data[nPacketLength] = 0x17;
		
		return data;
	}
};	

internal class STGiftboxReceive : STResult
{
	public int	nSEQ;
	public int	nItem;
	public int	nCount;
	public string	 szOption;

	public STGiftboxReceive()
	{
		nCode = ElviTec_Network.PTS_GIFTBOX_RECEIVE;
		nPacketLength = 152;
	}	
	
	/// <summary>
	/// The payload is 12 header bytes, then seq, item and count, then 128 bytes of option text,
	/// which makes 152 bytes. data must hold at least that much, or BlockCopy throws.
	/// </summary>
	public void SetData(byte[] data)
	{
		byte[] nPacketLengthOfData = new byte[4];
		Buffer.BlockCopy( data, 0, nPacketLengthOfData, 0, 4 );
		nPacketLength = BitConverter.ToInt32(nPacketLengthOfData, 0);
		
		byte[] nCodeOfData = new byte[4];
		Buffer.BlockCopy( data, 4, nCodeOfData, 0, 4 ); 	
		nCode = BitConverter.ToInt32(nCodeOfData, 0);
		
		byte[] nResultOfData = new byte[4];
		Buffer.BlockCopy( data, 8, nResultOfData, 0, 4 );
		nResult = BitConverter.ToInt32(nResultOfData, 0);
		
		byte[] nSEQOfData = new byte[4];
		Buffer.BlockCopy( data, 12, nSEQOfData, 0, 4 );
		nSEQ = BitConverter.ToInt32(nSEQOfData, 0);
		
		byte[] nItemOfData = new byte[4];
		Buffer.BlockCopy( data, 16, nItemOfData, 0, 4 );
		nItem = BitConverter.ToInt32(nItemOfData, 0);
		
		byte[] nCountOfData = new byte[4];
		Buffer.BlockCopy( data, 20, nCountOfData, 0, 4 );
		nCount = BitConverter.ToInt32(nCountOfData, 0);
		
		byte[] szOptionOfData = new byte[128];
		Buffer.BlockCopy( data, 24, szOptionOfData, 0, 128);
		
		Encoding enc = Encoding.ASCII;			
		// As in the gift list, the zero padding of the 128-byte field stays in szOption.
		szOption = enc.GetString(szOptionOfData);
	}
};

internal class STEchoTest : t_hdr		//echo 
{
	public STEchoTest()
	{
		nCode = ElviTec_Network.PTC_ECHO_TEST;
		nPacketLength = 8;
	}
	
	/// <summary>
	/// This frame has no payload. It is only the length field holding 8 and the code, followed by
	/// 0x17, for 9 bytes in total.
	/// </summary>
	public byte[]	SetData()
	{
		byte[] data = new byte[nPacketLength+1];
		byte[] byByteOfPacketLength = new byte[4];	byByteOfPacketLength		= ElviTec_Network.getByte4( nPacketLength );
		byte[] byByteOfCode = new byte[4];			byByteOfCode				= ElviTec_Network.getByte4( nCode );
		
		Buffer.BlockCopy( byByteOfPacketLength, 0, data, 0, 4 );
		Buffer.BlockCopy( byByteOfCode, 0, data, 4, 4 );
		
		data[nPacketLength] = 0x17;
		
		return data;
	}	
};
#endregion // ElviTec
