/*
 * Builds and parses fixed-layout binary packets, and runs a blocking request/reply client over one
 * TCP socket held by a lazily created singleton. Request classes turn their fields into byte
 * arrays, with integers in the machine's byte order via BitConverter and text in ASCII.
 * ElviTec_Network writes each array to the stream, reads one framed reply, picks the reply class
 * by the code at offset 4, and passes the parsed fields to a handler. Some handlers send a
 * follow-up request from inside the current one: pre-charge leads to charge, and gift list leads
 * to gift receive. These chains share the socket and the gift fields.
 */
using UnityEngine;
using System.Text;

using System;
using System.Net.Sockets;

#region ElviTec
/// <summary>
/// Charge-failure report, 33 bytes on the wire: length 32 at 0, code 1007 at 4, type at 8, index at
/// 12, charge type at 16, reserved text at 20..31, then the terminator at 32.
/// </summary>
internal class STChargeFailAsk : t_hdr			//결제 오류 보고
{
	public STChargeFailAsk()
	{
		nCode = ElviTec_Network.PTC_CHARGE_FAIL_ASK;
		nPacketLength = 32;
	}
	
	public byte[]	SetData( int type, int index, int chargetype, string reserved )
	{
		// One extra byte past nPacketLength holds the terminator, which the length does not count.
		byte[] data = new byte[nPacketLength+1];
		byte[] byByteOfPacketLength = new byte[4];		byByteOfPacketLength		= ElviTec_Network.getByte4( nPacketLength );
		byte[] byByteOfCode = new byte[4];				byByteOfCode				= ElviTec_Network.getByte4( nCode );
		byte[] byByteOfType = new byte[4];				byByteOfType				= ElviTec_Network.getByte4( type );
		byte[] byByteOfIndex = new byte[4];				byByteOfIndex				= ElviTec_Network.getByte4( index );
		byte[] byByteOfChargeType = new byte[4];		byByteOfChargeType			= ElviTec_Network.getByte4( chargetype );
		// GetBytes throws on a null string, so callers must pass a string; SendPurchasePacket
		// swaps null for empty.
		byte[] byByteOfReseved = new byte[12];			byByteOfReseved				= new ASCIIEncoding().GetBytes( reserved );
		
		
		Buffer.BlockCopy( byByteOfPacketLength, 0, data, 0, 4 );
		Buffer.BlockCopy( byByteOfCode, 0, data, 4, 4 );
		Buffer.BlockCopy( byByteOfType, 0, data, 8, 4 );
		Buffer.BlockCopy( byByteOfIndex, 0, data, 12, 4 );
		Buffer.BlockCopy( byByteOfChargeType, 0, data, 16, 4 );
		// Reserved text longer than 12 bytes is cut to 12. Shorter text leaves the rest of the
		// slot zero, and empty text leaves all 12 zero.
		Buffer.BlockCopy( byByteOfReseved, 0, data, 20, Math.Min( byByteOfReseved.Length, 12 ) );
		
		data[nPacketLength] = 0x17;
		
		return data;
	}

};

/// <summary>
/// 13-byte frame: length 12, code 1008, and the number of list entries asked for at offset 8.
/// </summary>
internal class STGiftboxListAsk : t_hdr		// 선물함 리스트 요청 
{
	public STGiftboxListAsk()
	{
		nCode = ElviTec_Network.PTC_GIFTBOX_LIST_ASK;
		nPacketLength = 12;
	}
	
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

/// <summary>
/// One gift entry. STGiftboxList fills a single node from fixed offsets.
/// </summary>
internal class STGiftBoxNode					// Node 
{
	public int		nSEQ;					// 순번 
	public string 	szSendDate;				// 보낸날짜
	public string 	szMessage;				// 게시판 내용 
};
	
/// <summary>
/// Gift list reply. SetData reads bytes 0..291: header, result, total, count, then one node with a
/// 12-byte date and a 256-byte message.
/// </summary>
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
	/// Expects at least 292 bytes; ReadFrame pads every reply to 800 so a short frame still parses.
	/// Text fields keep their trailing zeros until CutText trims them.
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
		node.szSendDate = enc.GetString(szSendDateOfData);
		
