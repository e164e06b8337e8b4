/*
 * A settings page that copies values from a SettingsStore2 into its controls and, in GetValue,
 * parses them back into the same store. The constructor must run in this order: create the
 * OptionsForm holder, then let InitializeComponent fill it with controls, then load the stored
 * values. A line-speed combo writes rates into HostTextBox through the BaudRates table, and a
 * connection-count combo maps to RowHeight. When the dialog context's currentState equals
 * RestrictedState, counts above ten are refused both on selection and on save. Reset reloads the
 * stored values.
 */
namespace Helpers {
public class ModemSettingsControl : System.Windows.Forms.UserControl, IDataProvider
{
	/// <summary>
	/// Compared with the dialog context's currentState in SelectConnectionCount,
	/// ReadConnectionCount and OnConnectionCountChanged. When they match, the connection count is
	/// capped at ten.
	/// </summary>
	private const MainForm.ItemKind RestrictedState = (MainForm.ItemKind)17;

	/// <summary>
	/// Rates in line-speed combo order, offset by one. For example, 56000 at array index 3 is combo
	/// index 4. The combo's 13 entries are item 0, these 11 rates and a final free-entry item.
	/// </summary>
	protected readonly uint[] BaudRates;

	private System.Windows.Forms.ComboBox lineSpeedComboBox;
	private FlatGroupBox timingGroupBox;
	private System.Windows.Forms.Label thirdValueLabel;
	private System.Windows.Forms.Label secondValueLabel;
	private System.Windows.Forms.TextBox secondValueTextBox;
	private System.Windows.Forms.TextBox thirdValueTextBox;
	private SettingsStore2 settings;
	private System.Windows.Forms.Label connectionsLabel;
	private FlatGroupBox retriesGroupBox;
	/// <summary>
	/// Holds most child controls, which InitializeComponent assigns, plus the owning dialog.
	/// Dispose disposes its Components.
	/// </summary>
	private WinFormsHelpers.OptionsForm controls;

	static ModemSettingsControl()
	{
		Record.Initialize();
	}

	public ModemSettingsControl(SettingsStore2 settings, TreePickerForm dialog)
	{
		controls = new WinFormsHelpers.OptionsForm();
		BaudRates = new uint[] { 14400, 28800, 33600, 56000, 64000, 128000, 256000, 300000, 512000, 1500000, 10000000 };
		this.settings = settings;
		// Set before LoadValues because SelectConnectionCount reads GetContext through Options.
		controls.Options = dialog;
		InitializeComponent();

		// This replaces the designer maximum of 9999, but GetValue converts the value to ushort,
		// so anything above 65535 fails on save.
		controls.CountUpDown.Maximum = decimal.MaxValue;
		// Must follow InitializeComponent, which creates the controls it writes to, and the raised
		// Maximum, so a stored FontSize above 9999 stays inside the range.
		LoadValues();

		InputHelpers.AttachKeyPressFilter(thirdValueTextBox);
		InputHelpers.AttachKeyPressFilter(secondValueTextBox);

		InputHelpers.AttachKeyPressFilter(controls.HostTextBox);
		InputHelpers.AttachKeyPressFilter(controls.ValueTextBox);

		System.GC.Collect();
	}

	private void LoadValues()
	{
		// Setting SelectedIndex raises OnLineSpeedChanged, which writes the matching rate into
		// HostTextBox. The next line then sets the same value whether or not a rate matched.
		SelectLineSpeed();
		controls.HostTextBox.Text = settings.WindowOffset.ToString();
		controls.ValueTextBox.Text = settings.PanelWidth.ToString();
		secondValueTextBox.Text = settings.ViewMode.ToString();
		thirdValueTextBox.Text = settings.ColumnCount.ToString();
		controls.CountUpDown.Value = settings.FontSize;
		SelectConnectionCount();
	}

	private void SelectLineSpeed()
	{
		for (int index = 0; index < BaudRates.Length; index++)
		{
			if (settings.WindowOffset == BaudRates[index])
			{
				// Item 0 is not a rate, so rate i sits at combo index i + 1. If WindowOffset
				// matches no rate, the selection is left unchanged.
				lineSpeedComboBox.SelectedIndex = index + 1;
				return;
			}
		}
	}

