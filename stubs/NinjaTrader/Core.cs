// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): its global settings and the
// factories of its Direct2D renderer, which is not rebuilt.
using System;

namespace NinjaTrader.Core
{
	/// <summary>
	/// Settings and shared objects of the platform.
	/// </summary>
	public static class Globals
	{
		/// <summary>
		/// The folder the platform is installed in. A setting: it starts as the folder of the running program.
		/// </summary>
		public static string InstallDir
		{ get; set; } = AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// The Direct2D factory, handed in by the platform's renderer.
		/// </summary>
		public static SharpDX.Direct2D1.Factory D2DFactory
		{ get; set; }

		/// <summary>
		/// The DirectWrite factory, handed in by the platform's renderer.
		/// </summary>
		public static SharpDX.DirectWrite.Factory DirectWriteFactory
		{ get; set; }
	}
}
