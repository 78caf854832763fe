using System;
using System.Globalization;

namespace RenmeTo
{
	// The rest of MChart (BluffUi.cs).
	public partial class MChart
	{
		// Y values that are no numbers take the default.
		protected static void ExpectNumeric(object[] data, string def)
		{
			double d;
			for (int i = 0; i < data.Length; i++)
				if (!double.TryParse(Convert.ToString(data[i], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					data[i] = def;
		}
	}
}
