using System;

namespace RenmeTo
{
	// Temporary entry point while Program.cs (licence → main window) is not yet in the build;
	// removed when Program.cs joins it.
	internal static class PendingStart
	{
		[STAThread]
		static int Main()
		{
			Console.Error.WriteLine("RenmeTo: the main window (Program → WinTemp) is not in the build yet; see README.md.");
			return 1;
		}
	}
}
