using System.Windows.Forms;

namespace RenmeTo
{
	// The number boxes of the find criteria, Map Reduce and Profiling. Mono's UpDownBase leaves its
	// ChangingText flag set when the box is given the text it already shows, and then takes the
	// user's next edit for its own, so Value misses it. As under .NET, the flag is cleared after
	// every text the box is given, and the shown number is what Value returns.
	public class ComNumericUpDown : NumericUpDown
	{
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; ChangingText = false; }
		}
	}
}
