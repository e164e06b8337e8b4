using System;
using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
	public partial class ResourceTypeD
	{
		public partial class IconHelper
		{
			// MainForm's `settings`: controls and state the main window keeps outside its own fields.
			public class IconState
			{
				public Panel MainPanel;
				public Panel SidePanel;
				public Button SideButton;
				public MenuItem FirstMenuItem3;
				public MenuItem FirstMenuItem6;
				public MenuItem SecondMenuItem11;
				public MenuItem SecondMenuItem21;
				public MenuItem ThirdMenuItem3;
				public MenuItem ThirdMenuItem5;
				public MenuItem FifthMenu;
				public MenuItem FifthMenuItem2;
				public MenuItem TrayMenuItem3;
				public MenuItem TrayMenuItem14;
				public ChangeTracker Downloads;
				public string MessageData;
				public Point Location;
				public IntPtr Handle;
				public int Count;
				public int Index;

				// Other names the main window uses for the same things.
				public Button ActionButton => SideButton;
				public Button TargetControl => SideButton;
				public MenuItem HelpItem => FifthMenu;
				public ChangeTracker Tracker => Downloads;
				public Point RandomRange => Location;
			}
		}
	}
}
