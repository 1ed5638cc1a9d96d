// Stand-in for Photon 3's LitePeer, talking to one in-process relay that plays the Lite/lobby server for every peer of the process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace ExitGames.Client.Photon.Lite
{
	public class LitePeer
	{
		readonly IPhotonPeerListener listener;
		readonly Queue<Action> incoming = new Queue<Action>();
		int connection;
		internal Relay.Server server;
		internal Relay.Room room;
		internal int actorNr;

		public PeerStateValue PeerState { get; private set; }
		public byte ChannelCount { get; set; }
		public DebugLevel DebugOut { get; set; }
		public int RoundTripTime { get; private set; }

		/// <summary>
		/// This stub ignores the protocol argument. In Photon, it selects the transport for the
		/// connection.
		/// </summary>
		public LitePeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
		{
			this.listener = listener;
			ChannelCount = 2;
		}

		public int QueuedIncomingCommands { get { return incoming.Count; } }

		// Operations reach the relay at once, so nothing waits to go out.
		public int QueuedOutgoingCommands { get { return 0; } }

		public int ServerTimeInMilliSeconds { get { return Relay.Now; } }

		/// <summary>
		/// No socket is opened and appName is ignored, unlike in Photon, which sends the
		/// application name to the server. Here the address only selects an in-process
		/// Relay.Server, and the connect status is reported at the next Service call.
		/// </summary>
		public bool Connect(string serverAddress, string appName)
		{
			if (PeerState != PeerStateValue.Disconnected) return false;
			PeerState = PeerStateValue.Connecting;
			server = Relay.GetServer(serverAddress);
			Deliver(delegate
			{
				PeerState = PeerStateValue.Connected;
				listener.OnStatusChanged(StatusCode.Connect);
			});
			return true;
		}

		public void Disconnect()
		{
			if (PeerState == PeerStateValue.Disconnected || PeerState == PeerStateValue.Disconnecting) return;
			Drop();
			PeerState = PeerStateValue.Disconnecting;
			Deliver(delegate
			{
				PeerState = PeerStateValue.Disconnected;
				listener.OnStatusChanged(StatusCode.Disconnect);
			});
		}

		// There is no thread: stopping drops the connection and whatever is still queued.
		public void StopThread()
		{
			Drop();
			PeerState = PeerStateValue.Disconnected;
		}

		void Drop()
		{
			Relay.Leave(this);
			server = null;
			incoming.Clear();
			connection++;
		}

		// Calls back the listener for what had arrived when the call began, as Photon does; what
		// the callbacks cause arrives at the next call, and a disconnect drops the rest.
		public void Service()
		{
			int n = incoming.Count;
			int current = connection;
			while (n-- > 0 && current == connection && incoming.Count > 0)
			{
				incoming.Dequeue()();
			}
		}

		public bool OpJoin(string gameName)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[LiteOpKey.GameId] = gameName;
			return OpCustom(LiteOpCode.Join, parameters, true);
		}

		/// <summary>
		/// This stub uses neither channelId nor sendReliable, and the relay delivers every event.
		/// In Photon, the event goes out on the given channel, reliably or not as asked.
		/// </summary>
		public bool OpRaiseEvent(byte eventCode, Hashtable evData, bool sendReliable, byte channelId)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[LiteOpKey.Code] = eventCode;
			parameters[LiteOpKey.Data] = evData;
			return OpCustom(LiteOpCode.RaiseEvent, parameters, sendReliable);
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			if (PeerState != PeerStateValue.Connected) return false;
			return Relay.Operation(this, customOpCode, customOpParameters ?? new Dictionary<byte, object>());
		}

		internal void Deliver(Action a)
		{
			incoming.Enqueue(a);
		}

		internal void DeliverEvent(EventData e)
		{
			Deliver(delegate { listener.OnEvent(e); });
		}

		internal void DeliverResponse(OperationResponse r)
		{
			int sent = Relay.Now;
			Deliver(delegate
			{
				// This stub measures only how long a response waited in the queue, whereas Photon
				// derives RoundTripTime from the timing of the connection's own traffic.
				RoundTripTime = Relay.Now - sent;
				listener.OnOperationResponse(r);
			});
		}
	}

	// The game server: rooms per address, actors numbered from 1 per room, events relayed to the
	// other actors of the room. A room whose name ends in "_lobby" is a lobby: it lists the rooms
	// that joined naming it (parameter 242) with their player counts (event 252), then sends the
	// changes (event 251).
	static class Relay
	{
		internal class Server
		{
			public readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
		}

		internal class Room
		{
			public string name;
			public string lobby;
			public int nextActor = 1;
			public readonly SortedDictionary<int, LitePeer> actors = new SortedDictionary<int, LitePeer>();
			public bool IsLobby { get { return name.EndsWith("_lobby"); } }
		}

		static readonly Dictionary<string, Server> servers = new Dictionary<string, Server>();
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static int Now { get { return (int)clock.ElapsedMilliseconds; } }

		public static Server GetServer(string address)
		{
			Server s;
			if (!servers.TryGetValue(address ?? "", out s))
			{
				s = new Server();
				servers[address ?? ""] = s;
			}
			return s;
		}

		public static bool Operation(LitePeer peer, byte code, Dictionary<byte, object> p)
		{
			switch (code)
			{
			case LiteOpCode.Join:
				Join(peer, p[LiteOpKey.GameId] as string, p.ContainsKey(LiteOpKey.LobbyId) ? p[LiteOpKey.LobbyId] as string : null);
				return true;
			case LiteOpCode.RaiseEvent:
				RaiseEvent(peer, (byte)p[LiteOpKey.Code], p.ContainsKey(LiteOpKey.Data) ? p[LiteOpKey.Data] as Hashtable : null);
				return true;
			case LiteOpCode.Leave:
				Leave(peer);
				peer.DeliverResponse(new OperationResponse { OperationCode = code });
				return true;
			}
			return false;
		}

		static void Join(LitePeer peer, string name, string lobby)
		{
			Leave(peer);
			Room room;
			if (!peer.server.rooms.TryGetValue(name, out room))
			{
				room = new Room { name = name, lobby = lobby };
				peer.server.rooms[name] = room;
			}
			peer.room = room;
			peer.actorNr = room.nextActor++;
			room.actors[peer.actorNr] = peer;

			OperationResponse response = new OperationResponse { OperationCode = LiteOpCode.Join };
			response.Parameters[LiteOpKey.ActorNr] = peer.actorNr;
			peer.DeliverResponse(response);

			if (room.IsLobby)
			{
				Hashtable list = new Hashtable();
				foreach (Room r in peer.server.rooms.Values)
				{
					if (r.lobby == room.name) list[r.name] = r.actors.Count.ToString();
				}
				peer.DeliverEvent(LobbyEvent(LiteEventCode.LobbyRoomList, list));
				return;
			}
			foreach (LitePeer other in room.actors.Values)
			{
				other.DeliverEvent(ActorEvent(LiteEventCode.Join, peer.actorNr, room));
			}
			RoomChanged(peer.server, room);
		}

		static void RaiseEvent(LitePeer peer, byte code, Hashtable data)
		{
			if (peer.room == null) return;
			foreach (LitePeer other in peer.room.actors.Values)
			{
				if (other == peer) continue;
				EventData e = new EventData { Code = code };
				e.Parameters[LiteOpKey.ActorNr] = peer.actorNr;
				if (data != null) e.Parameters[LiteOpKey.Data] = new Hashtable(data);
				other.DeliverEvent(e);
			}
		}

		public static void Leave(LitePeer peer)
		{
			Room room = peer.room;
			if (room == null) return;
			room.actors.Remove(peer.actorNr);
			peer.room = null;
			if (!room.IsLobby)
			{
				foreach (LitePeer other in room.actors.Values)
				{
					other.DeliverEvent(ActorEvent(LiteEventCode.Leave, peer.actorNr, room));
				}
				RoomChanged(peer.server, room);
			}
			if (room.actors.Count == 0) peer.server.rooms.Remove(room.name);
		}

		static void RoomChanged(Server server, Room room)
		{
			if (room.lobby == null) return;
			Room lobby;
			if (!server.rooms.TryGetValue(room.lobby, out lobby)) return;
			Hashtable change = new Hashtable();
			change[room.name] = room.actors.Count.ToString();
			foreach (LitePeer p in lobby.actors.Values)
			{
				p.DeliverEvent(LobbyEvent(LiteEventCode.LobbyRoomChanges, new Hashtable(change)));
			}
		}

		static EventData ActorEvent(byte code, int actorNr, Room room)
		{
			EventData e = new EventData { Code = code };
			e.Parameters[LiteOpKey.ActorNr] = actorNr;
			e.Parameters[LiteOpKey.ActorList] = new List<int>(room.actors.Keys).ToArray();
			return e;
		}

		static EventData LobbyEvent(byte code, Hashtable data)
		{
			EventData e = new EventData { Code = code };
			e.Parameters[LiteOpKey.Data] = data;
			return e;
		}
	}
}
