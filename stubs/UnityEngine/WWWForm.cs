// Stand-in for Unity's WWWForm: url-encoded fields, or multipart once binary data is added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		sealed class Part
		{
			public string field, fileName;
			public byte[] data;
		}

		readonly List<Part> parts = new List<Part>();
		readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
		bool multipart;

		/// <summary>
		/// Only the string form exists here; Unity also accepts an int value and a chosen encoding.
		/// </summary>
		public void AddField(string fieldName, string value)
		{
			parts.Add(new Part { field = fieldName, data = Encoding.UTF8.GetBytes(value ?? "") });
		}

		/// <summary>
		/// No file name or MIME type can be passed here, unlike Unity's overloads.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents)
		{
			multipart = true;
			parts.Add(new Part { field = fieldName, data = contents ?? new byte[0], fileName = fieldName + ".dat" });
		}

		internal string ContentType
		{
			get { return multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"; }
		}

		internal byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				if (!multipart)
				{
					var sb = new StringBuilder();
					foreach (Part p in parts)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WebUtility.UrlEncode(p.field)).Append('=').Append(WebUtility.UrlEncode(Encoding.UTF8.GetString(p.data)));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				foreach (Part p in parts)
				{
					string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.field + "\"";
					if (p.fileName != null) head += "; filename=\"" + p.fileName + "\"\r\nContent-Type: application/octet-stream";
					else head += "\r\nContent-Type: text/plain; charset=utf-8";
					Write(ms, head + "\r\n\r\n");
					ms.Write(p.data, 0, p.data.Length);
					Write(ms, "\r\n");
				}
				Write(ms, "--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write(Stream s, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			s.Write(b, 0, b.Length);
		}
	}
}
