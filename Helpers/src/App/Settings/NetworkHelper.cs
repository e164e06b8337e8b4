namespace App.Settings;

public class NetworkHelper
{
	// WindowController.GetRequestUri, whose file is not built (NetworkWebResponse uses it).
	internal static System.Uri GetRequestUri<T0>(T0 request, char seed, short key) where T0 : System.Net.WebRequest
	{
		return request.RequestUri;
	}

	[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", SetLastError = true)]
	private static extern bool InternetGetConnectedState(out int flags, int reserved);

	[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetAttemptConnect", SetLastError = true)]
	public static extern int InternetAttemptConnect(uint reserved);

	[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetHangUp", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	public static extern int InternetHangUp([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int connection, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int reserved);

	[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetAutodialHangup", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	public static extern bool InternetAutodialHangup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int reserved);

	[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetDial", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	public static extern int InternetDial(System.IntPtr parentWindow, [System.Runtime.InteropServices.In] string connectoid, uint flags, ref int connection, uint reserved);

	public static bool IsInternetConnected(ref int connectionFlags, ref int lastError)
	{
		// The result is ignored; only the state query below decides the return value.
		InternetAttemptConnect(0u);
		// -1 marks success; it is replaced only when the connected-state query fails.
		lastError = -1;
		bool connected = InternetGetConnectedState(out connectionFlags, 0);
		if (!connected)
		{
			lastError = DownloadPresenter.GetWin32Error(798, 867);
		}
		return connected;
	}

	static NetworkHelper()
	{
		OptionsPanel.EnsureResolverHooked();
	}

	internal static void SetPasswordChar<TTextBox>(TTextBox textBox, char passwordChar, short keyA, short keyB) where TTextBox : System.Windows.Forms.TextBox
	{
		// The text box changes only when keyA XOR keyB equals 120; otherwise the call does
		// nothing.
		if ((keyB ^ keyA) - 120 == 0)
		{
			textBox.PasswordChar = passwordChar;
		}
	}

	internal static long GetContentLength<TRequest>(TRequest request, int keyA, int keyB) where TRequest : System.Net.WebRequest
	{
		// Only keyA XOR keyB equal to 20 reads the request; any other pair returns a fixed 8.
		if ((keyA ^ keyB) - 20 == 0)
		{
			return request.ContentLength;
		}
		return 8L;
	}

	internal static System.Drawing.Graphics GetGraphics<TControl>(TControl control, char keyA, char keyB) where TControl : System.Windows.Forms.Control
	{
		// The caller owns the returned Graphics and must dispose it.
		return control.CreateGraphics();
	}

	internal static void ConfigureFileDialog<TValue, TDialog>(TDialog dialog, TValue value, int keyA, int keyB) where TValue : class where TDialog : System.Windows.Forms.FileDialog
	{
		// Key XOR 20 picks the field: 0 sets DefaultExt, 1 sets FileName, anything else leaves the
		// dialog unchanged. A non-string value throws InvalidCastException; null passes through.
		switch ((keyB ^ keyA) - 20)
		{
		case 0:
			dialog.DefaultExt = (string)(object)value;
			break;
		case 1:
			dialog.FileName = (string)(object)value;
			break;
		}
	}

	internal sealed class CheckBoxHolder
	{
		internal System.Windows.Forms.CheckBox Toggle;
	}
}