	/// <summary>
	/// Setting SelectedIndex raises OnConnectionCountChanged. In the restricted state, a stored
	/// RowHeight of 20 selects index 19, so the handler shows the prompt and sets index 9 before
	/// the check below runs.
	/// </summary>
	private void SelectConnectionCount()
	{
		// Index is count minus one, so values above 35 fall back to index 0. A RowHeight of 0
		// gives -1, which clears the selection.
		controls.ItemComboBox.SelectedIndex = settings.RowHeight > 35 ? 0 : settings.RowHeight - 1;
		// In the restricted edition, index 9 (ten connections) is the highest allowed.
		if (controls.Options.GetContext().currentState == RestrictedState && controls.ItemComboBox.SelectedIndex > 9)
			controls.ItemComboBox.SelectedIndex = 9;
	}

	public void Reset()
	{
		LoadValues();
	}

	/// <summary>
	/// Returns a one-based count: SelectedIndex 4 gives 5. The 35-entry list's last item, index 34,
	/// is the only one read from text.
	/// </summary>
	private ushort ReadConnectionCount(ref string helpTopic)
	{
		ushort count;
		System.Windows.Forms.ComboBox comboBox = controls.ItemComboBox;
		// The last entry is read from its text up to the first 'x' instead of from its index. If
		// there is no 'x', Substring throws, which ends in the generic error message.
		if (comboBox.SelectedIndex >= comboBox.Items.Count - 1)
			count = ushort.Parse(comboBox.Text.Substring(0, comboBox.Text.IndexOf('x')));
		else
			count = (ushort)(comboBox.SelectedIndex + 1);

		// Setting helpTopic before throwing tells GetValue to show the upgrade dialog instead of
		// the generic error message.
		if (count > 10 && controls.Options.GetContext().currentState == RestrictedState)
		{
			// Reselects the stored RowHeight so the combo stops showing the refused count.
			SelectConnectionCount();
			helpTopic = ChangeTracker.DecodeString(2104074332, 8, null, 'C');
			throw new System.Exception();
		}
		return count;
	}

	/// <summary>
	/// Returns the same settings instance after writing six fields in order. Any failure shows a
	/// message and rethrows instead of returning.
	/// </summary>
	public object GetValue()
	{
		string helpTopic = null;
		System.Windows.Forms.Control focus = null;