		byte[] szMessageOfData = new byte[256];		
		Buffer.BlockCopy( data, 36, szMessageOfData, 0, 256 );
		
		enc = Encoding.ASCII;			
		node.szMessage = enc.GetString(szMessageOfData);
	}	
};

/// <summary>
/// 13-byte frame asking to receive the gift whose sequence number sits at offset 8.
/// </summary>
internal class STGiftboxReceiveAsk : t_hdr	// 선물수령 요청 
{
	public STGiftboxReceiveAsk()
	{
		nCode = ElviTec_Network.PTC_GIFTBOX_RECEIVE_ASK;
		nPacketLength = 12;
	}
	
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

/// <summary>
/// Gift receive reply. SetData reads bytes 0..151: header, result, sequence, item, count, and a
/// 128-byte option text at 24.
/// </summary>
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
	/// Example: a 152-byte frame with item 1 and count 50 at offsets 16 and 20 gives nItem 1 and
	/// nCount 50. The handler then adds 50 coins.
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
		szOption = enc.GetString(szOptionOfData);
	}
};

/// <summary>
/// 9-byte frame holding only the length 8 and code 1010.
/// </summary>
internal class STEchoTest : t_hdr		//echo 
{
	public STEchoTest()
	{
		nCode = ElviTec_Network.PTC_ECHO_TEST;
		nPacketLength = 8;
	}
	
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

/// <summary>
/// The game's client for its server: user connection, SMS user confirmation, notices, the report
/// of store purchases and the gift box. Plain singleton, not a scene object. Each request is sent
/// on the caller's thread and its reply is read at once (blocking, with a timeout) and handled on
/// that same thread, so alerts and saves run where the game runs.
/// Frames are the packets' own: length (4), code (4), fields, then the 0x17 terminator, which the
/// length does not count.
/// </summary>
public class ElviTec_Network
{
	// client -> server
	public const int PTC_SERVER_CONNECT_ASK		= 1001;
	public const int PTC_SERVER_CONNECT2_ASK	= 1002;
	public const int PTC_MESSAGE_ASK			= 1003;
	public const int PTC_SMS_RECEIVE_ASK		= 1004;
	public const int PTC_PRE_CHARGE_ASK			= 1005;
	public const int PTC_CHARGE_ASK				= 1006;
	public const int PTC_CHARGE_FAIL_ASK		= 1007;
	public const int PTC_GIFTBOX_LIST_ASK		= 1008;
	public const int PTC_GIFTBOX_RECEIVE_ASK	= 1009;
	public const int PTC_ECHO_TEST				= 1010;
	
	// server -> client
	public const int PTS_SERVER_CONNECT			= 2001;
	public const int PTS_SERVER_CONNECT2		= 2002;
	public const int PTS_MESSAGE				= 2003;
	public const int PTS_SMS_RECEIVE			= 2004;
	public const int PTS_PRE_CHARGE				= 2005;
	public const int PTS_CHARGE					= 2006;
	public const int PTS_GIFTBOX_LIST			= 2008;
	public const int PTS_GIFTBOX_RECEIVE		= 2009;
	
	/// <summary>
	/// The server's address and port: this machine unless a test or the start sets them.
	/// </summary>
	public static string	ServerAddress	= System.Net.IPAddress.Loopback.ToString();
	public static int		ServerPort		= 15000;
	
	private const string	GAME_ID				= "ninja";
	private const int		TIMEOUT_MS			= 3000;
	private const int		MAX_FRAME			= 64 * 1024;
	/// <summary>
	/// MAX_FRAME caps the buffer ReadFrame allocates from a length the server sends.
	/// </summary>
	private const int		MIN_FRAME_BUFFER	= 800;		// at least what any reply packet's SetData reads
	private const byte		TERMINATOR			= 0x17;
	
	private const int		RESULT_OK			= 0;
	private const int		MSG_TYPE_GIFT		= 1;		// the notice says gifts are waiting
	private const int		LOCATE_SHOP			= 0;		// where the notice is asked from
	private const int		GIFT_LIST_COUNT		= 1;		// STGiftboxList reads one node
	private const int		GIFT_COIN			= 1;
	private const int		GIFT_SHURIKEN		= 2;
	
