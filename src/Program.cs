/*
 * Starts the Windows Forms application. In development mode it hands off to a test entry point;
 * otherwise it sets visual styles and text rendering, applies the saved skin, checks licensing and
 * runs the main window. Startup failures are logged with their stack trace and shown in a message
 * window. Helpers count other running processes that match a name and copy a library from the Ext
 * subfolder beside the executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using MongoDB.Bson;
using MongoDB.Driver;
using MUI = RenmeTo;
using RenmeTo;

namespace RenmeTo
{
	using ComponentFactory.Krypton.Toolkit;

	[LicenseProvider(typeof(Class24))]
	internal sealed partial class Program : IMSettingConsumer
	{
		
		public Program()
		{
		}

		[STAThread()]
		static void Main()
		{
			if ((MLicense.DevelopmentMode ? 1 : 0) == 1)
			{
				MainTesting();
				return;
			}

			MLog.Write.Info("EnableVisualStyles()...");
			
				// Each of these two calls is wrapped on its own, so a failure is ignored and
				// startup continues.
				try {
					Application.EnableVisualStyles();
				} catch {
				}
			
			MLog.Write.Info("SetCompatibleTextRenderingDefault(false)...");
			
				try {
					Application.SetCompatibleTextRenderingDefault(false);
				} catch {
				}
			
			try
			{
				MLog.Write.Info("UseSettings()...");
				new Program().UseSettings();
				MLog.Write.Info("SetupLicensing()...");
				// When licensing setup returns false, startup stops after logging and no window is
				// shown.
				if (!SetupLicensing())
				{
					MLog.Write.Info("FAILED: SetupLicensing()...");
					return;
				}

				MLog.Write.Info("Application.Run()...");
				Application.Run(new WinTemp());
			}
			catch (Exception ex)
			{
				MLog.Write.Info("Mango failed." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
				new WinMessage("Mango failed", ex).ShowDialog();
			}
		}

		private static int CountApps()
		{
			int count = 0;
			try
			{
				Process currentProcess = Process.GetCurrentProcess();
				Process[] processes = Process.GetProcesses();
				for (int i = 0; i < processes.Length; i += 1)
				{
					Process process = processes[i];
					// Skips the current process. A match needs a window title starting with
					// "mango", plus that word in the module name, process name or file path, all
					// compared in lower case.
					if (process.Id != currentProcess.Id && process.MainWindowTitle.ToLower().StartsWith("mango"))
					{
						string moduleName = process.MainModule.ModuleName.ToLower();
						string processName = process.ProcessName.ToLower();
						string fileName = process.MainModule.FileName.ToLower();
						
						if (!moduleName.Contains("mango"))
						{
							if (!processName.Contains("mango"))
							{
								if (!fileName.Contains("mango"))
								{
									continue;
								}
							}
						}
						count += 1;
					}
				}
			}
			catch (Exception)
			{
			}
			return count;
		}

		public void UseSettings()
		{
			try
			{
				var manager = new KryptonManager();
				int app_Skin = Properties.Settings.Default.App_Skin;
				switch (app_Skin)
				{
				// Any skin number other than 0, 1 or 2 falls back to the Office 2007 blue palette.
				default:
					manager.GlobalPalette = KryptonManager.PaletteOffice2007Blue;
					break;
				
				case 0:
					manager.GlobalPalette =  KryptonManager.PaletteOffice2010Blue;
					break;
				
				case 1:
					manager.GlobalPalette =  KryptonManager.PaletteOffice2007Silver;
					break;
				
				case 2:
					manager.GlobalPalette = KryptonManager.PaletteOffice2010Silver;
					break;
				}
			}
			catch (Exception ex)
			{
				new WinMessage("Failed to apply user skin, done.", ex).ShowDialog();
			}
		}

        private static void CopyFile(string dllName)
        {
            string extFolder = "\\Ext";
            DirectoryInfo directory = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;
            FileInfo source = new FileInfo(directory.FullName + extFolder + "\\" + dllName);
            FileInfo target = new FileInfo(directory.FullName + "\\" + dllName);
            // The copy happens only when no file of that name already sits beside the executable,
            // so an existing one is never overwritten.
            if (!target.Exists)
            {
                source.CopyTo(target.FullName);
            }
        }
	}
}
