/*
 * A user control that edits proxy settings: a check box enables a group of address, port, user
 * name and password fields that are loaded from a settings object and written back to it. The
 * constructor stores the settings and owner, builds the controls and then loads them.
 * ByteTableHolder copies the fields back into the same settings object, and a detect button can
 * fill the fields from the system proxy. The nested FormControls instance holds most of the
 * control references and the settings, so every method reaches them through it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;

namespace App.Settings
{
  public class ProxyCredentialsForm : UserControl, IConfigHost
  {
    public const string NoProxyMessage = "No default Web proxy found.";
    private CheckBox useProxyCheckBox;
    private Label userNameLabel;
    private TextBox userNameBox;
    private TreePickerForm ownerForm;
    private FormControls formControls = new FormControls();

    /// <summary>
    /// A static constructor runs once, before the first instance is created or any static member is
    /// used, so the hook call happens ahead of all the code below.
    /// </summary>
    static ProxyCredentialsForm()
    {
      OptionsPanel.EnsureResolverHooked();
    }

    /// <summary>
    /// Settings are stored before InitializeComponent and LoadControls, and the controls are
    /// created before they are filled, because LoadControls reads both; reordering these steps
    /// would dereference nulls.
    /// </summary>
    public ProxyCredentialsForm(DateMath settings, TreePickerForm owner)
    {
      formControls.Settings = settings;
      ownerForm = owner;
      InitializeComponent();
      LoadControls();
      ControlBinder.Ⴅ(formControls.PortBox);
      LayoutHelper.Ⴈ(ControlLocator.Ⴍ<Control>(this, 351, 377));
      GC.Collect();
    }

    private void LoadControls()
    {
      useProxyCheckBox.Checked = formControls.Settings.dm;
      formControls.AddressBox.Text = formControls.Settings.dn;
      formControls.PortBox.Text = formControls.Settings.Ⴀ.ToString();
      userNameBox.Text = formControls.Settings.dp;
      formControls.PasswordBox.Text = formControls.Settings.Ⴃ;
      // Setting Checked to the value it already has raises no CheckedChanged, so the group's
      // enabled state is synced here by hand after loading.
      OnUseProxyCheckedChanged(null, null);
    }

    /// <summary>
    /// Reloading from the settings object discards any edits that have not been written back
    /// through ByteTableHolder.
    /// </summary>
    public void RefreshControls()
    {
      LoadControls();
    }

    /// <summary>
    /// Fields are written to the settings in order, so a port that fails to parse leaves dm and dn
    /// already updated while dp and Ⴃ keep their old values.
    /// </summary>
    public object ByteTableHolder()
    {
      formControls.Settings.dm = useProxyCheckBox.Checked;
      formControls.Settings.dn = formControls.AddressBox.Text;
      try
      {
        formControls.Settings.Ⴀ = MenuController.ParseValue(formControls.PortBox.Text, 397, 'ǀ');
      }
      catch (Exception ex)
      {
        // Focus moves to the port box so the user lands on the field to correct before the error
        // is passed on to the caller.
        ActiveControl = formControls.PortBox;
        MessageBox.Show(ownerForm, TimedWebClient.DecodeString(29, 183009103, 0), ownerForm.Text, MessageBoxButtons.OK);
        throw ex;
      }
      formControls.Settings.dp = userNameBox.Text;
      formControls.Settings.Ⴃ = formControls.PasswordBox.Text;
      // The caller gets the same settings instance it passed to the constructor, changed in place
      // rather than copied.
      return formControls.Settings;
    }

    /// <summary>
    /// The components container is disposed only on explicit disposal; base.Dispose then handles
    /// the child controls added through Controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (formControls.Components != null)
        {
          formControls.Components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// The check box sits at (20,10), inside the top edge of the group box at (10,15), and is added
    /// to the form rather than the group, so it stays enabled when the group is disabled.
    /// </summary>
    private void InitializeComponent()
    {
      formControls.ProxyGroup = new FlatGroupBox();
      formControls.DialogButton = new Button();
      formControls.PasswordBox = new TextBox();
      userNameBox = new TextBox();
      formControls.PortBox = new TextBox();
      formControls.AddressBox = new TextBox();
      formControls.PasswordLabel = new Label();
      userNameLabel = new Label();
      formControls.PortLabel = new Label();
      formControls.DomainLabel = new Label();
      useProxyCheckBox = new CheckBox();
      formControls.ProxyGroup.SuspendLayout();
      SuspendLayout();

      formControls.ProxyGroup.Controls.AddRange(new Control[] {
        formControls.DialogButton,
        formControls.PasswordBox,
        userNameBox,
        formControls.PortBox,
        formControls.AddressBox,
        formControls.PasswordLabel,
        userNameLabel,
        formControls.PortLabel,
        formControls.DomainLabel});
      formControls.ProxyGroup.FlatStyle = FlatStyle.System;
      formControls.ProxyGroup.Location = new Point(10, 15);
      formControls.ProxyGroup.Name = ToolBarController.DecodeString(3, 1264502516, typeof(ItemActions.ActionKind));
      formControls.ProxyGroup.Size = new Size(375, 95);
      formControls.ProxyGroup.TabIndex = 0;
      formControls.ProxyGroup.TabStop = false;

      formControls.DialogButton.FlatStyle = FlatStyle.System;
      formControls.DialogButton.Location = new Point(10, 63);
      formControls.DialogButton.Name = ConfigPanel.DecodeString(366546447, 13L, 0);
      formControls.DialogButton.TabIndex = 8;
      formControls.DialogButton.Text = Shared.LookupString(1132628285, null, 3);
      formControls.DialogButton.Click += new EventHandler(OnDetectProxyClick);

      formControls.PasswordBox.Location = new Point(285, 38);
      formControls.PasswordBox.Name = UrlFetchForm.DecodeString(7, 1848154004, 1);
      formControls.PasswordBox.PasswordChar = '*';
      formControls.PasswordBox.Size = new Size(80, 20);
      formControls.PasswordBox.TabIndex = 7;
      formControls.PasswordBox.Text = UrlFetchForm.DecodeString(0, 1848154109, 1);

      userNameBox.Location = new Point(200, 38);
      userNameBox.Name = StringTable.DecodeString(typeof(HelperMarker), 4, 606653286, 3);
      userNameBox.Size = new Size(80, 20);
      userNameBox.TabIndex = 6;
      userNameBox.Text = UrlFetchForm.DecodeString(0, 1848154109, 6);

      formControls.PortBox.Location = new Point(155, 38);
      formControls.PortBox.Name = StringLookup.Ⴓ(null, 6, 1524087750, null);
      formControls.PortBox.Size = new Size(40, 20);
      formControls.PortBox.TabIndex = 5;
      formControls.PortBox.Text = UrlFetchForm.DecodeString(8, 1848154101, 2);

      formControls.AddressBox.Location = new Point(10, 38);
      formControls.AddressBox.Name = RegistryBackup.LookupString(2036988579, 'Ï', 8, typeof(IConfigHost));
      formControls.AddressBox.Size = new Size(140, 20);
      formControls.AddressBox.TabIndex = 4;
      formControls.AddressBox.Text = UrlFetchForm.DecodeString(0, 1848154109, 6);

      formControls.PasswordLabel.Location = new Point(285, 20);
      formControls.PasswordLabel.Name = ConfigPanel.DecodeString(366545421, 14L, 2);
      formControls.PasswordLabel.Size = new Size(80, 13);
      formControls.PasswordLabel.TabIndex = 3;
      formControls.PasswordLabel.Text = StringLookup.Ⴓ(null, 8, 1524087797, null);

      userNameLabel.Location = new Point(200, 20);
      userNameLabel.Name = TimedWebClient.DecodeString(20, 183009180, 2);
      userNameLabel.Size = new Size(80, 13);
      userNameLabel.TabIndex = 2;
      userNameLabel.Text = SettingsControl.DecryptString(2, 645185207, 'Ì');
      userNameLabel.TextAlign = ContentAlignment.MiddleLeft;

      formControls.PortLabel.Location = new Point(155, 20);
      formControls.PortLabel.Name = SettingsControl.DecryptString(1, 645184923, '\u0084');
      formControls.PortLabel.Size = new Size(40, 13);
      formControls.PortLabel.TabIndex = 1;
      formControls.PortLabel.Text = StringLookup.Ⴓ(null, 6, 1524085529, null);
      formControls.PortLabel.TextAlign = ContentAlignment.MiddleLeft;

      formControls.DomainLabel.Location = new Point(10, 20);
      formControls.DomainLabel.Name = StringTable.DecodeString(typeof(SettingsMarker), 0, 606653310, 21);
      formControls.DomainLabel.Size = new Size(140, 13);
      formControls.DomainLabel.TabIndex = 0;
      formControls.DomainLabel.Text = StringLookup.Ⴓ(null, 4, 1524085522, null);
      formControls.DomainLabel.TextAlign = ContentAlignment.MiddleLeft;

      useProxyCheckBox.FlatStyle = FlatStyle.System;
      useProxyCheckBox.Location = new Point(20, 10);
      useProxyCheckBox.Name = TimedWebClient.DecodeString(0, 183009167, 5);
      useProxyCheckBox.TabIndex = 1;
      useProxyCheckBox.Text = StringLookup.Ⴓ(null, 7, 1524085483, null);
      useProxyCheckBox.CheckedChanged += new EventHandler(OnUseProxyCheckedChanged);

      Controls.AddRange(new Control[] {
        useProxyCheckBox,
        formControls.ProxyGroup});
      Name = ToolBarController.DecodeString(4, 1264504464, typeof(MenuStateSynchronizer));
      Size = new Size(400, 350);
      formControls.ProxyGroup.ResumeLayout(false);
      ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// LoadControls also calls this directly with null sender and args, so it must not rely on
    /// either.
    /// </summary>
    private void OnUseProxyCheckedChanged(object sender, System.EventArgs e)
    {
      // DialogButton sits inside ProxyGroup, so turning the proxy off also disables the detect
      // button along with every text box.
      formControls.ProxyGroup.Enabled = useProxyCheckBox.Checked;
    }

    private void OnDetectProxyClick(object sender, System.EventArgs e)
    {
      object proxy = BrowserCookieImporter.GetSystemProxy('x', '>');
      // Fields are filled only for a WebProxy with an address; anything else shows the no-proxy
      // message and leaves the fields untouched.
      if (proxy is WebProxy && ((WebProxy) proxy).Address != null)
      {
        // Only the host and port of the proxy URI are kept; a proxy URI on port 8080 puts "8080"
        // in the port box.
        formControls.AddressBox.Text = ((WebProxy) proxy).Address.Host;
        formControls.PortBox.Text = ((WebProxy) proxy).Address.Port.ToString();
        NetworkCredential credential = (NetworkCredential) ((WebProxy) proxy).Credentials;
        // Without credentials the address and port are still replaced, but the user name and
        // password keep whatever they held.
        if (credential == null)
          return;
        userNameBox.Text = credential.UserName;
        formControls.PasswordBox.Text = credential.Password;
        return;
      }
      MessageBox.Show(ownerForm, StringLookup.Ⴓ(null, 3, 1524085503, null), ownerForm.Text, MessageBoxButtons.OK);
    }

    internal static void SetControlContextMenu<T0, T1>(T0 control, T1 menu, char key1, int key2)
      where T0 : Control
      where T1 : ContextMenu
    {
      control.ContextMenu = menu;
    }

    /// <summary>
    /// Both arguments are cast to string and compared by value, so two nulls are equal, and an
    /// argument that is not a string throws InvalidCastException.
    /// </summary>
    internal static bool IsStringEqual<T0, T1>(T1 first, T0 second, short key1, int key2)
      where T0 : class
      where T1 : class
    {
      return (string)(object)first == (string)(object)second;
    }

    internal static string GetTypeFullName<T0>(T0 type, short key1, int key2) where T0 : Type
    {
      return type.FullName;
    }

    internal static void ConfigureKeepAlive<T0>(T0 request, bool keepAlive, short key1, short key2) where T0 : HttpWebRequest
    {
      request.KeepAlive = keepAlive;
    }

    /// <summary>
    /// Settings here is the object both read by LoadControls and written by ByteTableHolder.
    /// </summary>
    internal sealed class FormControls
    {
      internal Label DomainLabel;
      internal Label PortLabel;
      internal Label PasswordLabel;
      internal TextBox AddressBox;
      internal TextBox PortBox;
      internal TextBox PasswordBox;
      internal Button DialogButton;
      internal FlatGroupBox ProxyGroup;
      internal Container Components;
      internal DateMath Settings;
      internal FormControls()
      {
      }
    }
  }
}