		// focus is moved before each parse, so on failure the control whose value failed gets the
		// focus. Fields parsed earlier have already been written to settings by then.
		try
		{
			focus = controls.HostTextBox;
			this.settings.WindowOffset = uint.Parse(controls.HostTextBox.Text);
			focus = controls.ValueTextBox;
			this.settings.PanelWidth = ushort.Parse(controls.ValueTextBox.Text);
			focus = this.secondValueTextBox;
			this.settings.ViewMode = ushort.Parse(this.secondValueTextBox.Text);
			focus = this.thirdValueTextBox;
			this.settings.ColumnCount = ushort.Parse(this.thirdValueTextBox.Text);
			focus = controls.CountUpDown;
			this.settings.FontSize = decimal.ToUInt16(controls.CountUpDown.Value);
			focus = controls.ItemComboBox;
			// helpTopic is passed by reference, so the catch block sees whether
			// ReadConnectionCount set it.
			this.settings.RowHeight = this.ReadConnectionCount(ref helpTopic);
			return this.settings;
		}
		catch (System.Exception)
		{
			this.ActiveControl = focus;
			// helpTopic is non-null only when the restriction check threw. A parse failure leaves
			// it null.
			if (helpTopic != null)
				new PhotoDialog(PhotoDialog.DisplayMode.Standard).ShowDialog(controls.Options.GetContext());
			else
				System.Windows.Forms.MessageBox.Show(controls.Options, SettingsStore.DecodeString(2119983052, null, 11, 7), controls.Options.Text, System.Windows.Forms.MessageBoxButtons.OK);
			// The exception is rethrown so the caller treats the page as invalid.
			throw;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && controls.Components != null)
			controls.Components.Dispose();
		base.Dispose(disposing);
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.retriesGroupBox = new FlatGroupBox();
		this.controls.CountUpDown = new System.Windows.Forms.NumericUpDown();
		this.controls.StatusLabel = new System.Windows.Forms.Label();
		this.timingGroupBox = new FlatGroupBox();
		this.thirdValueTextBox = new System.Windows.Forms.TextBox();
		this.secondValueTextBox = new System.Windows.Forms.TextBox();
		this.controls.ValueTextBox = new System.Windows.Forms.TextBox();
		this.secondValueLabel = new System.Windows.Forms.Label();
		this.thirdValueLabel = new System.Windows.Forms.Label();
		this.controls.DescriptionLabel = new System.Windows.Forms.Label();
		this.controls.Model = new FlatGroupBox();
		this.controls.TitleLabel = new System.Windows.Forms.Label();
		this.controls.HostTextBox = new System.Windows.Forms.TextBox();
		this.lineSpeedComboBox = new System.Windows.Forms.ComboBox();
		this.connectionsLabel = new System.Windows.Forms.Label();
		this.controls.ItemComboBox = new System.Windows.Forms.ComboBox();
		this.retriesGroupBox.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.controls.CountUpDown)).BeginInit();
		this.timingGroupBox.SuspendLayout();
		this.controls.Model.SuspendLayout();
		this.SuspendLayout();
		// 
		// retriesGroupBox
		// 
		this.retriesGroupBox.Controls.Add(this.controls.CountUpDown);
		this.retriesGroupBox.Controls.Add(this.controls.StatusLabel);
		this.retriesGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.retriesGroupBox.Location = new System.Drawing.Point(10, 170);
		this.retriesGroupBox.Name = FileDownloader.AbortTransferException.ReadLookupString(1382832513, null, 4);
		this.retriesGroupBox.Size = new System.Drawing.Size(375, 55);
		this.retriesGroupBox.TabIndex = 2;
		this.retriesGroupBox.TabStop = false;
		this.retriesGroupBox.Text = SettingsStore.DecodeString(2119982497, null, 12, 3);
		// 
		// CountUpDown
		// 
		this.controls.CountUpDown.Location = new System.Drawing.Point(317, 20);
		this.controls.CountUpDown.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
		this.controls.CountUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.controls.CountUpDown.Name = ProfileEditorForm.Decode(1869460349, 1L, 6, null);
		this.controls.CountUpDown.Size = new System.Drawing.Size(48, 20);
		this.controls.CountUpDown.TabIndex = 1;
		this.controls.CountUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
		// 
		// StatusLabel
		// 
		this.controls.StatusLabel.Location = new System.Drawing.Point(10, 20);
		this.controls.StatusLabel.Name = FileDownloader.AbortTransferException.ReadLookupString(1382832512, null, 2);
		this.controls.StatusLabel.Size = new System.Drawing.Size(310, 20);
		this.controls.StatusLabel.TabIndex = 0;
		this.controls.StatusLabel.Text = SymmetricEncryptor.GetCachedString(5, 6L, 231392687, 9);
		this.controls.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// timingGroupBox
		// 
		this.timingGroupBox.Controls.Add(this.thirdValueTextBox);
		this.timingGroupBox.Controls.Add(this.secondValueTextBox);
		this.timingGroupBox.Controls.Add(this.controls.ValueTextBox);
		this.timingGroupBox.Controls.Add(this.secondValueLabel);
		this.timingGroupBox.Controls.Add(this.thirdValueLabel);
		this.timingGroupBox.Controls.Add(this.controls.DescriptionLabel);
		this.timingGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.timingGroupBox.Location = new System.Drawing.Point(10, 105);
		this.timingGroupBox.Name = ImageResources.DecryptString(5, 875231078, 'j');
		this.timingGroupBox.Size = new System.Drawing.Size(375, 55);
		this.timingGroupBox.TabIndex = 1;
		this.timingGroupBox.TabStop = false;
		this.timingGroupBox.Text = ChangeTracker.DecodeString(2104075615, 5, null, 'x');
		// 
		// thirdValueTextBox
		// 
		this.thirdValueTextBox.Location = new System.Drawing.Point(333, 20);
		this.thirdValueTextBox.Name = StringDecoder.LookupString(242929487, 3, typeof(StartupOptionsPanel.LookupResult), 12L);
		this.thirdValueTextBox.Size = new System.Drawing.Size(32, 20);
		this.thirdValueTextBox.TabIndex = 5;
		// 
		// secondValueTextBox
		// 
		this.secondValueTextBox.Location = new System.Drawing.Point(193, 20);
		this.secondValueTextBox.Name = ResourceHost.DecodeString(null, 1600164603, 'ö', 4);
		this.secondValueTextBox.Size = new System.Drawing.Size(32, 20);
		this.secondValueTextBox.TabIndex = 4;
		// 
		// ValueTextBox
		// 
		this.controls.ValueTextBox.Location = new System.Drawing.Point(90, 20);
		this.controls.ValueTextBox.Name = ProfileEditorForm.Decode(1869459851, 10L, 4, null);
		this.controls.ValueTextBox.Size = new System.Drawing.Size(32, 20);
		this.controls.ValueTextBox.TabIndex = 3;
		// 
		// secondValueLabel
		// 
		this.secondValueLabel.Location = new System.Drawing.Point(143, 20);
		this.secondValueLabel.Name = ChangeTracker.DecodeString(2104074397, 1, null, '8');
		this.secondValueLabel.Size = new System.Drawing.Size(48, 20);
		this.secondValueLabel.TabIndex = 2;
		this.secondValueLabel.Text = FileDownloader.AbortTransferException.ReadLookupString(1382832636, null, 3);
		this.secondValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// thirdValueLabel
		// 
		this.thirdValueLabel.Location = new System.Drawing.Point(261, 20);
		this.thirdValueLabel.Name = SocketWebResponse.DecodeString(26, 9, 2, 1544756479);
		this.thirdValueLabel.Size = new System.Drawing.Size(70, 20);
		this.thirdValueLabel.TabIndex = 1;
		this.thirdValueLabel.Text = ImageResources.DecryptString(4, 875229764, 'W');
		this.thirdValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// DescriptionLabel
		// 
		this.controls.DescriptionLabel.Location = new System.Drawing.Point(10, 20);
		this.controls.DescriptionLabel.Name = SocketWebResponse.DecodeString(14, 9, 5, 1544756468);
		this.controls.DescriptionLabel.Size = new System.Drawing.Size(78, 20);
		this.controls.DescriptionLabel.TabIndex = 0;
		this.controls.DescriptionLabel.Text = MenuPresenter.ResolveString(5, typeof(OptionsPanel2), 571028624, null);
		this.controls.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// Model
		// 
		this.controls.Model.Controls.Add(this.controls.TitleLabel);
		this.controls.Model.Controls.Add(this.controls.HostTextBox);
		this.controls.Model.Controls.Add(this.lineSpeedComboBox);
		this.controls.Model.Controls.Add(this.connectionsLabel);
		this.controls.Model.Controls.Add(this.controls.ItemComboBox);
		this.controls.Model.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.controls.Model.Location = new System.Drawing.Point(10, 10);
		this.controls.Model.Name = StringDecoder.LookupString(242928677, 4, typeof(EventCallback), 15L);
		this.controls.Model.Size = new System.Drawing.Size(375, 85);
		this.controls.Model.TabIndex = 0;
		this.controls.Model.TabStop = false;
		this.controls.Model.Text = SettingsStore.DecodeString(2119982489, null, 3, 7);
		// 
		// TitleLabel
		// 
		this.controls.TitleLabel.Location = new System.Drawing.Point(340, 50);
		this.controls.TitleLabel.Name = ChangeTracker.DecodeString(2104075038, 0, null, 'c');
		this.controls.TitleLabel.Size = new System.Drawing.Size(25, 21);
		this.controls.TitleLabel.TabIndex = 2;
		this.controls.TitleLabel.Text = StringDecoder.LookupString(242929499, 8, typeof(MainMenuHandler), 4L);
		this.controls.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.controls.TitleLabel.Visible = false;
		// 
		// HostTextBox
		// 
		this.controls.HostTextBox.Location = new System.Drawing.Point(235, 50);
		this.controls.HostTextBox.Name = StringDecoder.LookupString(242928661, 8, typeof(WinFormsHelpers), 14L);
		this.controls.HostTextBox.ReadOnly = true;
		this.controls.HostTextBox.Size = new System.Drawing.Size(100, 20);
		this.controls.HostTextBox.TabIndex = 1;
		this.controls.HostTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.controls.HostTextBox.Visible = false;
		// 
		// lineSpeedComboBox
		// 
		this.lineSpeedComboBox.Items.AddRange(new object[] {
			ChangeTracker.DecodeString(2104075638, 6, null, '1'),
			MenuPresenter.ResolveString(4, typeof(MessageDialog), 571028654, null),
			ChangeTracker.DecodeString(2104075549, 3, null, '\u0005'),
			MenuPresenter.ResolveString(6, typeof(MenuPresenter), 571028660, null),
			ChangeTracker.DecodeString(2104075522, 4, null, 'S'),
			MenuPresenter.ResolveString(0, typeof(ControlHolder), 571028666, null),
			ChangeTracker.DecodeString(2104075524, 8, null, 'Æ'),
			MenuPresenter.ResolveString(6, typeof(ZoomLevel), 571028551, null),
			ChangeTracker.DecodeString(2104075574, 6, null, '\''),
			MenuPresenter.ResolveString(2, typeof(DownloadForm), 571028570, null),
			ChangeTracker.DecodeString(2104075559, 8, null, '\u0002'),
			MenuPresenter.ResolveString(2, typeof(StartupOptionsPanel.DragSource), 571028593, null),
			ChangeTracker.DecodeString(2104075740, 8, null, 'G')});
		this.lineSpeedComboBox.Location = new System.Drawing.Point(10, 50);
		this.lineSpeedComboBox.MaxDropDownItems = 13;
		this.lineSpeedComboBox.Name = FileDownloader.AbortTransferException.ReadLookupString(1382833535, null, 8);
		this.lineSpeedComboBox.Size = new System.Drawing.Size(215, 21);
		this.lineSpeedComboBox.TabIndex = 0;
		this.lineSpeedComboBox.Text = ChangeTracker.DecodeString(2104075632, 0, null, 'µ');
		this.lineSpeedComboBox.Visible = false;
		this.lineSpeedComboBox.SelectedIndexChanged += new System.EventHandler(this.OnLineSpeedChanged);
		// 
		// connectionsLabel
		// 
		this.connectionsLabel.Font = new System.Drawing.Font(SocketWebResponse.DecodeString(30, 13, 3, 1544756849), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.connectionsLabel.Location = new System.Drawing.Point(10, 20);
		this.connectionsLabel.Name = ProfileEditorForm.Decode(1869460346, 14L, 4, null);
		this.connectionsLabel.Size = new System.Drawing.Size(150, 20);
		this.connectionsLabel.TabIndex = 2;
		this.connectionsLabel.Text = SocketWebResponse.DecodeString(9, 26, 5, 1544756744);
		this.connectionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// ItemComboBox
		// 
		this.controls.ItemComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.controls.ItemComboBox.Items.AddRange(new object[] {
			SettingsStore.DecodeString(2119982478, null, 0, 5),
			StringDecoder.LookupString(242929499, 2, typeof(SplashForm), 6L),
			SettingsStore.DecodeString(2119982577, null, 11, 8),
			StringDecoder.LookupString(242929492, 8, typeof(ArrayListStatic), 4L),
			SettingsStore.DecodeString(2119982566, null, 10, 2),
			StringDecoder.LookupString(242929524, 5, typeof(StringTransforms), 2L),
			SettingsStore.DecodeString(2119982565, null, 0, 6),
			StringDecoder.LookupString(242929532, 8, typeof(ResourceHost), 14L),
			SettingsStore.DecodeString(2119982569, null, 1, 7),
			StringDecoder.LookupString(242927758, 1, typeof(ItemPoller), 10L),
			SettingsStore.DecodeString(2119982545, null, 2, 4),
			StringDecoder.LookupString(242927766, 3, typeof(LinkReader.LinkItem), 15L),
			SettingsStore.DecodeString(2119982547, null, 3, 0),
			StringDecoder.LookupString(242927786, 4, typeof(ControlHolder), 2L),
			SettingsStore.DecodeString(2119982553, null, 15, 0),
			StringDecoder.LookupString(242927804, 8, typeof(FieldEmitter), 1L),
			SettingsStore.DecodeString(2119982530, null, 10, 5),
			StringDecoder.LookupString(242927830, 5, typeof(ModemSettingsControl), 10L),
			SettingsStore.DecodeString(2119982537, null, 1, 4),
			StringDecoder.LookupString(242927835, 2, typeof(EntryScanner.RegistryRecord), 12L),
			SettingsStore.DecodeString(2119982543, null, 15, 4),
			StringDecoder.LookupString(242927830, 8, typeof(ExceptionFormatter), 15L),
			SettingsStore.DecodeString(2119982133, null, 14, 4),
			StringDecoder.LookupString(242927845, 1, typeof(ControlHelpers), 13L),
			SettingsStore.DecodeString(2119982137, null, 5, 6),
			StringDecoder.LookupString(242927849, 3, typeof(CharArraySort), 4L),
			SettingsStore.DecodeString(2119982117, null, 3, 0),
			StringDecoder.LookupString(242927857, 1, typeof(DownloadMenuForm), 0L),
			SettingsStore.DecodeString(2119982117, null, 1, 6),
			StringDecoder.LookupString(242927861, 3, typeof(HttpHelper.ConnectionHandle), 4L),
			SettingsStore.DecodeString(2119982120, null, 6, 1),
			StringDecoder.LookupString(242927869, 1, typeof(ControlHolder), 3L),
			SettingsStore.DecodeString(2119982100, null, 13, 3),
			StringDecoder.LookupString(242927623, 5, typeof(FolderBrowserControl), 7L),
			SettingsStore.DecodeString(2119982109, null, 4, 0)});
		this.controls.ItemComboBox.Location = new System.Drawing.Point(160, 20);
		this.controls.ItemComboBox.MaxDropDownItems = 35;
		this.controls.ItemComboBox.Name = ImageResources.DecryptString(0, 875230516, 'v');
		this.controls.ItemComboBox.Size = new System.Drawing.Size(205, 21);
		this.controls.ItemComboBox.TabIndex = 3;
		this.controls.ItemComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConnectionCountChanged);
		// 
		// ModemSettingsControl
		// 
		this.Controls.Add(this.retriesGroupBox);
		this.Controls.Add(this.timingGroupBox);
		this.Controls.Add(this.controls.Model);
		this.Name = FileDownloader.AbortTransferException.ReadLookupString(1382832631, null, 5);
		this.Size = new System.Drawing.Size(400, 350);
		this.retriesGroupBox.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.controls.CountUpDown)).EndInit();
		this.timingGroupBox.ResumeLayout(false);
		this.timingGroupBox.PerformLayout();
		this.controls.Model.ResumeLayout(false);
		this.controls.Model.PerformLayout();
		this.ResumeLayout(false);
	}
	#endregion

	/// <summary>
	/// Keeps HostTextBox in step with the line-speed choice. A fixed rate makes the box read-only
	/// and fills in that rate.
	/// </summary>
	private void OnLineSpeedChanged(object sender, System.EventArgs e)
	{
		// The last entry enables free entry of the rate, so the text box becomes editable and
		// keeps its current value.
		if (lineSpeedComboBox.SelectedIndex == lineSpeedComboBox.Items.Count - 1)
		{
			controls.HostTextBox.ReadOnly = false;
			return;
		}
		// Index 0 has no rate, and -1 means nothing is selected; both leave the text box
		// unchanged.
		if (lineSpeedComboBox.SelectedIndex > 0)
		{
			controls.HostTextBox.ReadOnly = true;
			controls.HostTextBox.Text = BaudRates[lineSpeedComboBox.SelectedIndex - 1].ToString();
		}
	}

	/// <summary>
	/// Setting the index to 9 inside this handler raises the handler again, but index 9 fails the
	/// check, so there is no loop.
	/// </summary>
	private void OnConnectionCountChanged(object sender, System.EventArgs e)
	{
		// Choosing more than ten connections in the restricted edition shows the upgrade prompt
		// and then drops back to ten.
		if (controls.Options.GetContext().currentState == RestrictedState && controls.ItemComboBox.SelectedIndex > 9)
		{
			new PhotoDialog(PhotoDialog.DisplayMode.Standard).ShowDialog(controls.Options.GetContext());
			controls.ItemComboBox.SelectedIndex = 9;
		}
	}

	/// <summary>
	/// Returns Checked. The char and short parameters are not read.
	/// </summary>
	internal static bool GetCheckedFlag<T0>(T0 checkBox, char unused1, short unused2) where T0 : System.Windows.Forms.CheckBox
	{
		return checkBox.Checked;
	}

	internal static System.Collections.IEnumerator GetCollectionEnumerator<T0>(T0 collection, short unused1, short unused2) where T0 : System.Collections.CollectionBase
	{
		return collection.GetEnumerator();
	}

	internal static int GetTimeSpanDays(ref System.TimeSpan span, int unused1, short unused2)
	{
		return span.Days;
	}

	/// <summary>
	/// Declares only fields and an empty constructor. Nothing in this class assigns or disposes
	/// them.
	/// </summary>
	internal sealed class GroupControls
	{
		internal FlatGroupBox primaryGroup;
		internal FlatGroupBox secondaryGroup;
		internal System.Windows.Forms.CheckBox enableCheck;
		internal System.ComponentModel.Container components;

		internal GroupControls()
		{
		}
	}
}
}
