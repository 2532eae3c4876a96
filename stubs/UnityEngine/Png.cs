// Stand-in for the game engine (not on these machines): what its image codec does for the
// scripts, writing a real PNG file and reading a PNG's size.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	static class Png
	{
		static uint[] m_crcTable;

		internal static byte[] encode(int width, int height, Color32[] pixels)
		{
			var raw = new MemoryStream();
			using(var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				// Rows go top first; the texture's row 0 is the bottom.
				for(int y = height - 1; y >= 0; y--) {
					z.WriteByte(0);
					for(int x = 0; x < width; x++) {
						var p = pixels[y * width + x];
						z.WriteByte(p.r); z.WriteByte(p.g); z.WriteByte(p.b); z.WriteByte(p.a);
					}
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			write_int(header, width); write_int(header, height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			write_chunk(png, "IHDR", header.ToArray());
			write_chunk(png, "IDAT", raw.ToArray());
			write_chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// A blank texture of the file's size.
		internal static Texture2D read_texture(string file, string name)
		{
			var b = File.ReadAllBytes(file);
			int w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
			int h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
			return new Texture2D(w, h) { name = name };
		}

		static void write_chunk(Stream s, string type, byte[] data)
		{
			write_int(s, data.Length);
			var body = new byte[4 + data.Length];
			for(int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			write_int(s, (int)crc(body));
		}

		static void write_int(Stream s, int v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}

		static uint crc(byte[] data)
		{
			if(m_crcTable == null) {
				m_crcTable = new uint[256];
				for(uint n = 0; n < 256; n++) {
					uint c = n;
					for(int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					m_crcTable[n] = c;
				}
			}
			uint r = 0xFFFFFFFFu;
			foreach(var b in data) r = m_crcTable[(r ^ b) & 0xFF] ^ (r >> 8);
			return r ^ 0xFFFFFFFFu;
		}
	}
}
