// Stand-in for Unity's WWW: file:// read from disk, http(s) fetched on a background task; pictures give a blank texture of their size.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly string address;
		readonly Task<Result> task;
		Texture2D tex;
		AssetBundle bundle;

		sealed class Result
		{
			public byte[] bytes = new byte[0];
			public string error;
		}

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.ContentType) { }

		WWW(string url, byte[] postData, string contentType)
		{
			address = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) task = Task.FromResult(new Result { error = "<url> malformed" });
			else if (uri.IsFile) task = Task.FromResult(ReadFile(uri));
			else if (uri.Scheme == "http" || uri.Scheme == "https") task = Fetch(uri, postData, contentType);
			else task = Task.FromResult(new Result { error = "unsupported URL" });
		}

		static Result ReadFile(Uri uri)
		{
			string path = uri.LocalPath;
			if (!File.Exists(path)) return new Result { error = "Couldn't open file " + path };
			return new Result { bytes = File.ReadAllBytes(path) };
		}

		static async Task<Result> Fetch(Uri uri, byte[] postData, string contentType)
		{
			try
			{
				HttpResponseMessage response;
				if (postData == null) response = await client.GetAsync(uri).ConfigureAwait(false);
				else
				{
					var content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					response = await client.PostAsync(uri, content).ConfigureAwait(false);
				}
				var r = new Result { bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false) };
				if ((int)response.StatusCode >= 400) r.error = (int)response.StatusCode + " " + response.ReasonPhrase;
				return r;
			}
			catch (Exception e)
			{
				return new Result { error = e.InnerException != null ? e.InnerException.Message : e.Message };
			}
		}

		/// <summary>
		/// The version is ignored and nothing is cached; Unity's call keeps downloaded bundles in a
		/// cache by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress is only 0 or 1 here; Unity reports the fraction received so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? task.Result.error : null; } }
		internal byte[] bytes { get { return isDone ? task.Result.bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				if (tex == null && isDone)
				{
					int w = 8, h = 8;
					ImageSize(bytes, ref w, ref h);
					// The texture stays blank and only takes the header's size; Unity's WWW
					// decodes the image's pixels into it.
					tex = new Texture2D(w, h, TextureFormat.ARGB32, false);
				}
				return tex;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && error == null)
				{
					// The bundle is empty and named after the URL; Unity's WWW loads the
					// downloaded bundle's contents.
					bundle = new AssetBundle();
					bundle.name = Path.GetFileNameWithoutExtension(new Uri(address).AbsolutePath);
				}
				return bundle;
			}
		}

		public void Dispose() { }

		// Reads the width and height from a PNG or JPEG header; leaves them as they are for anything else.
		static void ImageSize(byte[] b, ref int w, ref int h)
		{
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return;
			}
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return;
			int i = 2;
			while (i + 9 < b.Length && b[i] == 0xFF)
			{
				int marker = b[i + 1];
				int len = (b[i + 2] << 8) | b[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (b[i + 5] << 8) | b[i + 6];
					w = (b[i + 7] << 8) | b[i + 8];
					return;
				}
				i += 2 + len;
			}
		}

	}
}
