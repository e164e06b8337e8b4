/*
 * Carries an exception through event arguments and holds thin static wrappers over framework
 * calls: directory checks, member and table names, native string reading and tooltip display.
 * Generic arguments constrained only to class are cast with "as", so a non-string value reaches
 * the framework call as null. DialogControls groups references to one dialog's controls and a
 * MainForm.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Helpers
{
	public class ExceptionEventArgs : EventArgs
	{
		/// <summary>
		/// Only holds field references; nothing here creates, lays out or disposes the controls.
		/// </summary>
		internal sealed class DialogControls
		{
			internal Label TitleLabel;
			internal RadioButton FirstRadio;
			internal RadioButton SecondRadio;
			internal Label PromptLabel;
			internal Label CountLabel;
			internal NumericUpDown CountInput;
			internal TextBox NameBox;
			internal Label NameLabel;
			internal Label PathLabel;
			internal TextBox PathBox;
			internal TextBox ExtraBox;
			internal TextBox ValueBox;
			internal Button OkButton;
			internal Button CancelButton;
			internal MainForm Options;

			internal DialogControls()
			{
			}
		}

		/// <summary>
		/// Set once by the constructor and returned unchanged by the Exception property; may be
		/// null if null was passed.
		/// </summary>
		private readonly Exception exception;

		public ExceptionEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		public Exception Exception
		{
			get
			{
				return exception;
			}
		}

		internal static bool DirectoryExists<T0>(T0 path, short check1, int check2) where T0 : class
		{
			// A non-string path becomes null through the cast, and Directory.Exists returns false
			// for null rather than throwing.
			return Directory.Exists(path as string);
		}

		internal static string GetMemberName<T0>(T0 member, int check1, short check2) where T0 : MemberInfo
		{
			return member.Name;
		}

		internal static string PtrToString(IntPtr pointer, short check1, short check2)
		{
			// Reads the native string up to its null terminator using the platform's default
			// character set; a zero pointer yields null.
			return Marshal.PtrToStringAuto(pointer);
		}

		internal static string GetTableName<T0>(T0 table, int check1, char check2) where T0 : DataTable
		{
			return table.TableName;
		}

		internal static void ShowTip<T0, T1, T2>(T2 toolTip, T0 text, T1 window, int duration, int check1, int check2) where T0 : class where T1 : IWin32Window where T2 : ToolTip
		{
			// A non-string text arrives as null.
			toolTip.Show(text as string, window, duration);
		}
	}
}
