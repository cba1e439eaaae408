// Stand-in for the game's server (the server ElviTec_Network talks to). The real server is not
// rebuilt: this is a small loopback-only server written from the client's packet classes, with no
// reference to the game. It reads the client's frames and answers each request with the matching
// reply, computed from what was asked:
//   connect / connect2 -> the user's sequence number and id; message ask -> the notice (EUC-KR);
//   SMS confirmation -> accepted (ConfirmSms); pre-charge / charge -> REFUSED unless the host or a
//   test allowed charges through AllowCharge; charge-fail -> recorded, no reply;
//   gift box list -> the gifts kept here (none unless AddGift); gift receive -> removes the gift;
//   echo -> the same frame back.
// Frame: int32 length (the whole frame without the terminator), int32 code, the fields, then 0x17.
// Ints are little-endian, as BitConverter writes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public sealed class Server
	{
		public const int DefaultPort = 15000;

		// Wire codes, client -> server (PTC) and server -> client (PTS): the same values as
		// ElviTec_Network's constants.
		public const int PTC_SERVER_CONNECT_ASK = 1001;
		public const int PTC_SERVER_CONNECT2_ASK = 1002;
		public const int PTC_MESSAGE_ASK = 1003;
		public const int PTC_SMS_RECEIVE_ASK = 1004;
		public const int PTC_PRE_CHARGE_ASK = 1005;
		public const int PTC_CHARGE_ASK = 1006;
		public const int PTC_CHARGE_FAIL_ASK = 1007;
		public const int PTC_GIFTBOX_LIST_ASK = 1008;
		public const int PTC_GIFTBOX_RECEIVE_ASK = 1009;
		public const int PTC_ECHO_TEST = 1010;

		public const int PTS_SERVER_CONNECT = 2001;
		public const int PTS_SERVER_CONNECT2 = 2002;
		public const int PTS_MESSAGE = 2003;
		public const int PTS_SMS_RECEIVE = 2004;
		public const int PTS_PRE_CHARGE = 2005;
		public const int PTS_CHARGE = 2006;
		public const int PTS_GIFTBOX_LIST = 2008;
		public const int PTS_GIFTBOX_RECEIVE = 2009;

		// Result codes in replies.
		public const int RESULT_OK = 0;
		public const int RESULT_FAIL = 1;
		public const int RESULT_REFUSED = 2;

		// The message type of a notice when gifts are waiting in the gift box.
		public const int MSG_TYPE_NOTICE = 0;
		public const int MSG_TYPE_GIFT = 1;

		const int TERMINATOR = 0x17;
		const int MAX_FRAME = 64 * 1024;
		const int GIFT_NODE_SIZE = 4 + 12 + 256;

		public sealed class Gift
		{
			public int Seq;
			public int Item;
			public int Count;
			public string Message;
			public string SendDate;
		}

		public sealed class ChargeRecord
		{
			public int Code;		// PTC_PRE_CHARGE_ASK, PTC_CHARGE_ASK or PTC_CHARGE_FAIL_ASK
			public int Type;
			public int Index;
			public int ChargeType;
			public string Reserved;
			public int Result;		// the result answered (-1 for charge-fail, which has no reply)
		}

		readonly object m_Lock = new object();
		TcpListener m_Listener;
		Thread m_AcceptThread;
		readonly List<TcpClient> m_Clients = new List<TcpClient>();
		readonly List<Gift> m_Gifts = new List<Gift>();
		readonly List<ChargeRecord> m_Charges = new List<ChargeRecord>();
		readonly List<int> m_Received = new List<int>();
		readonly Dictionary<string, int> m_Users = new Dictionary<string, int>();
		int m_NextUserSeq = 1;
		int m_NextGiftSeq = 1;
		int m_AllowedCharges = 0;

		static Server()
		{
			// EUC-KR (code page 51949) for the notice text.
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}

		/// <summary>The notice answered to a message ask. Empty: the reply says there is none.</summary>
		public string Notice { get; set; } = "Welcome, ninja! Notice from the stand-in server.";

		/// <summary>Whether an SMS user confirmation succeeds (for a connected user).</summary>
		public bool ConfirmSms { get; set; } = true;

		/// <summary>The limit amount answered in charge replies.</summary>
		public int LimitAmount { get; set; } = 0;

		/// <summary>Write a line per request to the console.</summary>
		public bool Verbose { get; set; } = true;

		/// <summary>The bound port while running, else 0.</summary>
		public int Port { get; private set; }

		/// <summary>
		/// Listens on the loopback address. port 0 picks a free port. Returns the bound port.
		/// </summary>
		public int Start(int port = 0)
		{
			lock (m_Lock)
			{
				if (m_Listener != null)
					return Port;
				m_Listener = new TcpListener(IPAddress.Loopback, port);
				m_Listener.Start();
				Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			}
			m_AcceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
			m_AcceptThread.Start();
			Log("listening on " + IPAddress.Loopback + ":" + Port);
			return Port;
		}

		public void Stop()
		{
			TcpListener listener;
			TcpClient[] clients;
			lock (m_Lock)
			{
				listener = m_Listener;
				m_Listener = null;
				clients = m_Clients.ToArray();
				m_Clients.Clear();
				Port = 0;
			}
			if (listener == null)
				return;
			listener.Stop();
			foreach (TcpClient c in clients)
				c.Close();
			m_AcceptThread?.Join(2000);
			Log("stopped");
		}

		/// <summary>Allows the next count charges; without it every charge is refused.</summary>
		public void AllowCharge(int count = 1)
		{
			lock (m_Lock)
				m_AllowedCharges += count;
		}

		/// <summary>Puts a gift in the gift box; returns its sequence number.</summary>
		public int AddGift(int item, int count, string message)
		{
			lock (m_Lock)
			{
				Gift g = new Gift
				{
					Seq = m_NextGiftSeq++,
					Item = item,
					Count = count,
					Message = message ?? string.Empty,
					SendDate = DateTime.Now.ToString("yyyyMMddHHmm"),
				};
				m_Gifts.Add(g);
				return g.Seq;
			}
		}

		/// <summary>The gifts still in the gift box.</summary>
		public Gift[] Gifts
		{
			get { lock (m_Lock) return m_Gifts.ToArray(); }
		}

		/// <summary>Every pre-charge, charge and charge-fail request, in order.</summary>
		public ChargeRecord[] Charges
		{
			get { lock (m_Lock) return m_Charges.ToArray(); }
		}

		/// <summary>The code of every frame received, in order.</summary>
		public int[] ReceivedCodes
		{
			get { lock (m_Lock) return m_Received.ToArray(); }
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpListener listener;
				lock (m_Lock)
					listener = m_Listener;
				if (listener == null)
					return;
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				lock (m_Lock)
				{
					if (m_Listener == null)
					{
						client.Close();
						return;
					}
					m_Clients.Add(client);
				}
				Thread t = new Thread(() => Session(client)) { IsBackground = true, Name = "GameServer session" };
				t.Start();
			}
		}

		sealed class SessionState
		{
			public bool Connected;
			public int UserSeq;
		}

		void Session(TcpClient client)
		{
			SessionState state = new SessionState();
			try
			{
				NetworkStream stream = client.GetStream();
				while (true)
				{
					byte[] frame = ReadFrame(stream);
					if (frame == null)
						break;
					byte[] reply = Answer(state, frame);
					if (reply != null)
						stream.Write(reply, 0, reply.Length);
				}
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidDataException)
			{
				Log("session ended: " + e.Message);
			}
			finally
			{
				lock (m_Lock)
					m_Clients.Remove(client);
				client.Close();
			}
		}

		// One frame without its terminator, or null when the client closed the connection.
		static byte[] ReadFrame(Stream stream)
		{
			byte[] head = new byte[4];
			if (!ReadExact(stream, head, 0, 4, true))
				return null;
			int length = BitConverter.ToInt32(head, 0);
			if (length < 8 || length > MAX_FRAME)
				throw new InvalidDataException("bad frame length " + length);
			byte[] frame = new byte[length];
			Buffer.BlockCopy(head, 0, frame, 0, 4);
			ReadExact(stream, frame, 4, length - 4, false);
			byte[] end = new byte[1];
			ReadExact(stream, end, 0, 1, false);
			if (end[0] != TERMINATOR)
				throw new InvalidDataException("frame without terminator");
			return frame;
		}

		static bool ReadExact(Stream stream, byte[] buffer, int offset, int count, bool eofOk)
		{
			int done = 0;
			while (done < count)
			{
				int n = stream.Read(buffer, offset + done, count - done);
				if (n == 0)
				{
					if (eofOk && done == 0)
						return false;
					throw new IOException("connection closed inside a frame");
				}
				done += n;
			}
			return true;
		}

		byte[] Answer(SessionState state, byte[] frame)
		{
			int code = Int(frame, 4);
			lock (m_Lock)
				m_Received.Add(code);

			switch (code)
			{
				case PTC_SERVER_CONNECT_ASK:
				case PTC_SERVER_CONNECT2_ASK:
					return Connect(state, frame, code == PTC_SERVER_CONNECT2_ASK);
				case PTC_MESSAGE_ASK:
					return Message(frame);
				case PTC_SMS_RECEIVE_ASK:
					return SmsReceive(state);
				case PTC_PRE_CHARGE_ASK:
					return PreCharge(state, frame);
				case PTC_CHARGE_ASK:
					return Charge(state, frame);
				case PTC_CHARGE_FAIL_ASK:
					return ChargeFail(frame);
				case PTC_GIFTBOX_LIST_ASK:
					return GiftboxList(frame);
				case PTC_GIFTBOX_RECEIVE_ASK:
					return GiftboxReceive(frame);
				case PTC_ECHO_TEST:
					Log("echo");
					return Frame(frame);
				default:
					Log("unknown code " + code + " (" + frame.Length + " bytes), not answered");
					return null;
			}
		}

		// Request layout: gameid 8..27, ver 28, type 32, apptype 36, access 40, min 44..63, then
		// (connect) nick 64..83 or (connect2) mdn 64..83 and nick 84..103.
		// Reply: result 8, user sequence 12, MDN 16..35.
		byte[] Connect(SessionState state, byte[] frame, bool second)
		{
			string gameId = Text(frame, 8, 20);
			int ver = Int(frame, 28);
			int type = Int(frame, 32);
			string min = Text(frame, 44, 20);
			string mdn = second ? Text(frame, 64, 20) : string.Empty;
			string key = second ? mdn : min;

			int result = RESULT_OK;
			int seq = 0;
			if (gameId.Length == 0)
			{
				result = RESULT_FAIL;
			}
			else
			{
				lock (m_Lock)
				{
					if (key.Length > 0 && m_Users.TryGetValue(key, out int known))
					{
						seq = known;
					}
					else
					{
						// A connect2 names the user by the id the server gave it earlier.
						if (second && int.TryParse(key, out int given) && given > 0)
							seq = given;
						else
							seq = m_NextUserSeq++;
						if (seq >= m_NextUserSeq)
							m_NextUserSeq = seq + 1;
						if (key.Length > 0)
							m_Users[key] = seq;
					}
				}
				state.Connected = true;
				state.UserSeq = seq;
			}
			Log((second ? "connect2" : "connect") + " game '" + gameId + "' ver " + ver + " type " + type + " id '" + key + "' -> result " + result + ", user " + seq);

			byte[] reply = new byte[36];
			Put(reply, 0, 36);
			Put(reply, 4, second ? PTS_SERVER_CONNECT2 : PTS_SERVER_CONNECT);
			Put(reply, 8, result);
			Put(reply, 12, seq);
			PutText(reply, 16, 20, key.Length > 0 ? key : seq.ToString(), Encoding.ASCII);
			return Frame(reply);
		}

		// Request: locate 8. Reply: result 8, message type 12, EUC-KR text 16..531.
		byte[] Message(byte[] frame)
		{
			int locate = Int(frame, 8);
			string notice;
			int giftCount;
			lock (m_Lock)
			{
				notice = Notice ?? string.Empty;
				giftCount = m_Gifts.Count;
			}
			int result = notice.Length > 0 ? RESULT_OK : RESULT_FAIL;
			Log("message ask (locate " + locate + ") -> result " + result);

			byte[] reply = new byte[532];
			Put(reply, 0, 532);
			Put(reply, 4, PTS_MESSAGE);
			Put(reply, 8, result);
			Put(reply, 12, giftCount > 0 ? MSG_TYPE_GIFT : MSG_TYPE_NOTICE);
			PutText(reply, 16, 516, notice, Encoding.GetEncoding(51949));
			return Frame(reply);
		}

		// Reply: result 8.
		byte[] SmsReceive(SessionState state)
		{
			int result = (state.Connected && ConfirmSms) ? RESULT_OK : RESULT_FAIL;
			Log("SMS confirmation for user " + state.UserSeq + " -> result " + result);

			byte[] reply = new byte[12];
			Put(reply, 0, 12);
			Put(reply, 4, PTS_SMS_RECEIVE);
			Put(reply, 8, result);
			return Frame(reply);
		}

		// Request: type 8, index 12, chargetype 16.
		// Reply: result 8, type 12, index 16, chargetype 20, charge codes 24 and 28, limit 32.
		byte[] PreCharge(SessionState state, byte[] frame)
		{
			int type = Int(frame, 8);
			int index = Int(frame, 12);
			int chargeType = Int(frame, 16);
			int result;
			lock (m_Lock)
			{
				result = !state.Connected ? RESULT_FAIL : (m_AllowedCharges > 0 ? RESULT_OK : RESULT_REFUSED);
				m_Charges.Add(new ChargeRecord { Code = PTC_PRE_CHARGE_ASK, Type = type, Index = index, ChargeType = chargeType, Reserved = string.Empty, Result = result });
			}
			Log("pre-charge type " + type + " index " + index + " -> result " + result);

			byte[] reply = new byte[36];
			Put(reply, 0, 36);
			Put(reply, 4, PTS_PRE_CHARGE);
			Put(reply, 8, result);
			Put(reply, 12, type);
			Put(reply, 16, index);
			Put(reply, 20, chargeType);
			Put(reply, 24, result == RESULT_OK ? type * 100 + index : 0);
			Put(reply, 28, result == RESULT_OK ? state.UserSeq : 0);
			Put(reply, 32, LimitAmount);
			return Frame(reply);
		}

		// Request: type 8, index 12, chargetype 16, history size 20, history 24..535.
		// Reply: result 8, type 12, index 16, chargetype 20, limit 24.
		byte[] Charge(SessionState state, byte[] frame)
		{
			int type = Int(frame, 8);
			int index = Int(frame, 12);
			int chargeType = Int(frame, 16);
			int result;
			lock (m_Lock)
			{
				if (!state.Connected)
				{
					result = RESULT_FAIL;
				}
				else if (m_AllowedCharges > 0)
				{
					m_AllowedCharges--;
					result = RESULT_OK;
				}
				else
				{
					result = RESULT_REFUSED;
				}
				m_Charges.Add(new ChargeRecord { Code = PTC_CHARGE_ASK, Type = type, Index = index, ChargeType = chargeType, Reserved = string.Empty, Result = result });
			}
			Log("charge type " + type + " index " + index + " -> result " + result);

			byte[] reply = new byte[28];
			Put(reply, 0, 28);
			Put(reply, 4, PTS_CHARGE);
			Put(reply, 8, result);
			Put(reply, 12, type);
			Put(reply, 16, index);
			Put(reply, 20, chargeType);
			Put(reply, 24, LimitAmount);
			return Frame(reply);
		}

		// Request: type 8, index 12, chargetype 16, reserved text 20..31. No reply.
		byte[] ChargeFail(byte[] frame)
		{
			ChargeRecord r = new ChargeRecord
			{
				Code = PTC_CHARGE_FAIL_ASK,
				Type = Int(frame, 8),
				Index = Int(frame, 12),
				ChargeType = Int(frame, 16),
				Reserved = Text(frame, 20, 12),
				Result = -1,
			};
			lock (m_Lock)
				m_Charges.Add(r);
			Log("charge failure reported: type " + r.Type + " index " + r.Index + " '" + r.Reserved + "'");
			return null;
		}

		// Request: count 8. Reply: result 8, total 12, count 16, then count nodes of seq (4),
		// date (12), message (256); at least one node slot is sent.
		byte[] GiftboxList(byte[] frame)
		{
			int asked = Int(frame, 8);
			Gift[] gifts;
			lock (m_Lock)
				gifts = m_Gifts.ToArray();
			int count = Math.Max(0, Math.Min(asked, gifts.Length));
			Log("gift box list (asked " + asked + ") -> " + count + " of " + gifts.Length);

			int length = 20 + GIFT_NODE_SIZE * Math.Max(count, 1);
			byte[] reply = new byte[length];
			Put(reply, 0, length);
			Put(reply, 4, PTS_GIFTBOX_LIST);
			Put(reply, 8, RESULT_OK);
			Put(reply, 12, gifts.Length);
			Put(reply, 16, count);
			for (int i = 0; i < count; i++)
			{
				int at = 20 + GIFT_NODE_SIZE * i;
				Put(reply, at, gifts[i].Seq);
				PutText(reply, at + 4, 12, gifts[i].SendDate, Encoding.ASCII);
				PutText(reply, at + 16, 256, gifts[i].Message, Encoding.ASCII);
			}
			return Frame(reply);
		}

		// Request: seq 8. Reply: result 8, seq 12, item 16, count 20, option text 24..151.
		byte[] GiftboxReceive(byte[] frame)
		{
			int seq = Int(frame, 8);
			Gift gift;
			lock (m_Lock)
			{
				gift = m_Gifts.Find(g => g.Seq == seq);
				if (gift != null)
					m_Gifts.Remove(gift);
			}
			int result = gift != null ? RESULT_OK : RESULT_FAIL;
			Log("gift receive " + seq + " -> result " + result);

			byte[] reply = new byte[152];
			Put(reply, 0, 152);
			Put(reply, 4, PTS_GIFTBOX_RECEIVE);
			Put(reply, 8, result);
			Put(reply, 12, seq);
			if (gift != null)
			{
				Put(reply, 16, gift.Item);
				Put(reply, 20, gift.Count);
				PutText(reply, 24, 128, gift.Message, Encoding.ASCII);
			}
			return Frame(reply);
		}

		// The frame with its terminator.
		static byte[] Frame(byte[] body)
		{
			byte[] data = new byte[body.Length + 1];
			Buffer.BlockCopy(body, 0, data, 0, body.Length);
			data[body.Length] = TERMINATOR;
			return data;
		}

		static int Int(byte[] frame, int offset)
		{
			return offset + 4 <= frame.Length ? BitConverter.ToInt32(frame, offset) : 0;
		}

		static void Put(byte[] data, int offset, int value)
		{
			Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset, 4);
		}

		// Fixed-width text, cut at the first zero byte.
		static string Text(byte[] frame, int offset, int width)
		{
			if (offset >= frame.Length)
				return string.Empty;
			width = Math.Min(width, frame.Length - offset);
			int end = Array.IndexOf(frame, (byte)0, offset, width);
			int len = (end < 0 ? offset + width : end) - offset;
			return Encoding.ASCII.GetString(frame, offset, len);
		}

		static void PutText(byte[] data, int offset, int width, string text, Encoding encoding)
		{
			byte[] bytes = encoding.GetBytes(text ?? string.Empty);
			Buffer.BlockCopy(bytes, 0, data, offset, Math.Min(bytes.Length, width));
		}

		void Log(string line)
		{
			if (Verbose)
				Console.WriteLine("[GameServer] " + line);
		}
	}
}
