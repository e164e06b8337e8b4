/*
 * Draws a fixed set of eight toolbar buttons itself instead of relying on the stock toolbar look.
 * It tracks which button the mouse is over and which is being pressed, and stores both in a shared
 * holder object. The mouse handlers update that holder and call Refresh, and OnPaint then reads it
 * to decide how DrawButton renders each button. Normal images come from the owner's icon list by
 * button index, and hover or pressed images sit eight slots further on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Helpers
{
    public class  ActionToolBar : System.Windows.Forms.ToolBar
    {
        public System.Windows.Forms.ToolBarButton FirstButton;
        public System.Windows.Forms.ToolBarButton SecondButton;
        public System.Windows.Forms.ToolBarButton ThirdButton;
        public System.Windows.Forms.ToolBarButton FourthButton;
        public System.Windows.Forms.ToolBarButton FifthButton;
        public System.Windows.Forms.ToolBarButton SixthButton;
        public System.Windows.Forms.ToolBarButton SeventhButton;
        public System.Windows.Forms.ToolBarButton EighthButton;
        /// <summary>
        /// Holds the mouse state shared by the handlers and OnPaint: forwardButton is the pressed
        /// button and backButton is the hovered one, and either is null when no button applies.
        /// </summary>
        private TreePickerForm.ToolbarHolder buttonState;

        static ActionToolBar()
        {
            // The static constructor runs once, before the first instance or static member of this
            // type is used.
            Record.Initialize();
        }

        public ActionToolBar(MainForm owner)
        {
                 // The holder must exist before the mouse handlers are attached, because each
                 // handler and OnPaint read it without a null check.
                 this.buttonState = new TreePickerForm.ToolbarHolder();
                   this.buttonState.Options = owner;
          // DrawButton indexes this list directly, so the owner's icon list needs images 0 to 15:
          // eight normal images and eight hover images.
          this.ImageList = owner.iconList;
         this.InitializeButtons();
            // UserPaint makes OnPaint draw every button, and double buffering stops the flicker
            // from the Refresh calls on each mouse move.
            this.SetStyle(ControlStyles.UserPaint,true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
            this.SetStyle(ControlStyles.DoubleBuffer,true);
            this.MouseMove+=new MouseEventHandler(TrackHoverButton);
            this.MouseDown+=new MouseEventHandler(TrackPressedButton);
            this.MouseUp+=new MouseEventHandler(HandleMouseUp);
            this.MouseLeave+=new System.EventHandler(ClearHoverButtons);
            
        }


        protected void ClearHoverButtons(object sender, System.EventArgs e)
        {
         // Leaving the control clears both the pressed and hovered state, so no button stays
         // highlighted.
         buttonState.forwardButton = null;
         buttonState.backButton = null;
         Refresh();
        }

        protected void HandleMouseUp(object sender, MouseEventArgs e)
        {
            // Only the pressed state is cleared here, so the button under the cursor keeps its
            // hover look after release.
            buttonState.forwardButton = null;
            Refresh();
        }

        protected void TrackHoverButton(object sender, MouseEventArgs e)
        {
            ToolBarButton Button;

            Button =HitTestButton(e.X);
                        // Refresh runs only when the hovered button changes, not on every mouse
                        // move inside the same button.
                        if( Button != buttonState.backButton)
                        {
                    buttonState.backButton = Button;

                    Refresh();
                        }
        
        }

        protected void TrackPressedButton(object sender, MouseEventArgs e)
        {
            ToolBarButton Button;
            
            Button = HitTestButton(e.X);
                        if( Button != buttonState.forwardButton)
                        {
                    buttonState.forwardButton = Button;

                    Refresh();
                        }
        }

        /// <summary>
        /// Tests only the horizontal position against each button's span, with both edges included,
        /// and returns the first match. Where two buttons share an edge, the earlier one wins.
        /// Returns null when x is past every button.
        /// </summary>
        public ToolBarButton HitTestButton(int x)
        {

            foreach (ToolBarButton btn in this.Buttons)
            {
                if (btn is ToolBarButton
                    && btn.Rectangle.X <= x
                    && btn.Rectangle.X + btn.Rectangle.Width >= x)
                {
                    return btn;

                }
            }

            return null;
        }

     
        protected override void OnPaint(PaintEventArgs e)
        {

            foreach (ToolBarButton btn in this.Buttons)
            {
                // The pressed state is checked before the hover state, so a button that is both
                // pressed and hovered is drawn as pressed.
                if (buttonState.forwardButton == btn)
                {
                   this.DrawButton(e.Graphics, btn, false, true);                
                }
                else if (buttonState.backButton == btn)
                {
                    this.DrawButton(e.Graphics, btn, true, false);
                }
                else
                {
                    this.DrawButton(e.Graphics, btn, false, false);
                }

            }
            return;
        }


        protected void DrawButton(Graphics Gr,ToolBarButton Button, bool Hovering, bool Pressed)
        {
            // Hidden buttons take no space in the drawing and get no separator line.
            if (!Button.Visible)
            {
                return;
            }

            int imgX = 0, imgY = 0, textX = 0,textY=0;
            if (Button.Style == ToolBarButtonStyle.Separator)
            {
                //draw a vertical line in the middle of the separator
                int lineX = Button.Rectangle.X + (Button.Rectangle.Width - 2) / 2;

                // Example: a separator at X 200 with width 8 gets its line at 200 + (8 - 2) / 2 =
                // 203.
                Gr.DrawLine(CharCodes.GetSeparatorPen(14, 32), lineX, Button.Rectangle.Top + 2, lineX, Button.Rectangle.Height - 2);

                return;
            }

            // For example, a button at X 100 with width 56 and a 32-pixel image gets imgX = 100 +
            // (56 - 32) / 2 = 112.
            Image image = ImageList.Images[Button.ImageIndex];

            //align the image horizontally to the center of the button
            imgX = Button.Rectangle.X + (Button.Rectangle.Width - image.Width) / 2;

            // The image top is fixed at 3 pixels and the caption top at 47, so the layout assumes
            // the 60-pixel height set in InitializeButtons.
            imgY = 3;

         //ok, Now do the drawing!

            StringFormat sf = new StringFormat();

            sf.Alignment = StringAlignment.Center;

            if (Button.Enabled)
            {
                textX = Button.Rectangle.X;

                textY = 47;

                // A pushed toggle button is drawn sunken like a button held down with the mouse.
                // The image and text move one pixel right and down, so imgY goes from 3 to 4 and
                // textY from 47 to 48.
                if (Pressed || Button.Pushed)
                {

                    //Draw the button background
                    ControlPaint.DrawButton(Gr, Button.Rectangle, ButtonState.Checked);

                    imgY += 1;

                    imgX += 1;

                    textX += 1;

                    textY += 1;

                }

                // Hover and press swap in the image eight slots further on; the third button, at
                // index 2, uses image 10. Pushed buttons keep their normal image.
                if (!Button.Pushed && (Hovering || Pressed))
                {
                    image = ImageList.Images[Button.ImageIndex + 8];
                }

                    Gr.DrawImage(image, imgX, imgY);

                    // The text rectangle spans the button's width and one font line, and the
                    // centered StringFormat centers the caption under the image.
                    Gr.DrawString(Button.Text,Font, new SolidBrush(this.Parent.ForeColor),new Rectangle(textX,textY,Button.Rectangle.Width,Font.Height), sf);            

            }

            else
            {

                // Disabled buttons use the normal image and a fixed caption top of 47, with no
                // press offset and no hover image.
                ControlPaint.DrawImageDisabled(Gr, ImageList.Images[Button.ImageIndex], imgX, imgY,this.Parent.BackColor);

                ControlPaint.DrawStringDisabled(Gr, Button.Text, Font, System.Drawing.Color.White, new Rectangle(Button.Rectangle.X, 47, Button.Rectangle.Width, Font.Height), sf);            

            }

            image.Dispose();

            sf.Dispose();

        }
    
        /// <summary>
        /// Sets up the designer-style layout: eight buttons in a flat toolbar, given image indexes
        /// 0 to 7 in order, which DrawButton relies on for its +8 hover lookup.
        /// </summary>
        private void InitializeButtons()
        {
            
            this.FirstButton = new System.Windows.Forms.ToolBarButton();
            this.SecondButton = new System.Windows.Forms.ToolBarButton();
            this.ThirdButton = new System.Windows.Forms.ToolBarButton();
            this.FourthButton = new System.Windows.Forms.ToolBarButton();
            this.FifthButton = new System.Windows.Forms.ToolBarButton();
            this.SixthButton = new System.Windows.Forms.ToolBarButton();
            this.SeventhButton = new System.Windows.Forms.ToolBarButton();
            this.EighthButton = new System.Windows.Forms.ToolBarButton();
            this.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                               this.FirstButton,
                                                                               this.SecondButton,
                                                                               this.ThirdButton,
                                                                               this.FourthButton,
                                                                               this.FifthButton,
                                                                               this.SixthButton,
                                                                               this.SeventhButton,
                                                                               this.EighthButton});
            this.Name = SettingsStore.DecodeString(2119980464, null, 14, 3);
            this.ShowToolTips = true;
            // A 60-pixel height leaves room for the image at the top and the caption line starting
            // at 47.
            this.Size = new System.Drawing.Size(638, 60);
            this.TabIndex = 0;
            // Wrapping is turned off so the buttons stay in one row, which HitTestButton needs
            // since it checks only x.
            this.Wrappable = false;
            this.FirstButton.ImageIndex = 0;
            this.FirstButton.Text = FileDownloader.AbortTransferException.ReadLookupString(1382830248, null, 5);
            this.FirstButton.ToolTipText = SocketWebResponse.DecodeString(13, 29, 8, 1544754925);
            this.SecondButton.ImageIndex = 1;
            this.SecondButton.Text = ResourceHost.DecodeString(null, 1600165644, 'J', 7);
            this.SecondButton.ToolTipText = SettingsStore.DecodeString(2119980454, null, 12, 3);
            this.ThirdButton.ImageIndex = 2;
            this.ThirdButton.Text = SettingsStore.DecodeString(2119980937, null, 8, 8);
            this.ThirdButton.ToolTipText = ChangeTracker.DecodeString(2104077244, 4, null, 'Õ');
            this.FourthButton.ImageIndex = 3;
            this.FourthButton.Text = MenuPresenter.ResolveString(3, typeof(SocketWebResponse), 571030340, null);
            this.FourthButton.ToolTipText = FileDownloader.AbortTransferException.ReadLookupString(1382830251, null, 0);
            this.FifthButton.ImageIndex = 4;
            this.FifthButton.Text = ResourceHost.DecodeString(null, 1600165820, 'Õ', 1);
            this.FifthButton.ToolTipText = ResourceHost.DecodeString(null, 1600165744, '3', 8);
            this.SixthButton.ImageIndex = 5;
            this.SixthButton.Text = MenuPresenter.ResolveString(6, typeof(ResourceTypeD.IconHelper), 571027495, null);
            this.SixthButton.ToolTipText = ImageResources.DecryptString(1, 875226779, 'ý');
            this.SeventhButton.ImageIndex = 6;
            this.SeventhButton.Text = FileDownloader.AbortTransferException.ReadLookupString(1382831422, null, 7);
            this.SeventhButton.ToolTipText = StringDecoder.LookupString(242927132, 6, typeof(UiHelpers), 0L);
            this.EighthButton.ImageIndex = 7;
            this.EighthButton.Text = SocketWebResponse.DecodeString(10, 26, 1, 1544754929);
            // The eighth tooltip adds the application's product name after its looked-up text.
            this.EighthButton.ToolTipText = MenuPresenter.ResolveString(3, typeof(MainForm.FormData), 571030778, null)+Application.ProductName;
  

        }

        /// <summary>
        /// Assigns the given IV to the algorithm; only the first two arguments affect the result.
        /// </summary>
        internal static void SetInitVector<T0>(T0 algorithm, byte[] iv, char key, int seed) where T0 : System.Security.Cryptography.SymmetricAlgorithm
        {
            algorithm.IV = iv;
        }

        /// <summary>
        /// Returns the data set's DataSetName property.
        /// </summary>
        internal static string GetDataSetName<T0>(T0 dataSet, char key, short seed) where T0 : System.Data.DataSet
        {
            return dataSet.DataSetName;
        }

        /// <summary>
        /// Casts the value to string and trims the given characters from its start.
        /// </summary>
        internal static string TrimLeadingChars<T0>(T0 value, char[] trimChars, int key, short seed) where T0 : class
        {
            return (value as string).TrimStart(trimChars);
        }

        /// <summary>
        /// Returns the toolbar's ImageList property.
        /// </summary>
        internal static System.Windows.Forms.ImageList GetImageList<T0>(T0 toolBar, char key, short seed) where T0 : System.Windows.Forms.ToolBar
        {
            return toolBar.ImageList;
        }
    }
}
