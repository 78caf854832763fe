// The hidden-value tables read by WinInsertDoc, WinUser and ProgressForm are not in the source:
// every lookup answers a neutral value (empty text, 0, the default font size).
using System.Windows.Forms;

static class Literals
{
	public static class StringLookup
	{
		public static string ag(int id) => "";
		public static string Get(int id) => "";
	}

	public static class IntLookup
	{
		public static int ae(int id) => 0;
		public static int Get(int id) => 0;
		public static float hv(int id) => Control.DefaultFont.Size;
	}
}

static class Bootstrap
{
	public static void Initialize() { }
}
