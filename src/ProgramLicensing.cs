using System;
using System.Windows.Forms;

namespace RenmeTo
{
	internal sealed partial class Program
	{
		/// <summary>
		/// Starts or continues the trial (shown with its days left); after it the free edition's
		/// limits apply. False when the licence state can't be read or kept.
		/// </summary>
		private static bool SetupLicensing()
		{
			try
			{
				if (MLicense.GetEdition() == Edition.Unlicensed)
					using (WinTrial trial = new WinTrial(TrialState.Days - TrialState.GetDaysUsed()))
						trial.ShowDialog();
				return true;
			}
			catch (Exception ex)
			{
				MLog.Write.Info("Licensing failed: " + ex.Message);
				return false;
			}
		}

		private static void MainTesting()
		{
			Application.EnableVisualStyles();
			Application.Run(new Testing.WinJavaScript());
		}
	}
}