	// TextDB ids. Buttons 610-615 are the ones EtceteraEventListener_iOS acts on.
	private const int		TEXT_NOTICE_OK		= 610;
	private const int		TEXT_GIFT_OK		= 611;
	private const int		TEXT_CONFIRM		= 612;
	private const int		TEXT_CONFIRM_LATER	= 613;
	private const int		TEXT_CONFIRM_END	= 614;
	private const int		TEXT_GIFTBOX		= 615;
	private const int		TEXT_CONFIRM_ASK	= 616;
	private const int		TEXT_CONFIRM_FAILED	= 617;
	private const int		TEXT_CONFIRM_DONE	= 618;
	private const int		TEXT_GIFTBOX_EMPTY	= 619;
	
	private static ElviTec_Network s_Instance = null;
	
	private TcpClient		m_Client = null;
	private NetworkStream	m_Stream = null;
	/// <summary>
	/// Set from the connect reply and only logged in this code.
	/// </summary>
	private int				m_UserSEQ = 0;
	/// <summary>
	/// Sequence of the gift last taken from a list. Send(PTC_GIFTBOX_RECEIVE_ASK) reuses it, and it
	/// is 0 before any list arrives.
	/// </summary>
	private int				m_GiftSEQ = 0;
	/// <summary>
	/// Gifts still waiting. Set from the list's total and lowered by one per received gift to
	/// decide whether the alert offers the gift box again.
	/// </summary>
	private int				m_GiftTotal = 0;
	/// <summary>
	/// Message of the listed gift. The receive alert prefers it over the reply's option text.
	/// </summary>
	private string			m_GiftMessage = string.Empty;
	
	/// <summary>
	/// Created on first call and never replaced. Nothing here locks, so calls are expected from one
	/// thread.
	/// </summary>
	public static ElviTec_Network Instance()
	{
		if( s_Instance == null )
			s_Instance = new ElviTec_Network();
		
		return s_Instance;
	}
	
	public static byte[] getByte4( int value )
	{
		// Four bytes in the machine's byte order, the same order the reply parsers read back with
		// BitConverter.ToInt32.
		return BitConverter.GetBytes( value );
	}
	
