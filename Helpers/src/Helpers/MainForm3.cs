/*
 * Builds a batch of addresses from one address pattern by putting a number or a letter in place of
 * a '*' wildcard, and previews the first, second and last addresses as the user types. Every
 * input's change event routes to UpdatePreview, which calls SplitFields in summary mode and fills
 * three read-only boxes from its result. ReadInputs calls the same SplitFields without summary to
 * get the full list. OnOkClick keeps the dialog open until the pattern parses as a Uri and
 * contains the wildcard. The remaining static helpers each act on their argument only when two
 * trailing integer or character arguments, XORed and offset by a fixed constant, give zero.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Web;
using System.Reflection;
using System.Data;

namespace Helpers
{
	public partial class MainForm3 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sits beside urlBox; the urlBox text is the pattern that holds the '*' wildcard.
		/// </summary>
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.GroupBox rangeGroupBox;
		private System.Windows.Forms.Label startLabel;
		private System.Windows.Forms.Label endLabel;
		private System.Windows.Forms.NumericUpDown startInput;
		/// <summary>
		/// Sets the padded width of each number; its minimum of 1 means SplitFields always gets a
		/// width of at least one.
		/// </summary>
		private System.Windows.Forms.NumericUpDown digitsInput;
		/// <summary>
		/// Holds the last letter of a letter range; MaxLength 1 means only its first character is
		/// ever read.
		/// </summary>
		private System.Windows.Forms.TextBox endLetterBox;
		private System.Windows.Forms.TextBox urlBox;
		private System.Windows.Forms.Label digitsLabel;
		private System.Windows.Forms.Label letterLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Groups the controls that are shared under generic names; its Options member is set to
		/// the owner form before InitializeComponent runs.
		/// </summary>
		private ExceptionEventArgs.DialogControls dialogControls = new ExceptionEventArgs.DialogControls();
		// Layout from App.Settings.UriSettingsForm, the other version of this dialog.
		private void InitializeComponent()
		{
			this.dialogControls.TitleLabel = new System.Windows.Forms.Label();
			this.urlLabel = new System.Windows.Forms.Label();
			this.rangeGroupBox = new System.Windows.Forms.GroupBox();
			this.endLetterBox = new System.Windows.Forms.TextBox();
			this.dialogControls.NameBox = new System.Windows.Forms.TextBox();
			this.digitsInput = new System.Windows.Forms.NumericUpDown();
			this.dialogControls.CountInput = new System.Windows.Forms.NumericUpDown();
			this.startInput = new System.Windows.Forms.NumericUpDown();
			this.letterLabel = new System.Windows.Forms.Label();
			this.digitsLabel = new System.Windows.Forms.Label();
			this.endLabel = new System.Windows.Forms.Label();
			this.startLabel = new System.Windows.Forms.Label();
			this.dialogControls.SecondRadio = new System.Windows.Forms.RadioButton();
			this.dialogControls.FirstRadio = new System.Windows.Forms.RadioButton();
			this.urlBox = new System.Windows.Forms.TextBox();
			this.dialogControls.PromptLabel = new System.Windows.Forms.Label();
			this.dialogControls.CountLabel = new System.Windows.Forms.Label();
			this.dialogControls.NameLabel = new System.Windows.Forms.Label();
			this.dialogControls.PathLabel = new System.Windows.Forms.Label();
			this.dialogControls.PathBox = new System.Windows.Forms.TextBox();
			this.dialogControls.ExtraBox = new System.Windows.Forms.TextBox();
			this.dialogControls.ValueBox = new System.Windows.Forms.TextBox();
			this.dialogControls.OkButton = new System.Windows.Forms.Button();
			this.dialogControls.CancelButton = new System.Windows.Forms.Button();
			this.rangeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.digitsInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dialogControls.CountInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startInput)).BeginInit();
			this.SuspendLayout();
			// 
			// descriptionLabel
			// 
			this.dialogControls.TitleLabel.Location = new System.Drawing.Point(10, 10);
			this.dialogControls.TitleLabel.Name = RegistryBackup.LookupString(2036988589, 'f', 6, typeof(FilterPanel));
			this.dialogControls.TitleLabel.Size = new System.Drawing.Size(485, 50);
			this.dialogControls.TitleLabel.TabIndex = 0;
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
			this.rangeGroupBox.Controls.Add(this.endLetterBox);
			this.rangeGroupBox.Controls.Add(this.dialogControls.NameBox);
			this.rangeGroupBox.Controls.Add(this.digitsInput);
			this.rangeGroupBox.Controls.Add(this.dialogControls.CountInput);
			this.rangeGroupBox.Controls.Add(this.startInput);
			this.rangeGroupBox.Controls.Add(this.letterLabel);
			this.rangeGroupBox.Controls.Add(this.digitsLabel);
			this.rangeGroupBox.Controls.Add(this.endLabel);
			this.rangeGroupBox.Controls.Add(this.startLabel);
			this.rangeGroupBox.Controls.Add(this.dialogControls.SecondRadio);
			this.rangeGroupBox.Controls.Add(this.dialogControls.FirstRadio);
			this.rangeGroupBox.Location = new System.Drawing.Point(10, 95);
			this.rangeGroupBox.Name = ConfigPanel.DecodeString(366545416, 13L, 7);
			this.rangeGroupBox.Size = new System.Drawing.Size(485, 86);
			this.rangeGroupBox.TabIndex = 3;
			this.rangeGroupBox.TabStop = false;
			this.rangeGroupBox.Text = StringTable.DecodeString(typeof(EventBinding.e), 0, 606650801, 28);
			// 
			// toLetterTextBox
			// 
			this.endLetterBox.Location = new System.Drawing.Point(266, 51);
			this.endLetterBox.MaxLength = 1;
			this.endLetterBox.Name = StringTable.DecodeString(typeof(ItemBrowser.ItemSorter.ႰႤႰ), 7, 606654028, 27);
			this.endLetterBox.Size = new System.Drawing.Size(56, 20);
			this.endLetterBox.TabIndex = 10;
			this.endLetterBox.Text = TimedWebClient.DecodeString(31, 183006409, 4);
			this.endLetterBox.TextChanged += new System.EventHandler(this.OnEndLetterChanged);
			// 
			// fromLetterTextBox
			// 
			this.dialogControls.NameBox.Location = new System.Drawing.Point(150, 51);
			this.dialogControls.NameBox.MaxLength = 1;
			this.dialogControls.NameBox.Name = StringTable.DecodeString(typeof(SettingsMarker), 4, 606654018, 26);
			this.dialogControls.NameBox.Size = new System.Drawing.Size(56, 20);
			this.dialogControls.NameBox.TabIndex = 9;
			this.dialogControls.NameBox.Text = StringLookup.LookupString(null, 7, 1524085294, null);
			this.dialogControls.NameBox.TextChanged += new System.EventHandler(this.OnStartLetterChanged);
			// 
			// wildcardLengthNumericUpDown
			// 
			this.digitsInput.Location = new System.Drawing.Point(432, 22);
			this.digitsInput.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.digitsInput.Name = ConfigPanel.DecodeString(366546897, 12L, 2);
			this.digitsInput.Size = new System.Drawing.Size(40, 20);
			this.digitsInput.TabIndex = 8;
			this.digitsInput.Value = new decimal(new int[] { 3, 0, 0, 0 });
			this.digitsInput.ValueChanged += new System.EventHandler(this.UpdatePreview);
			// 
			// toNumericUpDown
			// 
			this.dialogControls.CountInput.Location = new System.Drawing.Point(266, 22);
			this.dialogControls.CountInput.Name = StringTable.DecodeString(typeof(ContextTypes.ContextTypeB), 6, 606654023, 12);
			this.dialogControls.CountInput.Size = new System.Drawing.Size(56, 20);
			this.dialogControls.CountInput.TabIndex = 7;
			this.dialogControls.CountInput.Value = new decimal(new int[] { 100, 0, 0, 0 });
			this.dialogControls.CountInput.ValueChanged += new System.EventHandler(this.OnEndChanged);
			// 
			// fromNumericUpDown
			// 
			this.startInput.Location = new System.Drawing.Point(150, 22);
			this.startInput.Name = UrlFetchForm.DecodeString(1, 1848154002, 2);
			this.startInput.Size = new System.Drawing.Size(56, 20);
			this.startInput.TabIndex = 6;
			this.startInput.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.startInput.ValueChanged += new System.EventHandler(this.OnStartChanged);
			// 
			// letterHintLabel
			// 
			this.letterLabel.Location = new System.Drawing.Point(327, 49);
			this.letterLabel.Name = StringLookup.LookupString(null, 4, 1524087748, null);
			this.letterLabel.Size = new System.Drawing.Size(153, 23);
			this.letterLabel.TabIndex = 5;
			this.letterLabel.Text = RegistryBackup.LookupString(2036987289, '\u0001', 1, typeof(CharAccessor));
			this.letterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// wildcardLengthLabel
			// 
			this.digitsLabel.Location = new System.Drawing.Point(327, 20);
			this.digitsLabel.Name = TimedWebClient.DecodeString(28, 183009166, 4);
			this.digitsLabel.Size = new System.Drawing.Size(100, 23);
			this.digitsLabel.TabIndex = 4;
			this.digitsLabel.Text = ToolBarController.DecodeString(0, 1264504762, typeof(ContextTypes.Record));
			this.digitsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// toLabel
			// 
			this.endLabel.Location = new System.Drawing.Point(211, 20);
			this.endLabel.Name = StringTable.DecodeString(typeof(ByteLookup), 1, 606653311, 13);
			this.endLabel.Size = new System.Drawing.Size(50, 23);
			this.endLabel.TabIndex = 3;
			this.endLabel.Text = StringTable.DecodeString(typeof(ProxyCredentialProvider), 2, 606650775, 17);
			this.endLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// fromLabel
			// 
			this.startLabel.Location = new System.Drawing.Point(95, 20);
			this.startLabel.Name = SettingsControl.DecryptString(6, 645184912, '\u0080');
			this.startLabel.Size = new System.Drawing.Size(50, 23);
			this.startLabel.TabIndex = 2;
			this.startLabel.Text = TimedWebClient.DecodeString(27, 183006404, 5);
			this.startLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lettersRadioButton
			// 
			this.dialogControls.SecondRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dialogControls.SecondRadio.Location = new System.Drawing.Point(10, 49);
			this.dialogControls.SecondRadio.Name = TimedWebClient.DecodeString(14, 183009183, 1);
			this.dialogControls.SecondRadio.Size = new System.Drawing.Size(80, 24);
			this.dialogControls.SecondRadio.TabIndex = 1;
			this.dialogControls.SecondRadio.Text = SettingsControl.DecryptString(7, 645182503, 'ÿ');
			// 
			// numbersRadioButton
			// 
			this.dialogControls.FirstRadio.Checked = true;
			this.dialogControls.FirstRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dialogControls.FirstRadio.Location = new System.Drawing.Point(10, 20);
			this.dialogControls.FirstRadio.Name = SettingsControl.DecryptString(0, 645184922, ':');
			this.dialogControls.FirstRadio.Size = new System.Drawing.Size(80, 24);
			this.dialogControls.FirstRadio.TabIndex = 0;
			this.dialogControls.FirstRadio.TabStop = true;
			this.dialogControls.FirstRadio.Text = UrlFetchForm.DecodeString(3, 1848155899, 9);
			this.dialogControls.FirstRadio.CheckedChanged += new System.EventHandler(this.OnModeChanged);
			// 
			// urlTextBox
			// 
			this.urlBox.Location = new System.Drawing.Point(42, 65);
			this.urlBox.Name = TimedWebClient.DecodeString(4, 183008226, 7);
			this.urlBox.Size = new System.Drawing.Size(453, 20);
			this.urlBox.TabIndex = 2;
			this.urlBox.TextChanged += new System.EventHandler(this.OnUrlChanged);
			// 
			// firstLabel
			// 
			this.dialogControls.PromptLabel.Location = new System.Drawing.Point(10, 196);
			this.dialogControls.PromptLabel.Name = SettingsControl.DecryptString(2, 645185200, '\u008E');
			this.dialogControls.PromptLabel.Size = new System.Drawing.Size(100, 20);
			this.dialogControls.PromptLabel.TabIndex = 4;
			this.dialogControls.PromptLabel.Text = TimedWebClient.DecodeString(17, 183006458, 3);
			this.dialogControls.PromptLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// secondLabel
			// 
			this.dialogControls.CountLabel.Location = new System.Drawing.Point(10, 221);
			this.dialogControls.CountLabel.Name = ConfigPanel.DecodeString(366546931, 14L, 7);
			this.dialogControls.CountLabel.Size = new System.Drawing.Size(100, 20);
			this.dialogControls.CountLabel.TabIndex = 5;
			this.dialogControls.CountLabel.Text = TimedWebClient.DecodeString(23, 183006452, 3);
			this.dialogControls.CountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ellipsisLabel
			// 
			this.dialogControls.NameLabel.Location = new System.Drawing.Point(10, 241);
			this.dialogControls.NameLabel.Name = ConfigPanel.DecodeString(366546437, 2L, 0);
			this.dialogControls.NameLabel.Size = new System.Drawing.Size(100, 20);
			this.dialogControls.NameLabel.TabIndex = 6;
			this.dialogControls.NameLabel.Text = StringLookup.LookupString(null, 3, 1524087716, null);
			this.dialogControls.NameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lastLabel
			// 
			this.dialogControls.PathLabel.Location = new System.Drawing.Point(10, 261);
			this.dialogControls.PathLabel.Name = ConfigPanel.DecodeString(366546434, 8L, 8);
			this.dialogControls.PathLabel.Size = new System.Drawing.Size(100, 20);
			this.dialogControls.PathLabel.TabIndex = 7;
			this.dialogControls.PathLabel.Text = TimedWebClient.DecodeString(8, 183006433, 5);
			this.dialogControls.PathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// firstTextBox
			// 
			this.dialogControls.PathBox.Location = new System.Drawing.Point(115, 196);
			this.dialogControls.PathBox.Name = ToolBarController.DecodeString(7, 1264502410, typeof(ႷႭ));
			this.dialogControls.PathBox.ReadOnly = true;
			this.dialogControls.PathBox.Size = new System.Drawing.Size(380, 20);
			this.dialogControls.PathBox.TabIndex = 8;
			// 
			// secondTextBox
			// 
			this.dialogControls.ExtraBox.Location = new System.Drawing.Point(115, 221);
			this.dialogControls.ExtraBox.Name = StringLookup.LookupString(null, 8, 1524088347, null);
			this.dialogControls.ExtraBox.ReadOnly = true;
			this.dialogControls.ExtraBox.Size = new System.Drawing.Size(380, 20);
			this.dialogControls.ExtraBox.TabIndex = 9;
			// 
			// lastTextBox
			// 
			this.dialogControls.ValueBox.Location = new System.Drawing.Point(115, 261);
			this.dialogControls.ValueBox.Name = SettingsControl.DecryptString(6, 645183760, '?');
			this.dialogControls.ValueBox.ReadOnly = true;
			this.dialogControls.ValueBox.Size = new System.Drawing.Size(380, 20);
			this.dialogControls.ValueBox.TabIndex = 10;
			// 
			// okButton
			// 
			this.dialogControls.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dialogControls.OkButton.Location = new System.Drawing.Point(335, 296);
			this.dialogControls.OkButton.Name = TimedWebClient.DecodeString(9, 183008467, 5);
			this.dialogControls.OkButton.Size = new System.Drawing.Size(75, 23);
			this.dialogControls.OkButton.TabIndex = 11;
			this.dialogControls.OkButton.Text = ToolBarController.DecodeString(0, 1264501297, typeof(ႥႥႨ));
			this.dialogControls.OkButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// cancelButton
			// 
			this.dialogControls.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dialogControls.CancelButton.Location = new System.Drawing.Point(420, 296);
			this.dialogControls.CancelButton.Name = Shared.LookupString(1132628178, null, 1);
			this.dialogControls.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.dialogControls.CancelButton.TabIndex = 12;
			this.dialogControls.CancelButton.Text = UrlFetchForm.DecodeString(6, 1848154019, 4);
			this.dialogControls.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// MainForm3
			// 
			this.AcceptButton = this.dialogControls.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 330);
			this.Controls.Add(this.dialogControls.CancelButton);
			this.Controls.Add(this.dialogControls.OkButton);
			this.Controls.Add(this.dialogControls.ValueBox);
			this.Controls.Add(this.dialogControls.ExtraBox);
			this.Controls.Add(this.dialogControls.PathBox);
			this.Controls.Add(this.dialogControls.PathLabel);
			this.Controls.Add(this.dialogControls.NameLabel);
			this.Controls.Add(this.dialogControls.CountLabel);
			this.Controls.Add(this.dialogControls.PromptLabel);
			this.Controls.Add(this.urlBox);
			this.Controls.Add(this.rangeGroupBox);
			this.Controls.Add(this.urlLabel);
			this.Controls.Add(this.dialogControls.TitleLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = StringLookup.LookupString(null, 4, 1524085281, null);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = ExceptionMessages.LookupString(12L, 315536333, 0);
			this.rangeGroupBox.ResumeLayout(false);
			this.rangeGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.digitsInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dialogControls.CountInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startInput)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// The call order matters: InitializeComponent creates the numeric inputs, so their
		/// maximums can only be raised after it, and OnModeChanged then needs the radio buttons to
		/// exist.
		/// </summary>
		public MainForm3(MainForm owner)
		{
			dialogControls.Options = owner;

			InitializeComponent();

			// Lifts each numeric input's maximum to int.MaxValue, so numbers and widths are not
			// held to the control's default limit.
			DownloadForm.SetMaximum<NumericUpDown>(startInput, int.MaxValue, 36, 65);
			DownloadForm.SetMaximum<NumericUpDown>(dialogControls.CountInput, int.MaxValue, 249, 156);
			DownloadForm.SetMaximum<NumericUpDown>(digitsInput, int.MaxValue, 757, 656);

			// Applies the starting mode at once, because FirstRadio starts checked and the letter
			// boxes must start disabled.
			OnModeChanged(null, null);
			ControlStyler.ApplyFlatStyleToControls(Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if ( disposing )
			{
				if (components != null)
					WebAndUiHelpers.DisposeContainer<System.ComponentModel.Container>(components, 276, 296);
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds the batch of addresses by replacing the wildcard in pattern; returns null when
		/// pattern is null, has no wildcard, or the range is empty. With summary set, only the
		/// first, second and last addresses are kept, in a four-slot array.
		/// </summary>
		public static string[] SplitFields(string pattern, char wildcard, bool numeric, int from, int to, int digits, char fromChar, char toChar, bool summary)
		{
			if (pattern == null)
				return null;
			// A pattern without the wildcard has nothing to replace, so it gives null rather than
			// copies of the same address.
			if (MainPresenter.IndexOfChar<string>(pattern, wildcard, 139, 133) == -1)
				return null;

			bool swapped = false;
			// A reversed range is swapped to ascending so one loop serves both directions; the
			// result is reversed at the end to restore the order the user asked for.
			if (numeric && to < from)
			{
				int temp = to;
				to = from;
				from = temp;
				swapped = true;
			}
			if (!numeric && toChar < fromChar)
			{
				char temp = toChar;
				toChar = fromChar;
				fromChar = temp;
				swapped = true;
			}

			// The range is inclusive at both ends, so 3..7 gives 5 addresses and 'a'..'c' gives 3.
			int count = (numeric ? to - from : toChar - fromChar) + 1;
			// Guards wrap-around: with from 0 and to int.MaxValue, adding one overflows to a
			// negative count under default unchecked arithmetic, and the method returns null
			// instead of allocating.
			if (count < 1)
				return null;
			// Summary only applies to numeric ranges of three or more; letter ranges and short
			// ranges always return every address.
			if (count < 3 || !numeric)
				summary = false;

			// In summary mode the array has four slots: indexes 0 and 1 take the first two numbers
			// and indexes 2 and 3 the last two.
			string[] result = new string[summary ? 4 : count];
			// Numbers are padded to the chosen width; letters are dropped in as they are.
			if (numeric)
			{
				// limit is 10 to the power of digits, e.g. 1000 for a width of 3; scaling a number
				// up by tens until it reaches limit counts the padding it needs.
				double limit = MenuPresenter.ComputePower(10d, digits, 220, 153);
				for (int current = from; current <= to; current++)
				{
					// Skips every number except the first two and the last two, so a range of a
					// million still fills only four slots.
					if (summary && current + 1 < to && current - from > 1)
						continue;

					// Counts how many times the value is scaled by ten below, which sets how much
					// padding goes before it.
					int zeros = 0;
					// Zero is handled apart because multiplying it by ten never reaches limit, so
					// the loop below would not end.
					if (current == 0)
					{
						zeros = digits;
					}
					else
					{
						// Counts multiplications by ten until the value reaches limit: with digits
						// 3, the value 7 goes 7, 70, 700 and gives zeros 2, so one padding
						// character is added below and the result is "007".
						for (double scaled = current; scaled < limit; scaled *= 10)
							zeros++;
					}

					// Starts the padded text with a fixed prefix string, to which the padding
					// strings and the number are then added.
					string number = ChangeTracker.DecodeString(2104074325, 1, null, toChar);
					// The loop stops above one because number already starts with one character
					// before it.
					for (; zeros > 1; zeros--)
						number = TextEventArgs.ConcatStrings<string, string>(number, ChangeTracker.DecodeString(2104074326, 1, null, 't'), 588, 540);
					number = TextEventArgs.ConcatStrings<string, string>(number, current.ToString(), 908, 988);

					// For the last two numbers, to - 1 maps to slot 2 and to maps to slot 3; every
					// other number goes to its offset from from.
					int index = summary && current + 1 >= to ? result.Length - 1 - to + current : current - from;
					// The finished number text replaces the wildcard in the pattern; the summary
					// or plain index picks its slot.
					result[index] = TextEventArgs.ReplaceText<string, string, string>(pattern, wildcard.ToString(), number, 250, 'Å');
				}

				// A swapped range drops slot 1, keeping the first, second-to-last and last, so
				// after the reversal below the preview reads first, second, last in the user's
				// direction.
				if (swapped && result.Length == 4)
				{
					string[] shortened = new string[3];
					shortened[0] = result[0];
					shortened[1] = result[2];
					shortened[2] = result[3];
					result = shortened;
				}
			}
			else
			{
				// Each letter between fromChar and toChar, inclusive, takes the wildcard's place
				// in turn.
				for (int letter = fromChar; letter <= toChar; letter++)
					result[letter - fromChar] = ListClearer.ReplaceChar<string>(pattern, wildcard, (char)letter, 13, 87);
			}

			// Reverses in place so that a range entered high to low comes back high to low.
			if (swapped)
			{
				// Swaps elements from both ends toward the middle; with an odd length the middle
				// element stays in place.
				for (int i = 0; i < result.Length / 2; i++)
				{
					string temp = result[i];
					result[i] = result[result.Length - i - 1];
					result[result.Length - i - 1] = temp;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the full list of addresses for the current inputs, or null when SplitFields
		/// finds no wildcard or an empty range.
		/// </summary>
		public string[] ReadInputs()
		{
			// An empty letter box in letters mode gives no addresses. Summary is false here, so
			// every address is returned.
			if (LetterMissing())
				return new string[0];
			// Passes the width as digitsInput.Value cast to int, while UpdatePreview reads it
			// through the conversion helper.
			string[] fields = SplitFields(RegistryHelper.GetControlText<Control>(urlBox, 467, 'ƺ'), '*',
				FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 25, '\n'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(startInput, '¤', 162), 481, 'Ɖ'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(dialogControls.CountInput, '˵', 755), 346, 'Ĳ'),
				(int)digitsInput.Value, FirstChar(dialogControls.NameBox), FirstChar(endLetterBox), false);
			return fields;
		}

		/// <summary>
		/// Returns '\0' for an empty box; callers check LetterMissing first, so in letters mode
		/// that value never reaches SplitFields.
		/// </summary>
		private static char FirstChar(TextBox box)
		{
			return box.Text.Length != 0 ? box.Text[0] : '\0';
		}

		// In letters mode both letter boxes must hold a letter.
		private bool LetterMissing()
		{
			return !dialogControls.FirstRadio.Checked && (dialogControls.NameBox.Text.Length == 0 || endLetterBox.Text.Length == 0);
		}
		/// <summary>
		/// Validates the pattern before closing: a malformed address or a missing wildcard is shown
		/// in a message box, and the dialog stays open.
		/// </summary>
		private void OnOkClick(object sender, System.EventArgs e)
		{
			try
			{
				object url = RegistryHelper.GetControlText<Control>(urlBox, 494, 'Ƈ');
				// Constructing a Uri only serves to reject a malformed address by throwing, which
				// the catch below reports.
				new Uri(url as string);
				// The address may parse as a Uri and still lack the '*', so this second check
				// throws to the same message box.
				if (MainPresenter.IndexOfChar<string>(url as string, '*', 333, 323) == -1)
					throw new Exception(StringDecoder.LookupString(242927483, 1, typeof(CharTable), 12L));
				MenuController.CloseWithResult<Form>(this, DialogResult.OK, 796, 883);
			}
			catch (Exception ex)
			{
				// The message joins a fixed prefix with the detail that is taken from the caught
				// exception.
				MessageBox.Show(this, TextEventArgs.ConcatStrings<string, string>(SymmetricEncryptor.GetCachedString(4, 13L, 231394419, 9
				), UrlCookieForm.ExtractErrorDetail(ex), 345, 265
				), Text, MessageBoxButtons.OK);
				// Resetting DialogResult keeps the dialog open after a failed check, so the user
				// can correct the input.
				DialogResult = DialogResult.None;
			}
		}
		private void OnCancelClick(object sender, System.EventArgs e)
		{
			MenuController.CloseWithResult<Form>(this, DialogResult.Cancel, 689, 734);
			// Close runs after the result is set, so the owner sees Cancel when the form closes.
			Close();
		}
		/// <summary>
		/// The first radio chooses numeric mode: it enables the number inputs and disables the
		/// letter boxes. The preview is then refreshed to match the mode.
		/// </summary>
		private void OnModeChanged(object sender, System.EventArgs e)
		{
			// The first three calls make each numeric input's Enabled and Visible state match
			// FirstRadio being checked, so number inputs show only in numeric mode.
			ArrayAndUiHelpers.SetEnabledAndVisible<Control>(startInput, FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 903, 'Δ'), 'ǭ', 404);
			ArrayAndUiHelpers.SetEnabledAndVisible<Control>(dialogControls.CountInput, FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 833, '͒'), '̃', 890);
			ArrayAndUiHelpers.SetEnabledAndVisible<Control>(digitsInput, FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 430, 'ƽ'), 'Ƀ', 570);
			// The letter boxes take the opposite state, so only one kind of range can be edited at
			// a time.
			dialogControls.NameBox.Enabled = !FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 250, 'é');
			endLetterBox.Enabled = !dialogControls.FirstRadio.Checked;
			UpdatePreview(null, null);
		}
		/// <summary>
		/// Refreshes the three preview boxes from the current inputs; it returns early and leaves
		/// them unchanged whenever the inputs cannot yet form a range.
		/// </summary>
		private void UpdatePreview(object sender, EventArgs e)
		{
			// No preview is shown until the text has a scheme separator and a wildcard, so partial
			// typing does not fill the preview boxes.
			if (MainPresenter.IndexOfChar<string>(RegistryHelper.GetControlText<Control>(urlBox, 131, 'ê'), ':', 347, 341) == -1)
				return;
			if (MainPresenter.IndexOfChar<string>(RegistryHelper.GetControlText<Control>(urlBox, 947, 'Ϛ'), '*', 342, 344) == -1)
				return;
			if (LetterMissing())
				return;

			// Summary is true, so a numeric range of any size yields at most four addresses;
			// letter ranges still yield every address.
			object fields = SplitFields(RegistryHelper.GetControlText<Control>(urlBox, 212, '½'), '*',
				FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 257, 'Ē'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(startInput, 'E', 67), 886, '̞'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(dialogControls.CountInput, '{', 125), 33, 'I'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(digitsInput, '\u0004', 2), 183, 'ß'),
				FirstChar(dialogControls.NameBox),
				FirstChar(endLetterBox),
				true);
			// SplitFields can return null for an empty range or a missing wildcard; the preview
			// then keeps its last values.
			if (!(fields is string[]))
				return;
			// Guards the indexing below against an empty array.
			if ((fields as string[]).Length <= 0)
				return;

			// The first box always shows the first address.
			ControlHelper.SetText<string, Control>(dialogControls.PathBox, (fields as string[])[0], 913, 998);
			// With a single address, the second and last previews repeat the first so that no box
			// is left stale.
			dialogControls.ExtraBox.Text = ((fields as string[]).Length > 1
			) ? (fields as string[])[1] : (fields as string[])[0];
			// Picks the last address when there are three or more, the second when there are two,
			// and the first otherwise; for 1..100 the array has four slots, so ValueBox shows slot
			// 3, the address for 100.
			dialogControls.ValueBox.Text = ((fields as string[]).Length > 2
			) ? (fields as string[])[((string[])fields).Length - 1] : (fields as string[]).Length > 1
			? (fields as string[])[1] : (fields as string[])[0];
		}
		/// <summary>
		/// The URL, start and end handlers only refresh the preview; digitsInput calls
		/// UpdatePreview directly.
		/// </summary>
		private void OnUrlChanged(object sender, System.EventArgs e)
		{
			UpdatePreview(null, null);
		}
		private void OnStartChanged(object sender, System.EventArgs e)
		{
			UpdatePreview(null, null);
		}
		private void OnEndChanged(object sender, System.EventArgs e)
		{
			UpdatePreview(null, null);
		}
		/// <summary>
		/// An emptied box does not refresh the preview; LetterMissing would stop it in any case.
		/// </summary>
		private void OnStartLetterChanged(object sender, System.EventArgs e)
		{
			if (ChangeEventArgs.GetStringLength<string>(RegistryHelper.GetControlText<Control>(dialogControls.NameBox, 279, 'ž'), 616, 550) == 0)
				return;
			// A non-letter start character is replaced at once; the replacement text raises this
			// handler again, which then refreshes the preview.
			if (!ControlHelper.IsLetter(ImageLoader.GetCharAt<string>(RegistryHelper.GetControlText<Control>(dialogControls.NameBox, 762, 'ʓ'), 0, 195, 232), 'ď', 302))
			{
				dialogControls.NameBox.Text = ChangeTracker.DecodeString(2104077672, 7, null, '9');
				return;
			}
			UpdatePreview(null, null);
		}
		/// <summary>
		/// Mirrors OnStartLetterChanged for the end letter, with its own replacement text.
		/// </summary>
		private void OnEndLetterChanged(object sender, System.EventArgs e)
		{
			if (ChangeEventArgs.GetStringLength<string>(RegistryHelper.GetControlText<Control>(endLetterBox, 600, 'ȱ'), 759, 697) == 0)
				return;
			if (!ControlHelper.IsLetter(ImageLoader.GetCharAt<string>(RegistryHelper.GetControlText<Control>(endLetterBox, 991, 'ζ'), 0, 287, 308), 'þ', 223))
			{
				endLetterBox.Text = SymmetricEncryptor.GetCachedString(8, 4L, 231394352, 4);
				return;
			}
			UpdatePreview(null, null);
		}
		/// <summary>
		/// Runs Record.Initialize once, before the type's first use.
		/// </summary>
		static MainForm3()
		{
			Record.Initialize();
		}
		internal static void AddEntry<T0, T1, T2>(T0 collection, T1 name, T2 value, int first, int second
		) where T0 : NameValueCollection where T1 : class where T2 : class
		{
			// The operation is chosen by (second ^ first) - 59: a result of 0 sets or overwrites
			// the key, 1 appends another value under it, and any other result does nothing.
			switch ((second ^ first) - 59)
			{
				case 0:
					collection[name as string] = value as string;
					break;
				case 1:
					collection.Add(name as string, value as string);
					break;
			}
		}
		/// <summary>
		/// Concatenates all values only when first XOR second is 96; otherwise returns null without
		/// reading the array.
		/// </summary>
		internal static string JoinValues(string[] values, char first, int second)
		{
			if ((first ^ second) - 96 == 0)
				return string.Concat(values);
			return null;
		}
		/// <summary>
		/// These helpers share one pattern: the action runs only when the XOR of the two trailing
		/// arguments equals the stated constant, and otherwise they do nothing or return a fixed
		/// fallback.
		/// </summary>
		internal static void SetLabelAlignment<T0>(T0 label, System.Drawing.ContentAlignment alignment, char first, int second
		) where T0 : Label
		{
			if ((first ^ second) - 35 == 0)
				label.TextAlign = alignment;
		}
		/// <summary>
		/// On a non-matching pair it returns typeof(PageEditorControl) instead of the field's type.
		/// </summary>
		internal static System.Type GetFieldType<T0>(T0 field, char first, int second) where T0 : FieldInfo
		{
			if ((first ^ second) - 35 == 0)
				return field.FieldType;
			return typeof(PageEditorControl);
		}
		internal static void SetAutoScaleSize<T0>(T0 form, Size size, short first, int second
		) where T0 : Form
		{
			if ((second ^ first) - 79 == 0)
				form.AutoScaleBaseSize = size;
		}
		internal static string GetColumnName<T0>(T0 column, char first, char second
		) where T0 : DataColumn
		{
			if ((second ^ first) - 19 == 0)
				return column.ColumnName;
			return null;
		}
		internal static void SetBorderStyle<T0>(T0 textBox, System.Windows.Forms.BorderStyle style, char first, int second
		) where T0 : System.Windows.Forms.TextBoxBase
		{
			if ((second ^ first) - 84 == 0)
				textBox.BorderStyle = style;
		}
		/// <summary>
		/// The decimal-to-ushort cast throws OverflowException for values below 0 or above 65535
		/// and drops any fraction.
		/// </summary>
		internal static ushort ToUShort(decimal value, short first, short second
		)
		{
			if ((first ^ second) - 97 == 0)
				return (ushort)value;
			return default(ushort);
		}
		internal static void CloseSocket<T0>(T0 socket, short first, int second
		) where T0 : System.Net.Sockets.Socket
		{
			if ((second ^ first) - 79 == 0)
				socket.Close();
		}
		/// <summary>
		/// A non-matching pair returns the fixed constant instead of the span's length.
		/// </summary>
		internal static double ToMilliseconds(ref System.TimeSpan span, char first, char second
		)
		{
			if ((first ^ second) - 67 == 0)
				return span.TotalMilliseconds;
			return 42.30724153350121;
		}
		internal static void SetPipelined<T0>(T0 request, bool pipelined, char first, char second
		) where T0 : System.Net.HttpWebRequest
		{
			if ((second ^ first) - 19 == 0)
				request.Pipelined = pipelined;
		}
		internal static void SetAutoPopDelay<T0>(T0 toolTip, int delay, char first, char second
		) where T0 : System.Windows.Forms.ToolTip
		{
			if ((first ^ second) - 92 == 0)
				toolTip.AutoPopDelay = delay;
		}

		/// <summary>
		/// Unlike the others it checks for inequality and returns early; on a match it casts key to
		/// RegistryKey and name to string, and those casts throw InvalidCastException if the
		/// objects are of other types.
		/// </summary>
		internal static void SetRegistryValue<T0, T1, T2>(T0 key, T1 name, T2 value, int key1, int key2) where T0 : class where T1 : class
		{
			if ((key1 ^ key2) != 105)
			{
				return;
			}
			((Microsoft.Win32.RegistryKey)(object)key).SetValue((string)(object)name, value);
		}
	}
}
