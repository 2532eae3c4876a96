/*
 * Drives the player through screen sizes and checks what follows them. It reads screenshot sizes
 * from the PNG header, and checks the letterbox vertices and the orthographic size of the main
 * camera.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace tests
{
	/// What follows the screen: screenshots, the letterbox bars and the 2D camera.
	public class ScreenTests : PlayerTest
	{
		/// The width and height in a PNG file's header.
		int[] png_size(string name)
		{
			var b = File.ReadAllBytes(Path.Combine(m_folder, name));
			// After the 8-byte signature and the chunk's length and type, IHDR holds the width and
			// height as big-endian 32-bit values.
			return new[] { (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] };
		}

		[Fact]
		public void f5_saves_numbered_screenshots_of_the_screen()
		{
			run("wait 1.5", "key F5", "screen 1920 1080", "key F5");
			// The first shot is taken at the starting portrait size, 1080 × 1920.
			Assert.Equal(new[] { 1080, 1920 }, png_size("ss00.png"));
			Assert.Equal(new[] { 1920, 1080 }, png_size("ss01.png"));
		}

		[Fact]
		public void letterbox_and_camera_follow_the_aspect()
		{
			run("wait 1.5");
			var painter = find<lanralin.LetterBoxPainter>("LetterBox");
			var camera = find<Camera>("Main Camera");
			Assert.Equal(0, painter.vertex_count);
			Assert.Equal(960f, camera.orthographicSize, 3);

			run("screen 1080 2340", "wait 0.1");
			// A taller screen adds bars, and the camera's size grows by 2340/1920.
			Assert.Equal(8, painter.vertex_count);
			Assert.Equal(960f * 2340 / 1920, camera.orthographicSize, 2);

			run("screen 2340 1080", "wait 0.1");
			Assert.Equal(8, painter.vertex_count);
			Assert.Equal(960f, camera.orthographicSize, 3);
		}
	}
}
