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
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.GroupBox rangeGroupBox;
		private System.Windows.Forms.Label startLabel;
		private System.Windows.Forms.Label endLabel;
		private System.Windows.Forms.NumericUpDown startInput;
		private System.Windows.Forms.NumericUpDown digitsInput;
		private System.Windows.Forms.TextBox endLetterBox;
		private System.Windows.Forms.TextBox urlBox;
		private System.Windows.Forms.Label digitsLabel;
		private System.Windows.Forms.Label letterLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ExceptionEventArgs.DialogControls dialogControls = new ExceptionEventArgs.DialogControls();
		public MainForm3(MainForm owner)
		{
			dialogControls.Options = owner as MainForm;

			InitializeComponent();

			DownloadForm.SetMaximum<NumericUpDown>(startInput, new decimal(-1, -1, -1, false, (byte)0), 36, 65);
			DownloadForm.SetMaximum<NumericUpDown>(dialogControls.CountInput, new decimal(-1, -1, -1, false, (byte)0), 249, 156);
			DownloadForm.SetMaximum<NumericUpDown>(digitsInput, new decimal(-1, -1, -1, false, (byte)0), 757, 656);

			OnModeChanged(null, null);
			ControlStyler.ApplyFlatStyleToControls(Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			if (count < 1)
				return null;
			// Summary only applies to numeric ranges of three or more; letter ranges and short
			// ranges always return every address.
			if (count < 3 || !numeric)
				summary = false;

			// In summary mode the array has four slots: indexes 0 and 1 take the first two numbers
			// and indexes 2 and 3 the last two.
			string[] result = new string[summary ? 4 : count];
			if (numeric)
			{
				// limit is 10 to the power of digits, e.g. 1000 for a width of 3; scaling a number
				// up by tens until it reaches limit counts the padding it needs.
				int limit = (int)MenuPresenter.ComputePower(10d, digits, 220, 153);
				for (int current = from; current <= to; current++)
				{
					// Skips every number except the first two and the last two, so a range of a
					// million still fills only four slots.
					if (summary && current + 1 < to && current - from > 1)
						continue;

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
						for (int scaled = current; scaled / limit <= 0; scaled *= 10)
							zeros++;
					}

					string number = ChangeTracker.DecodeString(2104074325, 1, null, toChar);
					// The loop stops above one because number already starts with one character
					// before it.
					for (; zeros > 1; zeros--)
						number = TextEventArgs.ConcatStrings<string, string>(number, ChangeTracker.DecodeString(2104074326, 1, null, 't'), 588, 540);
					number = TextEventArgs.ConcatStrings<string, string>(number, current.ToString(), 908, 988);

					// For the last two numbers, to - 1 maps to slot 2 and to maps to slot 3; every
					// other number goes to its offset from from.
					int index = summary && current + 1 >= to ? result.Length - 1 - to + current : current - from;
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
				for (int i = 0; i < result.Length / 2; i++)
				{
					string temp = result[i];
					result[i] = result[result.Length - i - 1];
					result[result.Length - i - 1] = temp;
				}
			}
			return result;
		}
		public string[] ReadInputs()
		{
			// Passes the first character of each letter box, so both boxes must be non-empty or
			// indexing throws. Summary is false here, so every address is returned.
			string[] fields = SplitFields(RegistryHelper.GetControlText<Control>(urlBox, 467, 'ƺ'), '*',
				FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 25, '\n'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(startInput, '¤', 162), 481, 'Ɖ'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(dialogControls.CountInput, '˵', 755), 346, 'Ĳ'),
				(int)digitsInput.Value, dialogControls.NameBox.Text[0], endLetterBox.Text[0], false);
			return fields;
		}
		private void OnOkClick(object sender, System.EventArgs e)
		{
			try
			{
				object url = RegistryHelper.GetControlText<Control>(urlBox, 494, 'Ƈ');
				// Constructing a Uri only serves to reject a malformed address by throwing, which
				// the catch below reports.
				new Uri(url as string);
				if (MainPresenter.IndexOfChar<string>(url as string, '*', 333, 323) == -1)
					throw new Exception(StringDecoder.LookupString(242927483, 1, typeof(CharTable), 12L));
				MenuController.CloseWithResult<Form>(this, DialogResult.OK, 796, 883);
			}
			catch (Exception ex)
			{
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
			Close();
		}
		/// <summary>
		/// The first radio chooses numeric mode: it enables the number inputs and disables the
		/// letter boxes. The preview is then refreshed to match the mode.
		/// </summary>
		private void OnModeChanged(object sender, System.EventArgs e)
		{
			ArrayAndUiHelpers.SetEnabledAndVisible<Control>(startInput, FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 903, 'Δ'), 'ǭ', 404);
			ArrayAndUiHelpers.SetEnabledAndVisible<Control>(dialogControls.CountInput, FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 833, '͒'), '̃', 890);
			ArrayAndUiHelpers.SetEnabledAndVisible<Control>(digitsInput, FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 430, 'ƽ'), 'Ƀ', 570);
			dialogControls.NameBox.Enabled = !FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 250, 'é');
			endLetterBox.Enabled = !dialogControls.FirstRadio.Checked;
			UpdatePreview(null, null);
		}
		private void UpdatePreview(object sender, EventArgs e)
		{
			// No preview is shown until the text has a scheme separator and a wildcard, so partial
			// typing does not fill the preview boxes.
			if (MainPresenter.IndexOfChar<string>(RegistryHelper.GetControlText<Control>(urlBox, 131, 'ê'), ':', 347, 341) == -1)
				return;
			if (MainPresenter.IndexOfChar<string>(RegistryHelper.GetControlText<Control>(urlBox, 947, 'Ϛ'), '*', 342, 344) == -1)
				return;

			object fields = SplitFields(RegistryHelper.GetControlText<Control>(urlBox, 212, '½'), '*',
				FileDownloader.AbortTransferException.IsChecked<RadioButton>(dialogControls.FirstRadio, 257, 'Ē'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(startInput, 'E', 67), 886, '̞'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(dialogControls.CountInput, '{', 125), 33, 'I'),
				MenuActionHandler.ConvertDecimalToInt(CustomWebRequestFactory.ReadNumericValue<NumericUpDown>(digitsInput, '\u0004', 2), 183, 'ß'),
				ImageLoader.GetCharAt<string>(RegistryHelper.GetControlText<Control>(dialogControls.NameBox, 619, 'Ȃ'), 0, 144, 187),
				ImageLoader.GetCharAt<string>(RegistryHelper.GetControlText<Control>(endLetterBox, 848, '̹'), 0, 922, 945),
				true);
			// SplitFields can return null for an empty range or a missing wildcard; the preview
			// then keeps its last values.
			if (!(fields is string[]))
				return;
			if ((fields as string[]).Length <= 0)
				return;

			ControlHelper.SetText<string, Control>(dialogControls.PathBox, (fields as string[])[0], 913, 998);
			// With a single address, the second and last previews repeat the first so that no box
			// is left stale.
			dialogControls.ExtraBox.Text = ((fields as string[]).Length > 1
			) ? (fields as string[])[1] : (fields as string[])[0];
			dialogControls.ValueBox.Text = ((fields as string[]).Length > 2
			) ? (fields as string[])[((string[])fields).Length - 1] : (fields as string[]).Length > 1
			? (fields as string[])[1] : (fields as string[])[0];
		}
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
		internal static string JoinValues(string[] values, char first, int second)
		{
			if ((first ^ second) - 96 == 0)
				return string.Concat(values);
			return null;
		}
		internal static void SetLabelAlignment<T0>(T0 label, System.Drawing.ContentAlignment alignment, char first, int second
		) where T0 : Label
		{
			if ((first ^ second) - 35 == 0)
				label.TextAlign = alignment;
		}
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
