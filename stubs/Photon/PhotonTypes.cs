// Stand-in for the Photon 3 client library's types (ExitGames.Client.Photon and .Lite), as the game calls them.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Only OFF and INFO are defined here; Photon's DebugLevel also has ERROR, WARNING and ALL.
	/// </summary>
	public enum DebugLevel : byte { OFF = 0, INFO = 3 }

	/// <summary>
	/// Only Udp is defined here; Photon also defines Tcp.
	/// </summary>
	public enum ConnectionProtocol : byte { Udp = 0 }

	public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, Connected = 3, Disconnecting = 4, InitializingApplication = 10 }

	public enum StatusCode
	{
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
		DisconnectByServerUserLimit = 1042,
		DisconnectByServerLogic = 1043,
	}

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object v; Parameters.TryGetValue(key, out v); return v; }
		}

		public string ToStringFull()
		{
			return "Event " + Code + ": " + Params.Text(Parameters);
		}
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object v; Parameters.TryGetValue(key, out v); return v; }
		}

		public override string ToString()
		{
			return "OperationResponse " + OperationCode + ": " + Params.Text(Parameters);
		}
	}

	static class Params
	{
		public static string Text(object o)
		{
			if (o == null) return "null";
			if (o is string) return (string)o;
			StringBuilder sb = new StringBuilder();
			if (o is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in (IDictionary)o)
				{
					if (!first) sb.Append(", ");
					first = false;
					sb.Append(Text(e.Key)).Append('=').Append(Text(e.Value));
				}
				return sb.Append('}').ToString();
			}
			if (o is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object x in (IEnumerable)o)
				{
					if (!first) sb.Append(", ");
					first = false;
					sb.Append(Text(x));
				}
				return sb.Append(']').ToString();
			}
			return o.ToString();
		}
	}
}

namespace ExitGames.Client.Photon.Lite
{
	public static class LiteOpKey
	{
		public const byte LobbyId = 242;
		public const byte Code = 244;
		public const byte Data = 245;
		public const byte ActorList = 252;
		public const byte ActorNr = 254;
		public const byte GameId = 255;
	}

	public static class LiteOpCode
	{
		public const byte RaiseEvent = 253;
		public const byte Leave = 254;
		public const byte Join = 255;
	}

	public static class LiteEventCode
	{
		public const byte LobbyRoomChanges = 251;
		public const byte LobbyRoomList = 252;
		public const byte Leave = 254;
		public const byte Join = 255;
	}
}
