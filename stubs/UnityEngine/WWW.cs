// Stand-in for the Unity engine's WWW download: reads a file:// URL, or an http one through
// HttpClient, at once so piped commands cannot outrun it, and makes a Texture2D whose size comes
// from the PNG header.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW
	{
		readonly byte[] data;
		readonly string failure;
		Texture2D _texture;

		public WWW(string url)
		{
			var uri = new Uri(url);
			try
			{
				data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath)
					: new HttpClient().GetByteArrayAsync(uri).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		/// <summary>
		/// The download ends in the constructor.
		/// </summary>
		public bool isDone { get { return true; } }

		public string error { get { return failure ?? (IsPng(data) ? null : "Not a PNG image"); } }

		static bool IsPng(byte[] b)
		{
			return b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
		}

		static int BigEndian(byte[] b, int at)
		{
			return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}

		/// <summary>
		/// Width and height are read from the PNG's IHDR chunk.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				if (_texture == null && error == null)
					_texture = new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
				return _texture;
			}
		}
	}
}
