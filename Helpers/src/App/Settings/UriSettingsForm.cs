/*
 * Builds a list of URLs from one pattern by replacing every '*' with each number or letter in a
 * chosen range. Every range control, the URL box and both letter boxes send their change events to
 * UpdatePreview. UpdatePreview calls the static SplitValues in preview mode and fills three
 * read-only boxes with sample results. OK checks that the URL parses and contains '*' before
 * closing with DialogResult.OK; the caller then reads the full list through GetValues.
 * OnModeChanged enables either the number controls or the letter boxes, according to the numbers
 * radio button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Settings
{
	public class UriSettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton numbersRadioButton;
		private System.Windows.Forms.RadioButton lettersRadioButton;
		private System.Windows.Forms.Label toLabel;
		private System.Windows.Forms.Label wildcardLengthLabel;
		private System.Windows.Forms.Label letterHintLabel;
		private System.Windows.Forms.NumericUpDown fromNumericUpDown;
		private System.Windows.Forms.TextBox fromLetterTextBox;
		private System.Windows.Forms.TextBox toLetterTextBox;
		private System.Windows.Forms.Label lastLabel;
		private System.Windows.Forms.TextBox firstTextBox;
		private System.Windows.Forms.TextBox lastTextBox;
		private System.ComponentModel.Container components;
		private MainForm mainForm;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.GroupBox rangeGroupBox;
		private System.Windows.Forms.NumericUpDown wildcardLengthNumericUpDown;
		private System.Windows.Forms.NumericUpDown toNumericUpDown;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.TextBox urlTextBox;
		private System.Windows.Forms.Label firstLabel;
		private System.Windows.Forms.Label secondLabel;
		private System.Windows.Forms.Label ellipsisLabel;
		private System.Windows.Forms.TextBox secondTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Runs once, before the first use of the type.
		/// </summary>
		static UriSettingsForm()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		public UriSettingsForm( MainForm main )
		{
			this.mainForm = main;
			// Must come first: the lines below touch controls that only exist after this call.
			this.InitializeComponent();

			// Raises the upper bound from the default of 100 to int.MaxValue.
			this.fromNumericUpDown.Maximum = int.MaxValue;
			this.toNumericUpDown.Maximum = int.MaxValue;
			this.wildcardLengthNumericUpDown.Maximum = int.MaxValue;
			
			// Called directly, with null arguments, so the enabled states and preview match
			// numbers mode (checked in the designer) before the form is shown.
			this.OnModeChanged(null, null);
			
			LayoutHelper.ApplyFlatStyleToControls(this.Controls);
		}

			protected override void Dispose( bool disposing )
			{
				if(disposing)
				{
					if (this.components != null)
					{
						this.components.Dispose();
					}
				}
				
				base.Dispose( disposing );
			}
			
			/// <summary>
			/// Creates, places and wires every control. Control names and texts come from lookup
			/// calls rather than literals. Layout stays suspended until all properties are set.
			/// </summary>
			private void InitializeComponent()
			{
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UriSettingsForm));
				this.descriptionLabel = new System.Windows.Forms.Label();
				this.urlLabel = new System.Windows.Forms.Label();
				this.rangeGroupBox = new System.Windows.Forms.GroupBox();
				this.toLetterTextBox = new System.Windows.Forms.TextBox();
				this.fromLetterTextBox = new System.Windows.Forms.TextBox();
				this.wildcardLengthNumericUpDown = new System.Windows.Forms.NumericUpDown();
				this.toNumericUpDown = new System.Windows.Forms.NumericUpDown();
				this.fromNumericUpDown = new System.Windows.Forms.NumericUpDown();
				this.letterHintLabel = new System.Windows.Forms.Label();
				this.wildcardLengthLabel = new System.Windows.Forms.Label();
				this.toLabel = new System.Windows.Forms.Label();
				this.fromLabel = new System.Windows.Forms.Label();
				this.lettersRadioButton = new System.Windows.Forms.RadioButton();
				this.numbersRadioButton = new System.Windows.Forms.RadioButton();
				this.urlTextBox = new System.Windows.Forms.TextBox();
				this.firstLabel = new System.Windows.Forms.Label();
				this.secondLabel = new System.Windows.Forms.Label();
				this.ellipsisLabel = new System.Windows.Forms.Label();
				this.lastLabel = new System.Windows.Forms.Label();
				this.firstTextBox = new System.Windows.Forms.TextBox();
				this.secondTextBox = new System.Windows.Forms.TextBox();
				this.lastTextBox = new System.Windows.Forms.TextBox();
				this.okButton = new System.Windows.Forms.Button();
				this.cancelButton = new System.Windows.Forms.Button();
				this.rangeGroupBox.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.wildcardLengthNumericUpDown)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.toNumericUpDown)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.fromNumericUpDown)).BeginInit();
				this.SuspendLayout();
				// 
				// descriptionLabel
				// 
				this.descriptionLabel.Location = new System.Drawing.Point(10, 10);
				this.descriptionLabel.Name = RegistryBackup.LookupString(2036988589, 'f', 6, typeof(FilterPanel));
				this.descriptionLabel.Size = new System.Drawing.Size(485, 50);
				this.descriptionLabel.TabIndex = 0;
				this.descriptionLabel.Text = resources.GetString(SettingsControl.DecryptString(4, 645182557, '\u000C'));
				// 
				// urlLabel
				// 
				this.urlLabel.Location = new System.Drawing.Point(10, 65);
				this.urlLabel.Name = StringTable.DecodeString(typeof(Settings2), 2, 606653280, 30);
				this.urlLabel.Size = new System.Drawing.Size(30, 21);
				this.urlLabel.TabIndex = 1;
				this.urlLabel.Text = SettingsControl.DecryptString(8, 645185243, '\u0010');
				this.urlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// rangeGroupBox
				// 
				this.rangeGroupBox.Controls.Add(this.toLetterTextBox);
				this.rangeGroupBox.Controls.Add(this.fromLetterTextBox);
				this.rangeGroupBox.Controls.Add(this.wildcardLengthNumericUpDown);
				this.rangeGroupBox.Controls.Add(this.toNumericUpDown);
				this.rangeGroupBox.Controls.Add(this.fromNumericUpDown);
				this.rangeGroupBox.Controls.Add(this.letterHintLabel);
				this.rangeGroupBox.Controls.Add(this.wildcardLengthLabel);
				this.rangeGroupBox.Controls.Add(this.toLabel);
				this.rangeGroupBox.Controls.Add(this.fromLabel);
				this.rangeGroupBox.Controls.Add(this.lettersRadioButton);
				this.rangeGroupBox.Controls.Add(this.numbersRadioButton);
				this.rangeGroupBox.Location = new System.Drawing.Point(10, 95);
				this.rangeGroupBox.Name = ConfigPanel.DecodeString(366545416, 13L, 7);
				this.rangeGroupBox.Size = new System.Drawing.Size(485, 86);
				this.rangeGroupBox.TabIndex = 3;
				this.rangeGroupBox.TabStop = false;
				this.rangeGroupBox.Text = StringTable.DecodeString(typeof(EventBinding.e), 0, 606650801, 28);
				// 
				// toLetterTextBox
				// 
				this.toLetterTextBox.Location = new System.Drawing.Point(266, 51);
				this.toLetterTextBox.MaxLength = 1;
				this.toLetterTextBox.Name = StringTable.DecodeString(typeof(ItemBrowser.ItemSorter.ႰႤႰ), 7, 606654028, 27);
				this.toLetterTextBox.Size = new System.Drawing.Size(56, 20);
				this.toLetterTextBox.TabIndex = 10;
				this.toLetterTextBox.Text = TimedWebClient.DecodeString(31, 183006409, 4);
				this.toLetterTextBox.TextChanged += new System.EventHandler(this.OnToLetterChanged);
				// 
				// fromLetterTextBox
				// 
				this.fromLetterTextBox.Location = new System.Drawing.Point(150, 51);
				this.fromLetterTextBox.MaxLength = 1;
				this.fromLetterTextBox.Name = StringTable.DecodeString(typeof(SettingsMarker), 4, 606654018, 26);
				this.fromLetterTextBox.Size = new System.Drawing.Size(56, 20);
				this.fromLetterTextBox.TabIndex = 9;
				this.fromLetterTextBox.Text = StringLookup.LookupString(null, 7, 1524085294, null);
				this.fromLetterTextBox.TextChanged += new System.EventHandler(this.OnFromLetterChanged);
				// 
				// wildcardLengthNumericUpDown
				// 
				this.wildcardLengthNumericUpDown.Location = new System.Drawing.Point(432, 22);
				this.wildcardLengthNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
				this.wildcardLengthNumericUpDown.Name = ConfigPanel.DecodeString(366546897, 12L, 2);
				this.wildcardLengthNumericUpDown.Size = new System.Drawing.Size(40, 20);
				this.wildcardLengthNumericUpDown.TabIndex = 8;
				this.wildcardLengthNumericUpDown.Value = new decimal(new int[] { 3, 0, 0, 0 });
				this.wildcardLengthNumericUpDown.ValueChanged += new System.EventHandler(this.OnWildcardLengthChanged);
				// 
				// toNumericUpDown
				// 
				this.toNumericUpDown.Location = new System.Drawing.Point(266, 22);
				this.toNumericUpDown.Name = StringTable.DecodeString(typeof(ContextTypes.ContextTypeB), 6, 606654023, 12);
				this.toNumericUpDown.Size = new System.Drawing.Size(56, 20);
				this.toNumericUpDown.TabIndex = 7;
				this.toNumericUpDown.Value = new decimal(new int[] { 100, 0, 0, 0 });
				this.toNumericUpDown.ValueChanged += new System.EventHandler(this.OnToValueChanged);
				// 
				// fromNumericUpDown
				// 
				this.fromNumericUpDown.Location = new System.Drawing.Point(150, 22);
				this.fromNumericUpDown.Name = UrlFetchForm.DecodeString(1, 1848154002, 2);
				this.fromNumericUpDown.Size = new System.Drawing.Size(56, 20);
				this.fromNumericUpDown.TabIndex = 6;
				this.fromNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
				this.fromNumericUpDown.ValueChanged += new System.EventHandler(this.OnFromValueChanged);
				// 
				// letterHintLabel
				// 
				this.letterHintLabel.Location = new System.Drawing.Point(327, 49);
				this.letterHintLabel.Name = StringLookup.LookupString(null, 4, 1524087748, null);
				this.letterHintLabel.Size = new System.Drawing.Size(153, 23);
				this.letterHintLabel.TabIndex = 5;
				this.letterHintLabel.Text = RegistryBackup.LookupString(2036987289, '\u0001', 1, typeof(CharAccessor));
				this.letterHintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// wildcardLengthLabel
				// 
				this.wildcardLengthLabel.Location = new System.Drawing.Point(327, 20);
				this.wildcardLengthLabel.Name = TimedWebClient.DecodeString(28, 183009166, 4);
				this.wildcardLengthLabel.Size = new System.Drawing.Size(100, 23);
				this.wildcardLengthLabel.TabIndex = 4;
				this.wildcardLengthLabel.Text = ToolBarController.DecodeString(0, 1264504762, typeof(ContextTypes.Record));
				this.wildcardLengthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// toLabel
				// 
				this.toLabel.Location = new System.Drawing.Point(211, 20);
				this.toLabel.Name = StringTable.DecodeString(typeof(ByteLookup), 1, 606653311, 13);
				this.toLabel.Size = new System.Drawing.Size(50, 23);
				this.toLabel.TabIndex = 3;
				this.toLabel.Text = StringTable.DecodeString(typeof(ProxyCredentialProvider), 2, 606650775, 17);
				this.toLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// fromLabel
				// 
				this.fromLabel.Location = new System.Drawing.Point(95, 20);
				this.fromLabel.Name = SettingsControl.DecryptString(6, 645184912, '\u0080');
				this.fromLabel.Size = new System.Drawing.Size(50, 23);
				this.fromLabel.TabIndex = 2;
				this.fromLabel.Text = TimedWebClient.DecodeString(27, 183006404, 5);
				this.fromLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// lettersRadioButton
				// 
				this.lettersRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.lettersRadioButton.Location = new System.Drawing.Point(10, 49);
				this.lettersRadioButton.Name = TimedWebClient.DecodeString(14, 183009183, 1);
				this.lettersRadioButton.Size = new System.Drawing.Size(80, 24);
				this.lettersRadioButton.TabIndex = 1;
				this.lettersRadioButton.Text = SettingsControl.DecryptString(7, 645182503, 'ÿ');
				// 
				// numbersRadioButton
				// 
				this.numbersRadioButton.Checked = true;
				this.numbersRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.numbersRadioButton.Location = new System.Drawing.Point(10, 20);
				this.numbersRadioButton.Name = SettingsControl.DecryptString(0, 645184922, ':');
				this.numbersRadioButton.Size = new System.Drawing.Size(80, 24);
				this.numbersRadioButton.TabIndex = 0;
				this.numbersRadioButton.TabStop = true;
				this.numbersRadioButton.Text = UrlFetchForm.DecodeString(3, 1848155899, 9);
				this.numbersRadioButton.CheckedChanged += new System.EventHandler(this.OnModeChanged);
				// 
				// urlTextBox
				// 
				this.urlTextBox.Location = new System.Drawing.Point(42, 65);
				this.urlTextBox.Name = TimedWebClient.DecodeString(4, 183008226, 7);
				this.urlTextBox.Size = new System.Drawing.Size(453, 20);
				this.urlTextBox.TabIndex = 2;
				this.urlTextBox.TextChanged += new System.EventHandler(this.UpdatePreview);
				// 
				// firstLabel
				// 
				this.firstLabel.Location = new System.Drawing.Point(10, 196);
				this.firstLabel.Name = SettingsControl.DecryptString(2, 645185200, '\u008E');
				this.firstLabel.Size = new System.Drawing.Size(100, 20);
				this.firstLabel.TabIndex = 4;
				this.firstLabel.Text = TimedWebClient.DecodeString(17, 183006458, 3);
				this.firstLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// secondLabel
				// 
				this.secondLabel.Location = new System.Drawing.Point(10, 221);
				this.secondLabel.Name = ConfigPanel.DecodeString(366546931, 14L, 7);
				this.secondLabel.Size = new System.Drawing.Size(100, 20);
				this.secondLabel.TabIndex = 5;
				this.secondLabel.Text = TimedWebClient.DecodeString(23, 183006452, 3);
				this.secondLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// ellipsisLabel
				// 
				this.ellipsisLabel.Location = new System.Drawing.Point(10, 241);
				this.ellipsisLabel.Name = ConfigPanel.DecodeString(366546437, 2L, 0);
				this.ellipsisLabel.Size = new System.Drawing.Size(100, 20);
				this.ellipsisLabel.TabIndex = 6;
				this.ellipsisLabel.Text = StringLookup.LookupString(null, 3, 1524087716, null);
				this.ellipsisLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lastLabel
				// 
				this.lastLabel.Location = new System.Drawing.Point(10, 261);
				this.lastLabel.Name = ConfigPanel.DecodeString(366546434, 8L, 8);
				this.lastLabel.Size = new System.Drawing.Size(100, 20);
				this.lastLabel.TabIndex = 7;
				this.lastLabel.Text = TimedWebClient.DecodeString(8, 183006433, 5);
				this.lastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// firstTextBox
				// 
				this.firstTextBox.Location = new System.Drawing.Point(115, 196);
				this.firstTextBox.Name = ToolBarController.DecodeString(7, 1264502410, typeof(ႷႭ));
				this.firstTextBox.ReadOnly = true;
				this.firstTextBox.Size = new System.Drawing.Size(380, 20);
				this.firstTextBox.TabIndex = 8;
				// 
				// secondTextBox
				// 
				this.secondTextBox.Location = new System.Drawing.Point(115, 221);
				this.secondTextBox.Name = StringLookup.LookupString(null, 8, 1524088347, null);
				this.secondTextBox.ReadOnly = true;
				this.secondTextBox.Size = new System.Drawing.Size(380, 20);
				this.secondTextBox.TabIndex = 9;
				// 
				// lastTextBox
				// 
				this.lastTextBox.Location = new System.Drawing.Point(115, 261);
				this.lastTextBox.Name = SettingsControl.DecryptString(6, 645183760, '?');
				this.lastTextBox.ReadOnly = true;
				this.lastTextBox.Size = new System.Drawing.Size(380, 20);
				this.lastTextBox.TabIndex = 10;
				// 
				// okButton
				// 
				this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.okButton.Location = new System.Drawing.Point(335, 296);
				this.okButton.Name = TimedWebClient.DecodeString(9, 183008467, 5);
				this.okButton.Size = new System.Drawing.Size(75, 23);
				this.okButton.TabIndex = 11;
				this.okButton.Text = ToolBarController.DecodeString(0, 1264501297, typeof(ႥႥႨ));
				this.okButton.Click += new System.EventHandler(this.OnOkClick);
				// 
				// cancelButton
				// 
				this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.cancelButton.Location = new System.Drawing.Point(420, 296);
				this.cancelButton.Name = Shared.LookupString(1132628178, null, 1);
				this.cancelButton.Size = new System.Drawing.Size(75, 23);
				this.cancelButton.TabIndex = 12;
				this.cancelButton.Text = UrlFetchForm.DecodeString(6, 1848154019, 4);
				this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
				// 
				// UriSettingsForm
				// 
				this.AcceptButton = this.okButton;
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.ClientSize = new System.Drawing.Size(504, 330);
				this.Controls.Add(this.cancelButton);
				this.Controls.Add(this.okButton);
				this.Controls.Add(this.lastTextBox);
				this.Controls.Add(this.secondTextBox);
				this.Controls.Add(this.firstTextBox);
				this.Controls.Add(this.lastLabel);
				this.Controls.Add(this.ellipsisLabel);
				this.Controls.Add(this.secondLabel);
				this.Controls.Add(this.firstLabel);
				this.Controls.Add(this.urlTextBox);
				this.Controls.Add(this.rangeGroupBox);
				this.Controls.Add(this.urlLabel);
				this.Controls.Add(this.descriptionLabel);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				this.Name = StringLookup.LookupString(null, 4, 1524085281, null);
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				this.Text = ExceptionMessages.LookupString(12L, 315536333, 0);
				this.rangeGroupBox.ResumeLayout(false);
				this.rangeGroupBox.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.wildcardLengthNumericUpDown)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.toNumericUpDown)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.fromNumericUpDown)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();

			}		

		/// <summary>
		/// Returns null when there is no wildcard or the range is empty. Otherwise it returns every
		/// variant, or in preview mode only first, second, second-to-last and last. A reversed
		/// range is built ascending, then reversed so results follow the order the user gave.
		/// </summary>
		public static string[] SplitValues(string url, char wildcard, bool numeric, int from, int to, int digits, char fromChar, char toChar, bool preview)
		{
			if (url == null || url.IndexOf(wildcard) == -1)
			{
				return null;
			}

			bool swapped = false;
			if (numeric)
			{
				if (to < from)
				{
					int temp = to;
					to = from;
					from = temp;
					swapped = true;
				}
			}
			else if (toChar < fromChar)
			{
				char temp = toChar;
				toChar = fromChar;
				fromChar = temp;
				swapped = true;
			}

			// from 0 to int.MaxValue makes to - from + 1 wrap negative in unchecked arithmetic, so
			// the check below returns null.
			int count = (numeric ? to - from : toChar - fromChar) + 1;
			if (count < 1)
			{
				return null;
			}

			// Letter ranges and numeric ranges under three entries are always built in full.
			if (count < 3 || !numeric)
			{
				preview = false;
			}

			string[] result = new string[preview ? 4 : count];

			if (numeric)
			{
				double limit = Math.Pow(10d, digits);
				for (int i = from; i <= to; i++)
				{
					// With from=1 and to=100 in preview, only 1, 2, 99 and 100 pass this test.
					if (preview && i + 1 < to && i - from > 1)
					{
						continue;
					}

					int zeros = 0;
					if (i == 0)
					{
						zeros = digits;
					}
					else
					{
						// Counts how many times i can be multiplied by 10 and stay below
						// 10^digits. For digits=3 and i=7 this gives 3, so the padding piece is
						// added twice before "7". Values at or above the limit get no padding.
						for (double n = i; n < limit; n *= 10)
						{
							zeros++;
						}
					}

					string padding = UrlFetchForm.DecodeString(7, 1848154106, 0);
					for (; zeros > 1; zeros--)
					{
						padding = padding + Shared.LookupString(1132629299, url, 7);
					}
					padding = padding + i.ToString();

					// In preview, to-1 and to go to slots 2 and 3, and the first two values to
					// slots 0 and 1. For to=100: 99 goes to 3-100+99=2.
					int index = preview && i + 1 >= to ? result.Length - 1 - to + i : i - from;
					result[index] = url.Replace(wildcard.ToString(), padding);
				}
			}
			else
			{
				for (int c = fromChar; c <= toChar; c++)
				{
					// Each character code in the range replaces every wildcard occurrence in the
					// URL.
					result[c - fromChar] = url.Replace(wildcard, (char)c);
				}
			}

			// A swapped preview keeps only the first and last two entries, then the reversal below
			// runs on those three.
			if (swapped && preview && result.Length == 4)
			{
				result = new string[] { result[0], result[2], result[3] };
			}

			if (swapped)
			{
				for (int k = 0; k < result.Length / 2; k++)
				{
					string temp = result[k];
					result[k] = result[result.Length - k - 1];
					result[result.Length - k - 1] = temp;
				}
			}

			return result;
		}

		public string[] GetValues()
		{
			// In letters mode an empty letter box yields an empty array rather than null.
			if (LetterMissing())
			{
				return new string[0];
			}
			string[] values = SplitValues(this.urlTextBox.Text, '*', this.numbersRadioButton.Checked, (int)this.fromNumericUpDown.Value, (int)this.toNumericUpDown.Value, (int)this.wildcardLengthNumericUpDown.Value, FirstChar(this.fromLetterTextBox), FirstChar(this.toLetterTextBox), false); 
			return values;
		}

		private static char FirstChar(System.Windows.Forms.TextBox box)
		{
			// '\0' stands for an empty box. LetterMissing already filters this case before any
			// call reaches SplitValues.
			return box.Text.Length != 0 ? box.Text[0] : '\0';
		}

		// In letters mode both letter boxes must hold a letter.
		private bool LetterMissing()
		{
			return !this.numbersRadioButton.Checked && (this.fromLetterTextBox.Text.Length == 0 || this.toLetterTextBox.Text.Length == 0);
		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			try
			{
				string url = this.urlTextBox.Text;
				// Only parsed to validate it: the Uri constructor throws on a malformed URL, which
				// lands in the catch below.
				new System.Uri(url);
				if (url.IndexOf('*') == -1)
				{
					throw new Exception( UrlFetchForm.DecodeString(5, 1848155891, 11) );
				}
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(this, SettingsControl.DecryptString(7, 645182505, '\u0088') + UrlCookieForm.ExtractErrorDetail(ex), this.Text, System.Windows.Forms.MessageBoxButtons.OK);
				// Resetting to None keeps the dialog open after the error message.
				DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}
		
		private void OnCancelClick(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void OnModeChanged(object sender, System.EventArgs e)
		{
			this.fromNumericUpDown.Enabled = this.numbersRadioButton.Checked;
			this.toNumericUpDown.Enabled = this.numbersRadioButton.Checked;
			this.wildcardLengthNumericUpDown.Enabled = this.numbersRadioButton.Checked;
			this.fromLetterTextBox.Enabled = !this.numbersRadioButton.Checked;
			this.toLetterTextBox.Enabled = !this.numbersRadioButton.Checked;
			this.UpdatePreview(null, null);
		}

		private void UpdatePreview(object sender, System.EventArgs e)
		{
			string url = this.urlTextBox.Text;
			// The preview waits until the text holds a ':', a '*' and, in letters mode, both
			// letters.
			if (url.IndexOf(':') == -1)
			{
				return;
			}
			else if (url.IndexOf('*') == -1)
			{
				return;
			}
			else if (LetterMissing())
			{
				return;
			}

			string[] values = SplitValues(url, '*', this.numbersRadioButton.Checked, (int)this.fromNumericUpDown.Value, (int)this.toNumericUpDown.Value, (int)this.wildcardLengthNumericUpDown.Value, FirstChar(this.fromLetterTextBox), FirstChar(this.toLetterTextBox), true);

			if (values == null)
			{
				return;
			}
			else if (values.Length > 0)
			{
				this.firstTextBox.Text = values[0];
				// Fewer than three results are repeated so all three boxes get text.
				this.secondTextBox.Text = values.Length > 1 ? values[1] : values[0];
				this.lastTextBox.Text = values.Length > 2 ? values[values.Length - 1] : values.Length > 1 ? values[1] : values[0];
			}
		}

		private void OnToValueChanged(object sender, System.EventArgs e)
		{
			this.UpdatePreview(null, null);
		}
		
		private void OnWildcardLengthChanged(object sender, System.EventArgs e)
		{
			this.UpdatePreview(null, null);
		}

		private void OnFromValueChanged(object sender, System.EventArgs e)
		{
			this.UpdatePreview(null, null);
		}

		private void OnFromLetterChanged(object sender, System.EventArgs e)
		{
			if (this.fromLetterTextBox.Text.Length != 0)
			{
				if (!char.IsLetter(this.fromLetterTextBox.Text[0]))
				{
					// Setting Text fires TextChanged again; the replacement then goes through this
					// same check.
					this.fromLetterTextBox.Text = StringLookup.LookupString(null, 1, 1524085288, null);
					return;
				}			
				this.UpdatePreview(null, null);
			}
		}

		private void OnToLetterChanged(object sender, System.EventArgs e)
		{
			if (this.toLetterTextBox.Text.Length != 0)
			{
				if (!char.IsLetter(this.toLetterTextBox.Text[0]))
				{
					this.toLetterTextBox.Text = TimedWebClient.DecodeString(0, 183006412, 1);
					return;
				}
				this.UpdatePreview(null, null);
			}
		}
	}
}
