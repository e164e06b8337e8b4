using System;
using System.IO;
using Xunit;

public class WindowsHostTests
{
    [Fact]
    public void PhoneBookEntriesComeFromTheHostSettings()
    {
        var settings = Path.GetTempFileName();
        File.WriteAllText(settings, "online=0\nentry=Office\nentry=Home\n");
        Environment.SetEnvironmentVariable("WINHOST_SETTINGS", settings);
        try
        {
            Assert.Equal(new[] { "Office", "Home" }, App.Settings.RasNative.EnumEntryNames());
            File.WriteAllText(settings, "online=1\n");
            Assert.Null(App.Settings.RasNative.EnumEntryNames());
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINHOST_SETTINGS", null);
            File.Delete(settings);
        }
    }
}
