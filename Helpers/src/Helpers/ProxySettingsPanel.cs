/*
 * A Windows Forms panel for editing the proxy settings held in a RegistrySettings2 object. The
 * constructor stores that object in the bindings field and builds the controls, then copies the
 * settings into them. GetValue writes the edited values back into the same object and returns it.
 * Reset reloads the controls from that object. The enable check box turns the whole group box on
 * or off, and the detect button fills the fields from the system default web proxy.
 */
namespace Helpers
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ProxySettingControl.
	/// </summary>
	public class ProxySettingsPanel : UserControl, IDataProvider
	{
		public const string NoProxyFoundMessage = "No default Web proxy found.";

		private System.Windows.Forms.CheckBox enableCheckBox;
		private System.Windows.Forms.Label hostLabel;
		private System.Windows.Forms.Label userLabel;
		private System.Windows.Forms.TextBox portTextBox;
		private System.Windows.Forms.Button detectButton;
		private FlatGroupBox proxyGroupBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private TreePickerForm ownerDialog = null;

		// Objects -> UI setting mapping
		private UpdateChecker.ProxyBindings bindings;

		static ProxySettingsPanel()
		{
			Record.Initialize();
		}

		public ProxySettingsPanel( RegistrySettings2 settings, TreePickerForm owner )
		{
			bindings.Settings = settings;

			ownerDialog = owner;

			// 
			// Required for Windows Form Designer support.
			// 
			InitializeComponent();
			// This must run after InitializeComponent, because it writes into the text boxes that
			// InitializeComponent creates.
			LoadControls();

			InputHelpers.AttachKeyPressFilter ( portTextBox );

			ControlStyler.ApplyFlatStyleToControls(this.Controls);

			GC.Collect();
		}

		/// <summary>
		/// Copy the mapping from object to UI
		/// </summary>
		private void LoadControls()
		{
			enableCheckBox.Checked = bindings.Settings.IsEnabled;
			bindings.HostTextBox.Text = bindings.Settings.HostName;
			portTextBox.Text = bindings.Settings.Port.ToString();
			bindings.UserTextBox.Text = bindings.Settings.LogPath;
			bindings.PasswordTextBox.Text = bindings.Settings.CachePath;

			// The handler ignores both of its arguments, so passing nulls just matches the group
			// box's enabled state to the check box value that was just loaded.
			OnEnableCheckedChanged ( null, null );
		}

		public void Reset()
		{
			LoadControls();
		}

		public object GetValue()
		{
			bindings.Settings.IsEnabled = enableCheckBox.Checked;
			bindings.Settings.HostName = bindings.HostTextBox.Text;

			try
			{
				// int.Parse throws on empty text, non-numeric text or a value outside int range.
				// The catch block then focuses the port box, shows a message and rethrows. By that
				// point IsEnabled and HostName are already written, but the two fields below are
				// not.
				bindings.Settings.Port = int.Parse(portTextBox.Text);
			}
			catch (Exception e)
			{
				ActiveControl = portTextBox;
				MessageBox.Show(
								ownerDialog,
								"Invalid listen port number!",
								ownerDialog.Text,
								MessageBoxButtons.OK
								);

				throw e;
			}

			bindings.Settings.LogPath = bindings.UserTextBox.Text;
			bindings.Settings.CachePath = bindings.PasswordTextBox.Text;

			return bindings.Settings;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.proxyGroupBox = new FlatGroupBox();
			this.detectButton = new System.Windows.Forms.Button();
			this.bindings.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.bindings.UserTextBox = new System.Windows.Forms.TextBox();
			this.portTextBox = new System.Windows.Forms.TextBox();
			this.bindings.HostTextBox = new System.Windows.Forms.TextBox();
			this.bindings.PasswordLabel = new System.Windows.Forms.Label();
			this.userLabel = new System.Windows.Forms.Label();
			this.bindings.PortLabel = new System.Windows.Forms.Label();
			this.hostLabel = new System.Windows.Forms.Label();
			this.enableCheckBox = new System.Windows.Forms.CheckBox();
			this.proxyGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.proxyGroupBox.Controls.AddRange(new Control[] {
													this.detectButton,
													this.bindings.PasswordTextBox,
													this.bindings.UserTextBox,
													this.portTextBox,
													this.bindings.HostTextBox,
													this.bindings.PasswordLabel,
													this.userLabel,
													this.bindings.PortLabel,
													this.hostLabel});
			this.proxyGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.proxyGroupBox.Location = new Point(10, 15);
			this.proxyGroupBox.Name = "Proxy";
			this.proxyGroupBox.Size = new Size(375, 95);
			this.proxyGroupBox.TabIndex = 0;
			this.proxyGroupBox.TabStop = false;
			this.detectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.detectButton.Location = new Point(10, 63);
			this.detectButton.Name = ResourceHost.DecodeString(null, 1600164685, 'Í', 8);
			this.detectButton.TabIndex = 8;
			this.detectButton.Text = StringDecoder.LookupString(242928005, 4, typeof(GraphicsHelper), 3L);
			this.detectButton.Click += new System.EventHandler(this.OnDetectClick);
			this.bindings.PasswordTextBox.Location = new Point(285, 38);
			this.bindings.PasswordTextBox.Name = "proxyPassword";
			this.bindings.PasswordTextBox.PasswordChar = '*';
			this.bindings.PasswordTextBox.Size = new Size(80, 20);
			this.bindings.PasswordTextBox.TabIndex = 7;
			this.bindings.PasswordTextBox.Text = ChangeTracker.DecodeString(2104074321, 5, null, 'G');
			this.bindings.UserTextBox.Location = new Point(200, 38);
			this.bindings.UserTextBox.Name = StringDecoder.LookupString(242928670, 3, typeof(ItemBrowser.ItemSorter.SortKey), 13L);
			this.bindings.UserTextBox.Size = new Size(80, 20);
			this.bindings.UserTextBox.TabIndex = 6;
			this.bindings.UserTextBox.Text = ChangeTracker.DecodeString(2104074326, 2, null, '\u0003');
			this.portTextBox.Location = new Point(155, 38);
			this.portTextBox.Name = StringDecoder.LookupString(242928674, 3, typeof(MainForm.InnerData), 14L);
			this.portTextBox.Size = new Size(40, 20);
			this.portTextBox.TabIndex = 5;
			this.portTextBox.Text = ChangeTracker.DecodeString(2104074327, 3, null, 'ø');
			this.bindings.HostTextBox.Location = new Point(10, 38);
			this.bindings.HostTextBox.Name = SocketWebResponse.DecodeString(2, 9, 4, 1544756469);
			this.bindings.HostTextBox.Size = new Size(140, 20);
			this.bindings.HostTextBox.TabIndex = 4;
			this.bindings.HostTextBox.Text = ChangeTracker.DecodeString(2104074326, 2, null, 'j');
			this.bindings.PasswordLabel.Location = new Point(285, 20);
			this.bindings.PasswordLabel.Name = "Port:";
			this.bindings.PasswordLabel.Size = new Size(80, 13);
			this.bindings.PasswordLabel.TabIndex = 3;
			this.bindings.PasswordLabel.Text = SocketWebResponse.DecodeString(12, 21, 4, 1544756370);
			this.userLabel.Location = new Point(200, 20);
			this.userLabel.Name = ChangeTracker.DecodeString(2104075038, 0, null, '\u008C');
			this.userLabel.Size = new Size(80, 13);
			this.userLabel.TabIndex = 2;
			this.userLabel.Text = ResourceHost.DecodeString(null, 1600164364, ')', 6);
			this.userLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bindings.PortLabel.Location = new Point(155, 20);
			this.bindings.PortLabel.Name = ChangeTracker.DecodeString(2104074394, 6, null, 'ª');
			this.bindings.PortLabel.Size = new Size(40, 13);
			this.bindings.PortLabel.TabIndex = 1;
			this.bindings.PortLabel.Text = StringDecoder.LookupString(242926670, 8, typeof(ImageLoader), 15L);
			this.bindings.PortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.hostLabel.Location = new Point(10, 20);
			this.hostLabel.Name = FileDownloader.AbortTransferException.ReadLookupString(1382833524, null, 3);
			this.hostLabel.Size = new Size(140, 13);
			this.hostLabel.TabIndex = 0;
			this.hostLabel.Text = StringDecoder.LookupString(242926669, 2, typeof(ExceptionEventArgs), 0L);
			this.hostLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			enableCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			enableCheckBox.Location = new Point(20, 10);
			enableCheckBox.Name = SocketWebResponse.DecodeString(5, 30, 0, 1544756477);
			enableCheckBox.TabIndex = 1;
			enableCheckBox.Text = SymmetricEncryptor.GetCachedString(6, 3L, 231395078, 2);
			enableCheckBox.CheckedChanged += new System.EventHandler(this.OnEnableCheckedChanged);
			this.Controls.AddRange(new Control[] {
													 this.enableCheckBox,
													 this.proxyGroupBox});
			this.Name = MenuPresenter.ResolveString(4, typeof(MainForm6.FileEntry), 571030031, null);
			this.Size = new System.Drawing.Size(400, 350);
			this.proxyGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void OnEnableCheckedChanged(object sender, System.EventArgs e)
		{
			proxyGroupBox.Enabled = enableCheckBox.Checked;
		}

		private void OnDetectClick(object sender, System.EventArgs e)
		{
			object defaultProxy = System.Net.WebRequest.DefaultWebProxy;
			// Only a WebProxy instance is handled. Any other proxy type, or a WebProxy with no
			// Address, takes the not-found branch below.
			System.Net.WebProxy webProxy = defaultProxy as System.Net.WebProxy;

			if (webProxy == null || webProxy.Address == null)
			{
				System.Windows.Forms.MessageBox.Show(ownerDialog, SocketWebResponse.DecodeString(24, 0, 2, 1544756040), ownerDialog.Text, System.Windows.Forms.MessageBoxButtons.OK);
				return;
			}

			bindings.HostTextBox.Text = webProxy.Address.Host;
			portTextBox.Text = webProxy.Address.Port.ToString();

			System.Net.NetworkCredential credential = webProxy.Credentials as System.Net.NetworkCredential;
			// The user and password boxes change only when the credentials are a
			// NetworkCredential. Otherwise their existing text stays.
			if (credential != null)
			{
				bindings.UserTextBox.Text = credential.UserName;
				bindings.PasswordTextBox.Text = credential.Password;
			}
		}

		internal sealed class ComponentHolder
		{
			internal System.ComponentModel.IContainer Components;

			internal ComponentHolder()
			{
			}
		}

		/// <summary>
		/// Returns the item's Checked state only when key1 XOR key2 equals 10. For example, 12 and
		/// 6 give 10, while 12 and 5 give 9, which returns false.
		/// </summary>
		internal static bool IsChecked<T>(T menuItem, int key1, int key2) where T : MenuItem
		{
			if ((key1 ^ key2) != 10)
			{
				return false;
			}
			return menuItem.Checked;
		}
	}
}
