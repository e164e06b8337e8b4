/*
 * Draws a group box whose caption sits at the top left, followed by an etched line (dark over
 * white) that runs from just past the caption to the right edge. Changes to the text or font
 * remeasure the caption and rebuild the pen. Changes to the text or fore color rebuild the caption
 * brush. Until the pen exists, the control paints normally.
 */
namespace Helpers {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class FlatGroupBox : GroupBox {
        /// <summary>
        /// Returns null unless key1 XOR key2 is 81. Otherwise the argument must be a DynamicMethod,
        /// or the cast throws.
        /// </summary>
        internal static System.Reflection.Emit.ILGenerator GetILGenerator<T0>(T0 method, int key1, int key2) where T0 : class {
            if ((key1 ^ key2) != 81) {
                return null;
            }
            return ((System.Reflection.Emit.DynamicMethod)(object)method).GetILGenerator();
        }

        private SizeF textSize;
        private Pen borderPen;
        private ControlHelpers.BrushHolder brushHolder = new ControlHelpers.BrushHolder();

        public FlatGroupBox() {
            this.FlatStyle = FlatStyle.Flat;
        }

        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            this.UpdatePen();
            this.UpdateBrush();
            this.FlatStyle = FlatStyle.Flat;
        }

        protected override void OnFontChanged(EventArgs e) {
            base.OnFontChanged(e);
            this.UpdatePen();
        }

        private void UpdateBrush() {
            this.brushHolder.FillBrush = new SolidBrush(this.ForeColor);
        }

        protected override void OnForeColorChanged(EventArgs e) {
            base.OnForeColorChanged(e);
            this.UpdateBrush();
            this.Refresh();
        }

        protected void UpdatePen() {
            using (Graphics graphics = this.CreateGraphics()) {
                this.textSize = graphics.MeasureString(this.Text, this.Font);
            }

            // The pen width scales with the caption height: text 13 units high gives a pen 1.3
            // wide.
            this.borderPen = new Pen(SystemColors.ActiveBorder, this.textSize.Height * 0.1f);
        }

        protected override void OnPaint(PaintEventArgs e) {
            // The pen is null until the text is first set, because only UpdatePen creates it.
            if (this.borderPen == null) {
                base.OnPaint(e);
                return;
            }

            Rectangle bounds = new Rectangle(
                this.ClientRectangle.Left + this.Margin.Left,
                this.ClientRectangle.Top + this.Margin.Top,
                this.ClientRectangle.Width - this.Margin.Left - this.Margin.Top,
                this.ClientRectangle.Height - this.Margin.Top - this.Margin.Bottom);

            // The same pen is recoloured for a dark line and then a white line one unit lower,
            // which gives the etched look.
            this.borderPen.Color = SystemColors.ControlDark;
            e.Graphics.DrawLine(this.borderPen,
                bounds.Left + 7 + this.textSize.Width,
                bounds.Top,
                bounds.Right,
                bounds.Top);

            this.borderPen.Color = Color.White;
            e.Graphics.DrawLine(this.borderPen, bounds.Left + 7 + this.textSize.Width, bounds.Top + 1,
                bounds.Right, bounds.Top + 1);

            if (this.brushHolder.FillBrush == null) {
                return;
            }

            // The caption is drawn 7 units from the left, matching where the lines start before
            // the measured text width is added.
            e.Graphics.DrawString(this.Text, this.Font, this.brushHolder.FillBrush,
                new Point(this.ClientRectangle.Left + 7,
                    this.ClientRectangle.Top - 2));
        }
    }
}
