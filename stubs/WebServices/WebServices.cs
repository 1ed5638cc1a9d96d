// Stand-in for the maker's web services (server list, sign-in, user info, stats, the weapons service):
// a small HTTP server on 127.0.0.1 with a free port, answering from the data files beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public sealed class WebServices : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	readonly byte[] key;
	readonly Dictionary<string, Dictionary<string, int>> stats = new Dictionary<string, Dictionary<string, int>>();
	readonly Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>();

	// The base address the game's service classes append service names to.
	public readonly string Url;

	// Stats posted by nplay_addstats, per user id and stat name.
	public Dictionary<string, Dictionary<string, int>> Stats { get { lock (stats) return new Dictionary<string, Dictionary<string, int>>(stats); } }

	// Files posted with a form, by field name (the last one of each).
	public Dictionary<string, byte[]> Uploads { get { lock (uploads) return new Dictionary<string, byte[]>(uploads); } }

	public WebServices(string folder, string key)
	{
		this.folder = folder;
		this.key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string body;
			try { body = Answer(context.Request).ToJsonString(); }
			catch (Exception e) { body = new JsonObject { ["success"] = 0, ["reason"] = e.Message }.ToJsonString(); }
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			// The caller may have gone, or the server been stopped, meanwhile.
			try
			{
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception) { }
		}
	}

	JsonObject Answer(HttpListenerRequest request)
	{
		JsonObject content = new JsonObject();
		if (request.HttpMethod == "POST")
			foreach (KeyValuePair<string, byte[]> field in Form(request))
				if (field.Key == "content") content = JsonNode.Parse(Decrypt(Encoding.UTF8.GetString(field.Value))).AsObject();
				else lock (uploads) uploads[field.Key] = field.Value;
		string userId = content["user_id"] == null ? null : (string)content["user_id"];
		JsonObject user = userId == null ? null : FindUser(userId);
		switch (request.Url.AbsolutePath.Trim('/'))
		{
			case "nplay_getserverlist":
				return Reply(Load("servers.json"));
			case "quamelia_getweapons":
				return Reply(Load("weapons.json"));
			case "nplay_authenticate":
				if (user == null || (string)user["token"] != (string)content["token"]) return Refused("Invalid user or token");
				return Reply(new JsonObject { ["username"] = (string)user["username"] });
			case "nplay_userinfo":
				if (user == null) return Refused("Unknown user");
				return Reply(new JsonObject { ["avatarUrl"] = user["avatarUrl"]?.DeepClone(), ["clans"] = user["clans"]?.DeepClone(), ["friends"] = user["friends"]?.DeepClone() });
			case "nplay_addstats":
				if (user == null || (string)user["token"] != (string)content["token"]) return Refused("Invalid user or token");
				lock (stats)
				{
					if (!stats.ContainsKey(userId)) stats[userId] = new Dictionary<string, int>();
					foreach (var field in content)
						if (field.Key != "user_id" && field.Key != "token")
							stats[userId][field.Key] = (stats[userId].TryGetValue(field.Key, out int n) ? n : 0) + int.Parse((string)field.Value);
				}
				return new JsonObject { ["success"] = 1 };
		}
		return Refused("Unknown service");
	}

	// The posted fields: url-encoded, or multipart once the form carries binary data.
	static Dictionary<string, byte[]> Form(HttpListenerRequest request)
	{
		Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
		MemoryStream body = new MemoryStream();
		request.InputStream.CopyTo(body);
		string text = Encoding.Latin1.GetString(body.ToArray());
		string type = request.ContentType ?? string.Empty;
		int boundary = type.IndexOf("boundary=");
		if (boundary < 0)
		{
			foreach (string pair in text.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = Encoding.UTF8.GetBytes(WebUtility.UrlDecode(pair.Substring(eq + 1)));
			}
			return fields;
		}
		foreach (string part in text.Split("--" + type.Substring(boundary + 9)))
		{
			int head = part.IndexOf("\r\n\r\n"), name = part.IndexOf("name=\"");
			if (head < 0 || name < 0 || name > head) continue;
			name += 6;
			string value = part.Substring(head + 4);
			if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
			fields[part.Substring(name, part.IndexOf('"', name) - name)] = Encoding.Latin1.GetBytes(value);
		}
		return fields;
	}

	JsonObject FindUser(string userId)
	{
		foreach (JsonNode user in Load("users.json")["users"].AsArray())
			if ((string)user["user_id"] == userId) return user.AsObject();
		return null;
	}

	JsonNode Load(string file)
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(folder, file)));
	}

	JsonObject Reply(JsonNode content)
	{
		return new JsonObject { ["success"] = 1, ["content"] = Encrypt(content.ToJsonString()) };
	}

	static JsonObject Refused(string reason)
	{
		return new JsonObject { ["success"] = 0, ["reason"] = reason };
	}

	// The payload encoding both sides share: AES-CBC, the IV in front, Base64.
	string Encrypt(string plain)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			aes.GenerateIV();
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
			byte[] all = new byte[aes.IV.Length + data.Length];
			aes.IV.CopyTo(all, 0);
			data.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	string Decrypt(string cipher)
	{
		byte[] data = Convert.FromBase64String(cipher);
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
		}
	}
}
