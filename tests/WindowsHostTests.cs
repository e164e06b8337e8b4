using System;
using System.IO;
using Helpers;
using Xunit;

public class WindowsHostTests
{
    [Fact]
    public void ConnectionStateAndPhoneBookComeFromTheHostSettings()
    {
        var settings = Path.GetTempFileName();
        File.WriteAllText(settings, "online=0\nentry=Office dial-up connection\nentry=Home\n");
        Environment.SetEnvironmentVariable("WINHOST_SETTINGS", settings);
        try
        {
            int flags = 0, error = 0;
            Assert.False(WinInet.IsInternetConnected(ref flags, ref error));
            Assert.Equal(new[] { "Office dial-up connection", "Home" }, RasApi.GetEntryNames());
            File.WriteAllText(settings, "online=1\n");
            Assert.True(WinInet.IsInternetConnected(ref flags, ref error));
            Assert.Equal(-1, error);
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINHOST_SETTINGS", null);
            File.Delete(settings);
        }
    }
}