	/// <summary>
	/// Side effect: a socket found closed is released, so the next request reconnects.
	/// </summary>
	public bool IsConnectSever()
	{
		if( m_Client == null || !m_Client.Connected )
			return false;
		
		// A socket that is readable with nothing to read was closed by the server.
		if( m_Client.Client.Poll( 0, SelectMode.SelectRead ) && m_Client.Available == 0 )
		{
			Debug.Log("ElviTec_Network : server closed the connection");
			Close();
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Connects (user connection) if not yet connected, then asks for the notice.
	/// </summary>
	public void ConnectAndAsk()
	{
		// Connect already sends the user connection and returns false on refusal or no reply, so
		// the notice is asked only on a live, accepted connection.
		if( !IsConnectSever() && !Connect() )
			return;
		
		Request( new STMessageAsk().SetData( LOCATE_SHOP ) );
	}
	
	public void LogOut()
	{
		// The log line appears only when a socket existed; Close runs either way.
		if( m_Client != null )
			Debug.Log("ElviTec_Network : log out");
		
		Close();
	}
	
	/// <summary>
	/// Sends the request of a client code and handles its reply.
	/// </summary>
	public void Send( int code )
	{
		// Every request first makes sure of a connection. A new connection sends its own
		// user-connect exchange before the asked request.
		if( !IsConnectSever() && !Connect() )
			return;
		
		// Each case sends and waits for exactly one reply. Handlers may chain further requests
		// before Send returns.
		switch( code )
		{
		case PTC_SMS_RECEIVE_ASK:
			Request( new STSMSReceiveAsk().SetData() );
			break;
		case PTC_MESSAGE_ASK:
			Request( new STMessageAsk().SetData( LOCATE_SHOP ) );
			break;
		case PTC_GIFTBOX_LIST_ASK:
			Request( new STGiftboxListAsk().SetData( GIFT_LIST_COUNT ) );
			break;
		case PTC_GIFTBOX_RECEIVE_ASK:
			Request( new STGiftboxReceiveAsk().SetData( m_GiftSEQ ) );
			break;
		case PTC_ECHO_TEST:
			Request( new STEchoTest().SetData() );
			break;
		default:
			Debug.Log("ElviTec_Network : no request for code " + code);
			break;
		}
	}
	
	/// <summary>
	/// Reports a store purchase: pre-charge, then charge when the server accepts it. A purchase
	/// that did not go through is reported as a charge failure.
	/// </summary>
	public void SendPurchasePacket( int type, int index, bool ok, string reserved )
	{
		// With no server the purchase is only logged and not kept for later.
		if( !IsConnectSever() && !Connect() )
		{
			Debug.Log("ElviTec_Network : purchase not reported, no server");
			return;
		}
		
		// Success goes through Request, because its pre-charge reply drives the charge step.
		// Failure goes through Post, so no reply is read for it.
		if( ok )
			Request( new STPreChargeAsk().SetData( type, index, ChargeType() ) );
		else
			Post( new STChargeFailAsk().SetData( type, index, ChargeType(), reserved ?? string.Empty ) );
	}
	
	public void ShowUserConfrimMessage()
	{
		EtceteraAndroid.showAlert( string.Empty, GetText( TEXT_CONFIRM_ASK ), GetText( TEXT_CONFIRM ), GetText( TEXT_CONFIRM_LATER ) );
	}
	
	public void ShowUserConfirmFailed()
	{
		EtceteraAndroid.showAlert( string.Empty, GetText( TEXT_CONFIRM_FAILED ), GetText( TEXT_CONFIRM_END ) );
	}
	
	#region PRIVATE FUNCTION
	
	// Opens the socket and sends the user connection: connect2 with the user's id when the game
	// has one, else connect, whose reply gives the id.
	private bool Connect()
	{
		// Drops any earlier socket, so a reconnect never leaves two open.
		Close();
		try
		{
			m_Client = new TcpClient();
			m_Client.NoDelay = true;
			m_Client.ReceiveTimeout = TIMEOUT_MS;
			m_Client.SendTimeout = TIMEOUT_MS;
			// ConnectAsync bounded by Wait gives a connect timeout. Failures from Wait arrive
			// wrapped, hence GetBaseException in the log.
			if( !m_Client.ConnectAsync( ServerAddress, ServerPort ).Wait( TIMEOUT_MS ) )
				throw new TimeoutException();
			
			m_Stream = m_Client.GetStream();
		}
		catch( Exception e )
		{
			Debug.Log("ElviTec_Network : cannot connect to " + ServerAddress + ":" + ServerPort + " (" + e.GetBaseException().Message + ")");
			Close();
			return false;
		}
		
		Platform platform = Platform.Instance();
		// Without a Platform every field falls back to 0.
		int ver = platform != null ? platform.GetVersion() : 0;
		int type = platform != null ? (int)platform.GetMarket() : 0;
		int apptype = ( platform != null && platform.UseArm() ) ? 1 : 0;
		int access = ( platform != null && platform.UseTestServer() ) ? 1 : 0;
		string userID = GetUserID();
		
		// An empty id means the server has not yet given one, so the plain connect is sent. Its
		// reply's user number becomes the id for later connect2 requests.
		if( userID == string.Empty )
			Request( new STServerConnectAsk().SetData( GAME_ID, ver, type, apptype, access, string.Empty, string.Empty ) );
		else
			Request( new STServerConnect2Ask().SetData( GAME_ID, ver, type, apptype, access, string.Empty, userID, string.Empty ) );
		
		// OnServerConnect closes the socket on a refused result, and Request closes it on no
		// reply, so this reports whether the connect was accepted.
		return IsConnectSever();
	}
	
	private void Close()
	{
		// Stream and client are both closed and nulled, so Close can run again safely and
		// IsConnectSever sees null afterwards.
		if( m_Stream != null )
			m_Stream.Close();
		if( m_Client != null )
			m_Client.Close();
		
		m_Stream = null;
		m_Client = null;
	}
	
	// Sends a frame, reads the reply frame and handles it.
	private bool Request( byte[] data )
	{
		// A failed write has already closed the socket in Post.
		if( !Post( data ) )
			return false;
		
		byte[] reply = null;
		try
		{
			// A read timeout or socket error throws here and is caught below, so callers see only
			// a false result.
			reply = ReadFrame();
		}
		catch( Exception e )
		{
			Debug.Log("ElviTec_Network : read failed (" + e.GetBaseException().Message + ")");
		}
		
		if( reply == null )
		{
			Debug.Log("ElviTec_Network : no reply, connection closed");
			// The connection is dropped on any missing reply, since a partial read leaves the
			// stream out of step with frame boundaries.
			Close();
			return false;
		}
		
		// Handlers run inside this call, so a chained Request nests before this one returns.
		Dispatch( reply );
		return true;
	}
	
	/// <summary>
	/// Writes without waiting for a reply; also the send half of Request.
	/// </summary>
	private bool Post( byte[] data )
	{
		if( m_Stream == null )
			return false;
		
		try
		{
			// Blocks up to SendTimeout; a timeout throws and is handled below.
			m_Stream.Write( data, 0, data.Length );
		}
		catch( Exception e )
		{
			Debug.Log("ElviTec_Network : send failed (" + e.GetBaseException().Message + ")");
			Close();
			return false;
		}
		return true;
	}
	
	// One frame without its terminator, in a buffer at least MIN_FRAME_BUFFER long (zero padded).
	private byte[] ReadFrame()
	{
		byte[] byByteOfPacketLength = new byte[4];
		if( !ReadFull( byByteOfPacketLength, 0, 4 ) )
			return null;
		
		int length = BitConverter.ToInt32( byByteOfPacketLength, 0 );
		// At least 8 bytes are needed for the length and code that Dispatch reads.
		if( length < 8 || length > MAX_FRAME )
		{
			Debug.Log("ElviTec_Network : bad frame length " + length);
			return null;
		}
		
		// Example: length 152 gives an 800-byte buffer. Bytes 4..151 come from the stream, one
		// more byte must be the terminator, and bytes 152..799 stay zero.
		byte[] data = new byte[Math.Max( length, MIN_FRAME_BUFFER )];
		Buffer.BlockCopy( byByteOfPacketLength, 0, data, 0, 4 );
		byte[] end = new byte[1];
		// The terminator is read into its own array, so it is never part of the returned data.
		if( !ReadFull( data, 4, length - 4 ) || !ReadFull( end, 0, 1 ) )
			return null;
		
		if( end[0] != TERMINATOR )
		{
			Debug.Log("ElviTec_Network : frame without terminator");
			return null;
		}
		return data;
	}
	
	/// <summary>
	/// Stream.Read may return fewer bytes than asked, so it loops. A return of 0 means the peer
	/// closed, and the call reports false.
	/// </summary>
	private bool ReadFull( byte[] buffer, int offset, int count )
	{
		int done = 0;
		while( done < count )
		{
			int read = m_Stream.Read( buffer, offset + done, count - done );
			if( read <= 0 )
				return false;
			done += read;
		}
		return true;
	}
	
	// Hands the frame to its packet class, then to the game.
	private void Dispatch( byte[] data )
	{
		// The packet code always sits at offset 4, after the length.
		int code = BitConverter.ToInt32( data, 4 );
		switch( code )
		{
		case PTS_SERVER_CONNECT:
		{
			STServerConnect packet = new STServerConnect();
			packet.SetData( data );
			OnServerConnect( packet.nResult, packet.nUserSEQ, packet.szMDN );
			break;
		}
		case PTS_SERVER_CONNECT2:
		{
			STServerConnect2 packet = new STServerConnect2();
			packet.SetData( data );
			OnServerConnect( packet.nResult, packet.nUserSEQ, packet.szMDN );
			break;
		}
		case PTS_MESSAGE:
		{
			STMessage packet = new STMessage();
			packet.SetData( data );
			OnMessage( packet );
			break;
		}
		case PTS_SMS_RECEIVE:
		{
			STSMSReceive packet = new STSMSReceive();
			packet.SetData( data );
			OnSMSReceive( packet );
			break;
		}
		case PTS_PRE_CHARGE:
		{
			STPreCharge packet = new STPreCharge();
			packet.SetData( data );
			OnPreCharge( packet );
			break;
		}
		case PTS_CHARGE:
		{
			STCharge packet = new STCharge();
			packet.SetData( data );
			OnCharge( packet );
			break;
		}
		case PTS_GIFTBOX_LIST:
		{
			STGiftboxList packet = new STGiftboxList();
			packet.SetData( data );
			OnGiftboxList( packet );
			break;
		}
		case PTS_GIFTBOX_RECEIVE:
		{
			STGiftboxReceive packet = new STGiftboxReceive();
			packet.SetData( data );
			OnGiftboxReceive( packet );
			break;
		}
		// Matches the request code 1010, the code an echo request carries.
		case PTC_ECHO_TEST:
			Debug.Log("ElviTec_Network : echo");
			break;
		default:
			Debug.Log("ElviTec_Network : unknown packet " + code);
			break;
		}
	}
	
	private void OnServerConnect( int result, int userSEQ, string mdn )
	{
		// A refused connect closes the socket, so the caller's IsConnectSever check fails.
		if( result != RESULT_OK )
		{
			Debug.Log("ElviTec_Network : connect refused, result " + result);
			Close();
			return;
		}
		
		m_UserSEQ = userSEQ;
		Debug.Log("ElviTec_Network : connected, user " + m_UserSEQ + " " + CutText( mdn ));
		
		// A first connection gives the user's id, kept in the Google player's save.
		GooglePlayer googlePlayer = GooglePlayer.Instance();
		// The id is written once, only while the save still lacks one. Later connects read it back
		// through GetUserID.
		if( googlePlayer != null && googlePlayer.IsNeedUserID() )
		{
			googlePlayer.SetUserID( m_UserSEQ.ToString() );
			googlePlayer.SaveGGData();
		}
	}
	
	// Shows the notice; with no notice, goes on to the user confirmation if it is still needed.
	private void OnMessage( STMessage packet )
	{
		string message = CutText( packet.szMessage );
		// A blank notice, or a failed result, falls through to the confirmation prompt when NtData
		// still asks for one.
		if( packet.nResult == RESULT_OK && message != string.Empty )
		{
			// A gift notice gets two buttons, gift box (615) and OK (610), so the player can open
			// the list from it.
			if( packet.nMsgType == MSG_TYPE_GIFT )
				EtceteraAndroid.showAlert( string.Empty, message, GetText( TEXT_GIFTBOX ), GetText( TEXT_NOTICE_OK ) );
			else
				EtceteraAndroid.showAlert( string.Empty, message, GetText( TEXT_NOTICE_OK ) );
		}
		else if( IsNeedConfirm() )
		{
			ShowUserConfrimMessage();
		}
	}
	
	private void OnSMSReceive( STSMSReceive packet )
	{
		if( packet.nResult == RESULT_OK )
		{
			Debug.Log("ElviTec_Network : user confirmed");
			// Without NtData the confirmation is not recorded, but the success alert still shows.
			if( NtData.Instance() != null )
				NtData.Instance().NtConfirmIsOK();
			
			EtceteraAndroid.showAlert( string.Empty, GetText( TEXT_CONFIRM_DONE ), GetText( TEXT_CONFIRM_END ) );
		}
		else
		{
			if( NtData.Instance() != null )
			{
				NtData.Instance().AddFailedConfirmCnt();
				Debug.Log("ElviTec_Network : user confirmation failed " + NtData.Instance().GetFailedConfirmCnt() + " time(s)");
			}
			ShowUserConfirmFailed();
		}
	}
	
	private void OnPreCharge( STPreCharge packet )
	{
		if( packet.nResult != RESULT_OK )
		{
			Debug.Log("ElviTec_Network : pre-charge refused, result " + packet.nResult + " (type " + packet.nType + ", index " + packet.nIndex + ")");
			// A refused pre-charge ends the purchase here, with no charge request; the item flag
			// is reset as on a finished charge.
			IAP.ResetForeverItem();
			return;
		}
		
		// The charge request echoes the type, index and charge type from the pre-charge reply. The
		// last field is 0.
		Request( new STChargeAsk().SetData( packet.nType, packet.nIndex, packet.nChargeType, 0 ) );
	}
	
	private void OnCharge( STCharge packet )
	{
		if( packet.nResult == RESULT_OK )
			Debug.Log("ElviTec_Network : charge accepted (type " + packet.nType + ", index " + packet.nIndex + ")");
		else
			Debug.Log("ElviTec_Network : charge refused, result " + packet.nResult + " (type " + packet.nType + ", index " + packet.nIndex + ")");
		
		// Runs on both outcomes, so the reset does not depend on the server accepting the charge.
		IAP.ResetForeverItem();
	}
	
	// Takes the first gift of the list, or says the gift box is empty.
	private void OnGiftboxList( STGiftboxList packet )
	{
		// The total is kept even when the list is empty or refused.
		m_GiftTotal = packet.nTotalCount;
		if( packet.nResult != RESULT_OK || packet.nCount <= 0 )
		{
			EtceteraAndroid.showAlert( string.Empty, GetText( TEXT_GIFTBOX_EMPTY ), GetText( TEXT_GIFT_OK ) );
			return;
		}
		
		m_GiftSEQ = packet.node.nSEQ;
		m_GiftMessage = CutText( packet.node.szMessage );
		// Asks for the gift at once, inside this reply's handling. The nested reply lands in
		// OnGiftboxReceive before this returns.
		Request( new STGiftboxReceiveAsk().SetData( m_GiftSEQ ) );
	}
	
	private void OnGiftboxReceive( STGiftboxReceive packet )
	{
		if( packet.nResult != RESULT_OK )
		{
			Debug.Log("ElviTec_Network : gift " + packet.nSEQ + " not received, result " + packet.nResult);
			EtceteraAndroid.showAlert( string.Empty, GetText( TEXT_GIFTBOX_EMPTY ), GetText( TEXT_GIFT_OK ) );
			return;
		}
		
		if( BagData.Instance() != null )
		{
			// Only item 1 and item 2 change the bag. Other item numbers are logged and shown but
			// add nothing.
			if( packet.nItem == GIFT_COIN )
			{
				BagData.Instance().AddCoin( packet.nCount );
				BagData.Instance().SaveBagData();
			}
			else if( packet.nItem == GIFT_SHURIKEN )
			{
				BagData.Instance().AddExtraShuriken( packet.nCount );
			}
		}
		Debug.Log("ElviTec_Network : gift " + packet.nSEQ + " received, item " + packet.nItem + " x " + packet.nCount);
		
		// Example: a total of 3 becomes 2 here, so the alert adds the gift box button; at 1 it
		// becomes 0 and only OK is shown.
		m_GiftTotal--;
		string message = m_GiftMessage != string.Empty ? m_GiftMessage : CutText( packet.szOption );
		if( m_GiftTotal > 0 )
			EtceteraAndroid.showAlert( string.Empty, message, GetText( TEXT_GIFTBOX ), GetText( TEXT_GIFT_OK ) );
		else
			EtceteraAndroid.showAlert( string.Empty, message, GetText( TEXT_GIFT_OK ) );
	}
	
	private bool IsNeedConfirm()
	{
		return NtData.Instance() != null && NtData.Instance().IsNeedConfirm();
	}
	
	private string GetUserID()
	{
		GooglePlayer googlePlayer = GooglePlayer.Instance();
		if( googlePlayer == null || googlePlayer.IsNeedUserID() )
			return string.Empty;
		
		string userID = googlePlayer.GetUserID();
		// Only the first 20 characters are sent; shorter ids pass unchanged.
		return userID.Length > 20 ? userID.Substring( 0, 20 ) : userID;
	}
	
	private int ChargeType()
	{
		Platform platform = Platform.Instance();
		// The market value from Platform, sent as the charge type; 0 without a Platform.
		return platform != null ? (int)platform.GetMarket() : 0;
	}
	
	private string GetText( int id )
	{
		// Returns empty text when there is no TextDB, so alerts still show, with blank labels.
		return TextDB.Instance() != null ? TextDB.Instance().GetString( id ) : string.Empty;
	}
	
	// Fixed-width text ends at its first zero.
	private static string CutText( string text )
	{
		if( text == null )
			return string.Empty;
		
		// Example: "abc\0\0" gives "abc", and text with no zero comes back whole.
		int end = text.IndexOf( '\0' );
		return end < 0 ? text : text.Substring( 0, end );
	}
	
	#endregion
};
