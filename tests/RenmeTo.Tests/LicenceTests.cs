/*
 * Checks which edition and limits the program grants, by changing the trial start and licence
 * values under its per-user registry key. The constructor saves both values and then deletes them,
 * so each test starts as a fresh, unlicensed trial. Dispose writes the saved values back, or
 * deletes any value that was absent before.
 */
using System;
using System.IO;
using Microsoft.Win32;
using RenmeTo;
using Xunit;

// Licence and trial, through the program's own per-user registry state (restored afterwards).
public class LicenceTests : IDisposable
{
    /// <summary>
    /// The values as found before the test; null means the value did not exist.
    /// </summary>
    readonly object _start, _lic;

    public LicenceTests()
    {
        using (var k = Registry.CurrentUser.CreateSubKey(MLicense.Key))
        {
            _start = k.GetValue(TrialState.StartValue);
            _lic = k.GetValue(MLicense.LicenseValue);
            // With false, DeleteValue does not throw when the value is missing.
            k.DeleteValue(TrialState.StartValue, false);
            k.DeleteValue(MLicense.LicenseValue, false);
        }
    }

    public void Dispose()
    {
        using (var k = Registry.CurrentUser.CreateSubKey(MLicense.Key))
        {
            if (_start != null) k.SetValue(TrialState.StartValue, _start); else k.DeleteValue(TrialState.StartValue, false);
            if (_lic != null) k.SetValue(MLicense.LicenseValue, _lic); else k.DeleteValue(MLicense.LicenseValue, false);
        }
    }

    [Fact]
    public void FreshTrialAllowsViews_AfterTrialLimitsApply()
    {
        Assert.False(MLicense.DevelopmentMode);
        // No trial start value means no days used yet.
        Assert.Equal(0, TrialState.GetDaysUsed());
        Assert.Equal(Edition.Unlicensed, MLicense.GetEdition());
        Assert.True(MLicense.GetLimit(Limitation.Num_mdi_views) > 1);
        Assert.NotEqual(0, MLicense.GetLimit(Limitation.Servers));

        using (var k = Registry.CurrentUser.CreateSubKey(MLicense.Key))
            k.SetValue(TrialState.StartValue, DateTime.UtcNow.AddDays(-TrialState.Days - 1).ToString("o"));
        Assert.Equal(TrialState.Days + 1, TrialState.GetDaysUsed());
        Assert.Equal(Edition.Free, MLicense.GetEdition());
        Assert.Equal(0, MLicense.GetLimit(Limitation.Servers));
        Assert.Equal(1, MLicense.GetLimit(Limitation.Num_server_connections));
        using (var k = Registry.CurrentUser.CreateSubKey(MLicense.Key))
            k.SetValue(TrialState.StartValue, DateTime.UtcNow.AddDays(99).ToString("o"));
        Assert.Equal(Edition.Free, MLicense.GetEdition());
        using (var dlg = new WinPleasePay(4))
        {
            // Under Free the MDI view limit is 4, as the assertion below shows.
            dlg.Message += string.Format("Only {0} windows allowed", MLicense.GetLimit(Limitation.Num_mdi_views));
            // Closing as soon as the dialog is shown lets ShowDialog return.
            dlg.Shown += (s, e) => dlg.Close();
            dlg.ShowDialog();
            Assert.Contains("Only 4 windows allowed", dlg.Message);
        }
    }

    [Fact]
    public void LicenceFileRefused_UninstallClears()
    {
        string path = Path.GetTempFileName();
        try
        {
            File.WriteAllText(path, "any licence text");
            // Arbitrary text is refused (false) and the edition stays Unlicensed, yet the licence
            // value is present in the key afterwards; Uninstall then removes it.
            Assert.False(MLicense.StoreInRegistry(path));
            Assert.Equal(Edition.Unlicensed, MLicense.GetEdition());
            using (var k = Registry.CurrentUser.OpenSubKey(MLicense.Key))
                Assert.NotNull(k.GetValue(MLicense.LicenseValue));
            MLicense.Uninstall();
            using (var k = Registry.CurrentUser.OpenSubKey(MLicense.Key))
                Assert.Null(k.GetValue(MLicense.LicenseValue));
        }
        finally { File.Delete(path); }
    }
}
