/*
 * Draws a DownloadItem's segments as filled bands, scaled against its Offset, with a marker line
 * at each segment's Slot. PositionItem and LayoutItems compute each Slot for a fixed 425-pixel
 * bar, and OnPaint reads it back. The brush and pens are static, built once and shared by every
 * instance.
 */
namespace Helpers
{
    #region Using Directives
    using System.Drawing;
    using System.ComponentModel;
    using DrawingPoint = System.Drawing.Point;
    using System.Windows.Forms;
    #endregion

    public class ChartControl : System.Windows.Forms.UserControl
    {
        #region Fields and Properties

        private System.ComponentModel.Container components;
        protected static SolidBrush BackBrush;
        protected static Pen		 BorderPen;
        protected static Pen		 LinePen;
        /// <summary>
        /// Holds the constructor's DownloadItem; OnPaint reads its State, Offset and Items on every
        /// repaint.
        /// </summary>
        RasApi.StateHolder m_oeProgressBarInfoProvider = new RasApi.StateHolder();

        #endregion

        #region Constructor

        public ChartControl(DownloadItem dInfo)
        {
            m_oeProgressBarInfoProvider.Instance = dInfo;
            InitializeComponent();

            // Background erase is skipped and painting is double-buffered, so OnPaint must cover
            // the whole client area itself.
            SetStyle(ControlStyles.UserPaint,						true);
            SetStyle(ControlStyles.AllPaintingInWmPaint,			true);
            SetStyle(ControlStyles.DoubleBuffer,					true);
        }

        #endregion
            
        #region Methods
        /// <summary>
        /// Sets Slot to the marker's x pixel on a 425-wide bar, e.g. Start 100, Downloaded 300, Offset
        /// 1000 gives 400*425/1000 = 170.
        /// </summary>
        public static void PositionItem(FileSegment oeProgressRange,DownloadItem dInfo)
        {
            if(dInfo.Offset == -1)
                return;
            oeProgressRange.Slot =  (short)((oeProgressRange.Start + oeProgressRange.Downloaded) *425 / dInfo.Offset);
        }
        public static void LayoutItems(DownloadItem dInfo)
        {
            // An Offset of -1 leaves every Slot unchanged.
            if (dInfo.Offset == -1)
                return;
            foreach (FileSegment progress in dInfo.Items)
                PositionItem(progress,dInfo);
        }
        protected void ResetLayout()
        {
   
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Any exception while drawing is swallowed, leaving whatever was already drawn.
            try
            {
                // A stopped item is drawn as one full band with no markers.
                if (m_oeProgressBarInfoProvider.Instance.State != DownloadItem.DownloadState.Stopped)
                {
                    int nLeft = 0;
                    foreach (FileSegment oeProgressRange in m_oeProgressBarInfoProvider.Instance.Items)
                    {
                        // Width 425, Offset 1000, Start 200 and Downloaded 100 give nLeft 85 and a
                        // band 43 pixels wide, since the width argument is the scaled downloaded
                        // span plus one.
                        nLeft = (int)(oeProgressRange.Start * this.Width / m_oeProgressBarInfoProvider.Instance.Offset);
                        int nRight = (int)(oeProgressRange.Downloaded * this.Width / m_oeProgressBarInfoProvider.Instance.Offset);
                        e.Graphics.FillRectangle(BackBrush, nLeft, 0, nRight + 1, Height - 1);
                        e.Graphics.DrawLine(LinePen, oeProgressRange.Slot, 0, oeProgressRange.Slot, this.Height - 1);
                    }
                }
                else
                    e.Graphics.FillRectangle(BackBrush, 0, 0, Width - 1, Height - 1);
                // Drawn last in both branches so bands never cover the border.
                e.Graphics.DrawRectangle(BorderPen, 0, 0, Width - 1, Height - 1);
            }
            catch { }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		
        /// <summary>
        /// The 425 by 13 size matches the 425-pixel scale PositionItem uses for Slot.
        /// </summary>
        private void InitializeComponent()
        {
            App.Settings.RegistrySettings2.ApplyColors<Control>(this, ListViewAccessor.GetWindowColor(225, 224), '\u011F', 301);
            MenuActionHandler.SetControlName<Control, string>(this, MenuPresenter.ResolveString(8, typeof(EnvironmentChecks.ShellInterop.AssocFlags), 571027653, null), 827, 805);
            Size = new System.Drawing.Size(425, 13);
        }
        #endregion
        /// <summary>
        /// Record.Initialize must run before the Record.MakeColor calls that build the shared brush
        /// and pen.
        /// </summary>
        static ChartControl()
        {
            Record.Initialize();
            BackBrush = new SolidBrush(Record.MakeColor(6, 176, 37, '\u010F', '\u0152'));
			BorderPen	= new Pen(Record.MakeColor(188,188,188,'r','/'));
			LinePen= new Pen(Color.FromArgb(205,239,211));
		}
	}
}
