namespace App.Settings {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	/// <summary>
	/// This is a replacement to the GroupBox.
	/// </summary>
	public class FlatGroupBox : GroupBox {
		internal sealed class ChildControls {
			internal System.Windows.Forms.TextBox NameBox;
			
			internal System.Windows.Forms.TextBox ValueBox;
			
			internal System.Windows.Forms.TextBox LabelBox;
			
			internal System.ComponentModel.Container Components;
			
			internal ChildControls() {
			}
		}
		
		private ExportDialog.RenderState renderState;
		
		/// <summary>
		/// Custom groupbox class which is drawn in the flat style
		/// </summary>
		public FlatGroupBox() {
			this.FlatStyle = FlatStyle.Flat;
		}
		
		/// <summary>
		/// This method gets called whenever the text property changes
		/// </summary>
		/// <param name="e">The event out of <see cref="System.EventArgs"/></param>
		protected override void OnTextChanged(System.EventArgs e) {
			base.OnTextChanged(e);
			// OnPaint uses this measured width to place the line.
			MeasureText();
			UpdateForeBrush();
			this.FlatStyle = FlatStyle.Flat;
		}
		
		/// <summary>
		/// This method gets called whenever a font changes
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> which came from the event</param>
		protected override void OnFontChanged(System.EventArgs e) {
			base.OnFontChanged(e);
			MeasureText();
		}
		
		/// <summary>
		/// Creates the brush that draws the caption in the foreground color
		/// </summary>
		private void UpdateForeBrush() {
			FlatGroupBox box = this;
			System.IDisposable brush = new System.Drawing.SolidBrush(this.ForeColor);
			box.renderState.fillBrush = (object) brush as System.Drawing.Brush;
		}
		
		/// <summary>
		/// This method gets called when the foreground color changed
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> of the event</param>
		protected override void OnForeColorChanged(System.EventArgs e) {
			base.OnForeColorChanged(e);
			UpdateForeBrush();
			this.Refresh();
		}
		
		/// <summary>
		/// Measures the caption and creates the pen used in the <see cref="OnPaint"/>-Method to draw the line of the groupbox.
		/// </summary>
		protected void MeasureText() {
			System.Drawing.Graphics graphics = this.CreateGraphics();
			System.Drawing.SizeF size;
			System.IDisposable pen;
			try {
				FlatGroupBox box = this;
				size = graphics.MeasureString(this.Text, this.Font);
				box.renderState.bounds = size;
			} finally {
				if (graphics != null) {
					graphics.Dispose();
				}
			}
			FlatGroupBox owner = this;
			// The pen width follows the caption height, so a 20-pixel-high caption gives a
			// 2-pixel-wide line.
			pen = new System.Drawing.Pen(ႣႤ.Ⴀ(873, 774), renderState.bounds.Height * 0.1f);
			owner.renderState.outlinePen = (System.Drawing.Pen) pen;
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			// MeasureText has not run yet when there is no pen, so the stock GroupBox painting is
			// used until the caption text or font first changes.
			if (renderState.outlinePen == null) {
				base.OnPaint(e);
				return;
			}
			System.Drawing.Rectangle client = this.ClientRectangle;
			System.Windows.Forms.Padding margin = this.Margin;
			Rectangle frame = new System.Drawing.Rectangle(
				client.Left + margin.Left,
				client.Top + margin.Top,
				client.Width - margin.Left - margin.Right,
				client.Height - margin.Top - margin.Bottom);
			// The line starts where the caption ends, since the caption is drawn 7 pixels in. For
			// example, a left margin of 3 and a 60-pixel-wide caption give x = 3 + 7 + 60 = 70.
			float lineStart = frame.Left + 7 + renderState.bounds.Width;
			// One pen is recoloured for both strokes. The border-coloured line comes first and the
			// white one a pixel lower, which gives the etched look.
			renderState.outlinePen.Color = ControlUtilities.GetBorderColor(272, 'ł');
			e.Graphics.DrawLine(renderState.outlinePen, lineStart, frame.Top, frame.Right, frame.Top);
			renderState.outlinePen.Color = System.Drawing.Color.White;
			e.Graphics.DrawLine(renderState.outlinePen, lineStart, frame.Top + 1, frame.Right, frame.Top + 1);
			// Without a brush, only the line is drawn and the caption is skipped.
			if (renderState.fillBrush == null) {
				return;
			}
			System.Drawing.Graphics graphics = e.Graphics;
			string text = this.Text;
			System.Drawing.Font font = this.Font;
			System.Drawing.Brush brush = renderState.fillBrush;
			System.Drawing.Rectangle area = this.ClientRectangle;
			int left = area.Left + 7;
			graphics.DrawString(text, font, brush, new System.Drawing.Point(left, area.Top - 2));
		}
	}
}
