using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Helpers;
using Xunit;

public class HiddenStringAndKeyTests
{
    [Fact]
    public void LookupGivesOneOpaqueTokenPerArguments()
    {
        var first = ImageResources.DecryptString(1, 875226779, 'ý');
        Assert.Equal(first, ImageResources.DecryptString(1, 875226779, 'ý'));
        Assert.NotEqual(first, ImageResources.DecryptString(7, 875231076, '\u00C3'));
        Assert.StartsWith("s.", first);
        Assert.Equal(StringDecoder.LookupString(242927132, 6, typeof(object), 0L), StringDecoder.LookupString(242927132, 6, typeof(object), 0L));
    }

    [Fact]
    public void KeyCheckedHelperActsOnlyWithItsKeys()
    {
        Assert.Equal(Color.FromArgb(1, 2, 3), Helpers.Record.MakeColor(1, 2, 3, 0, 93));
        Assert.Equal(default(Color), Helpers.Record.MakeColor(1, 2, 3, 0, 92));
        Assert.Equal(Marshal.SizeOf(typeof(App.Settings.RasNative.RasEntryName)), RegistryUtil.GetMarshalSize(typeof(App.Settings.RasNative.RasEntryName), 510, 472));
        Assert.Equal(0, RegistryUtil.GetMarshalSize(typeof(App.Settings.RasNative.RasEntryName), 510, 473));
    }

    [Fact]
    public void SwitchHelperPicksTheActionByItsKeys()
    {
        using (var control = new Control())
        {
            control.Show();
            MainForm4.ShowControl(control, 0, 117);
            Assert.False(control.Visible);
            MainForm4.ShowControl(control, 0, 118);
            Assert.True(control.Visible);
            MainForm4.ShowControl(control, 0, 119);
            Assert.True(control.Visible);
        }
    }
}
