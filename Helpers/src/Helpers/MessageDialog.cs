/*
 * Shows a fixed-layout WinForms message window with an icon, a main and a secondary label, a
 * checkbox, three buttons and a read-only details box. InitializeComponent creates these at fixed
 * coordinates, and Configure rearranges them: it hides unused parts, pulls the controls below them
 * upward, widens the window around large images, and finally calls AdjustLayout to grow labels and
 * buttons to fit their measured text. AddOption places one extra checkbox under DetailsOption and
 * pushes the buttons down; that checkbox lives in checkBoxHolder, which OnDetailsOptionChanged and
 * the nested DialogContext share. Static helpers build a confirmation dialog for DownloadItem
 * selections (kind chosen by ResolveDialogMode), a yes/other box and modal or modeless information
 * windows, and the click handlers close the form by setting its DialogResult. Configure moves
 * controls by relative offsets, so each instance is configured once, before it is shown.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;



namespace Helpers
{
    /// <summary>
    /// Диалоговое окно сообщения
    /// </summary>
	public class MessageDialog : System.Windows.Forms.Form
	{
        #region fields
        
		/// <summary>
		/// Картинка слева от текста
		/// </summary>
		public System.Windows.Forms.PictureBox IconPicture;
 
		/// <summary>
		/// Главный текст
		/// </summary>
		public System.Windows.Forms.Label MessageLabel;

		/// <summary>
		/// Дополнительный текст
		/// </summary>
		public System.Windows.Forms.Label DetailLabel;

		/// <summary>
		/// Флажок дополнительного выбора
		/// </summary>
		public System.Windows.Forms.CheckBox DetailsOption;

		/// <summary>
		/// Основная кнопка
		/// </summary>
		public System.Windows.Forms.Button OkButton;

		/// <summary>
		/// Кнопка отмены
		/// </summary>
		  public new System.Windows.Forms.Button CancelButton;
		/// <summary>
		/// Дополнительная кнопка
		/// </summary>
		public System.Windows.Forms.Button AltButton;
    
		/// <summary>
		/// Подробная информация
		/// </summary>
		  public System.Windows.Forms.TextBox DetailsText;
     
		/// <summary>
		/// Хранит добавленный флажок
		/// </summary>
		private StringTransforms.CheckBoxHolder checkBoxHolder = new StringTransforms.CheckBoxHolder();
    
		/// <summary>
		/// Контейнер компонентов
		/// </summary>
		private System.ComponentModel.Container components;
        #endregion
        #region properties

		/// <summary>
		/// Получает или устанавливает текст дополнительной кнопки
		/// </summary>
		public string AltButtonText
		{
			// Reads and writes the Alt button's text directly; ShowDialogOrWindow reads it before
			// Configure so that text set on a fresh instance survives.
			get { return this.AltButton.Text; }
			set { this.AltButton.Text = value; }
		}

		#endregion
        #region methods
        /// <summary>
        /// Every other member dereferences the controls, which exist only after InitializeComponent
        /// has run.
        /// </summary>
        public MessageDialog()
        {
            // Creates the controls at designer coordinates; Configure and AdjustLayout then move
            // them by offsets from these positions.
            InitializeComponent();
        }

        /// <summary>
		/// Метод добавляет флажок под основным флажком и сдвигает кнопки вниз
		/// </summary>
		/// <param name="text">Текст флажка</param>
		/// <param name="indent">true - вложенный флажок, доступен только при отмеченном основном</param>
		/// <param name="handler">обработчик изменения флажка</param>
		public void AddOption(string text, bool indent, EventHandler handler)
		{  
			// Null or empty text adds nothing, so IsOptionChecked keeps returning false unless an
			// earlier call added a checkbox.
			if (string.IsNullOrEmpty(text)) return;
            // Each call stores a new checkbox in the holder, so only the most recently added one
            // is reachable through checkBoxHolder and IsOptionChecked.
            this.checkBoxHolder.CheckBox = new System.Windows.Forms.CheckBox();
            this.checkBoxHolder.CheckBox.Text = text;
            // Placed 5 px below DetailsOption's current bottom and indented 15 px when nested;
            // with the designer values (34,105) and height 24, a nested box lands at (49,134), so
            // call this after Configure has moved DetailsOption.
            this.checkBoxHolder.CheckBox.Location = new System.Drawing.Point(this.DetailsOption.Location.X + (indent ? 15 : 0), this.DetailsOption.Location.Y + this.DetailsOption.Height + 5);
            // A nested box starts disabled; OnDetailsOptionChanged enables it only while
            // DetailsOption is checked.
            this.checkBoxHolder.CheckBox.Enabled = !indent;
            this.checkBoxHolder.CheckBox.Width = this.DetailsOption.Width;
            if (handler != null) this.checkBoxHolder.CheckBox.CheckedChanged += handler;
            // The enabling handler is attached to DetailsOption once per indented call, so
            // repeated calls attach it repeatedly.
            if (indent) this.DetailsOption.CheckedChanged += new EventHandler(this.OnDetailsOptionChanged);
            // Makes room for the new row: its height plus a 15 px gap is added to the window, and
            // the buttons and details box move down by the same amount.
            ShiftButtonsDown(this.checkBoxHolder.CheckBox.Height + 15);
            // The checkbox is added to Controls only after positioning, so it appears directly at
            // its final place.
            this.Controls.Add(this.checkBoxHolder.CheckBox);
		}

        /// <summary>
		/// Получает состояние добавленного флажка
		/// </summary>
		/// <returns></returns>
        public bool IsOptionChecked()
		{
            // The holder's checkbox stays null until AddOption has accepted a non-empty text.
            if (this.checkBoxHolder.CheckBox != null)
                return this.checkBoxHolder.CheckBox.Checked;
            return false;
		}

        /// <summary>
		/// Увеличивает окно и сдвигает кнопки и подробности вниз
		/// </summary>
		/// <param name="offset">Смещение</param>
        protected void ShiftButtonsDown(int offset)
        {
                // Height is the outer window height; the buttons and DetailsText move by the same
                // offset, while the labels and DetailsOption stay where they are above the
                // inserted row.
                this.Height = this.Height + offset;
                OkButton.Location = new System.Drawing.Point(OkButton.Location.X, OkButton.Location.Y + offset);
                this.CancelButton.Location = new System.Drawing.Point(this.CancelButton.Location.X, this.CancelButton.Location.Y + offset);
                AltButton.Location = new System.Drawing.Point(AltButton.Location.X, AltButton.Location.Y + offset);
                DetailsText.Location = new System.Drawing.Point(DetailsText.Location.X, DetailsText.Location.Y + offset);
        }

		/// <summary>
		/// Заполняет окно и настраивает кнопки
		/// </summary>
		/// <param name="caption">Заголовок окна</param>
		/// <param name="image">Картинка</param>
		/// <param name="message">Главный текст</param>
		/// <param name="detail">Дополнительный текст</param>
		/// <param name="optionText">Текст флажка</param>
		/// <param name="details">Подробности</param>
		/// <param name="okText">Текст основной кнопки</param>
		/// <param name="cancelText">Текст кнопки отмены</param>
		/// <param name="altText">Текст дополнительной кнопки</param>
		/// <param name="okHandler">Обработчик основной кнопки</param>
		/// <param name="cancelHandler">Обработчик кнопки отмены</param>
		/// <param name="altHandler">Обработчик дополнительной кнопки</param>
		public void Configure(string caption, Image image, string message, string detail, string optionText, string details, string okText, string cancelText, string altText, EventHandler okHandler, EventHandler cancelHandler, EventHandler altHandler)
		{
			// Layout is suspended for the whole sequence of moves and resumed at the end, after
			// AdjustLayout.
			this.SuspendLayout(); 
            this.Text = caption; 
            MessageLabel.Text = message;
            // Without a detail text the secondary label is hidden and its space is reclaimed: with
            // the designer height 38, nСдвиг is 53, so the buttons move from y 134 to 81,
            // DetailsOption moves from 105 to 67 (only 38, because its 15 px gap is kept) and the
            // client height drops from 333 to 280.
            if (detail != null) 
            DetailLabel.Text = detail; 
            else
            {
                // With no second line, the main text is centred vertically inside its label.
                MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                int nСдвиг = DetailLabel.ClientSize.Height + 15;
                DetailsOption.Location = new System.Drawing.Point(DetailsOption.Location.X, DetailsOption.Location.Y - nСдвиг + 15);
                OkButton.Location = new System.Drawing.Point(OkButton.Location.X, OkButton.Location.Y - nСдвиг);
                this.CancelButton.Location = new System.Drawing.Point(this.CancelButton.Location.X, this.CancelButton.Location.Y - nСдвиг);
                AltButton.Location = new System.Drawing.Point(AltButton.Location.X, AltButton.Location.Y - nСдвиг);
                DetailsText.Location = new System.Drawing.Point(DetailsText.Location.X, DetailsText.Location.Y - nСдвиг);
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - nСдвиг);
                DetailLabel.Visible = false;
            }
            // An option text that is null or equal to the string returned by
            // ChangeTracker.DecodeString only hides the checkbox; the controls below it keep their
            // positions.
            if (optionText == null || optionText == ChangeTracker.DecodeString(2104074325, 1, null, '\u0017'))
            DetailsOption.Visible = false;
            else
            DetailsOption.Text = optionText; 
            // ConfigureButton hides any button without text, and this has to happen before the
            // OkButton.Visible test that follows.
            ConfigureButton(OkButton, okText, okHandler); 
            ConfigureButton(this.CancelButton, cancelText, cancelHandler); 
            ConfigureButton(AltButton, altText, altHandler);
            // When OK is hidden, Enter activates the Cancel button instead.
            if (!OkButton.Visible)
            AcceptButton = this.CancelButton; 
            // Without details text the window loses the box height plus its 15 px gap, and
            // DetailsOption is stretched left to MessageLabel's X while its right edge stays put:
            // X 34, width 390 becomes X 70, width 354, so it still ends at 424.
            if (details == null || details == ChangeTracker.DecodeString(2104074323, 7, null, '\u001C'))
            {
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - DetailsText.ClientSize.Height - 15);
                DetailsText.Visible = false;
                DetailsOption.Size = new System.Drawing.Size(DetailsOption.Width + DetailsOption.Location.X - MessageLabel.Location.X, DetailsOption.Height);
                DetailsOption.Location = new System.Drawing.Point(MessageLabel.Location.X, DetailsOption.Location.Y);
            }
            else 
            DetailsText.Text = details;
            // With no image, or an image wider than 300 px that will sit above the text, the icon
            // column is given up: each label and the checkbox start at the icon's X and keep their
            // right edge, e.g. MessageLabel X 70, width 355 becomes X 10, width 415.
            if (image == null || image.Size.Width > 300)
            {
                MessageLabel.Size = new System.Drawing.Size(MessageLabel.Width + MessageLabel.Location.X - IconPicture.Location.X, MessageLabel.Height);
                MessageLabel.Location = new System.Drawing.Point(IconPicture.Location.X, MessageLabel.Location.Y);
                DetailLabel.Size = new System.Drawing.Size(DetailLabel.Width + DetailLabel.Location.X - IconPicture.Location.X, MessageLabel.Height);
                DetailLabel.Location = new System.Drawing.Point(IconPicture.Location.X, DetailLabel.Location.Y);
                DetailsOption.Size = new System.Drawing.Size(DetailsOption.Width + DetailsOption.Location.X - IconPicture.Location.X, DetailsOption.Height);
                DetailsOption.Location = new System.Drawing.Point(IconPicture.Location.X, DetailsOption.Location.Y);
            }
            // A wide image is shown full size above the secondary text. The width change is image
            // width minus window width plus 25: a 500 px image in a 440 px window gives +85, while
            // a 301 px image gives −114 and narrows the window. Every control below moves down by
            // image height plus 30, and the buttons also move right by the width change.
            if (image != null && image.Size.Width > 300)
            {
                int nШирина = image.Width - this.Width + 25;
                int nВысота = image.Height + 30;
                this.Size = new System.Drawing.Size(this.Width + nШирина, this.Height + nВысота);
                IconPicture.Size = image.Size;
                // The picture takes the place DetailLabel had after the previous block, and
                // DetailLabel moves below the image.
                IconPicture.Location = DetailLabel.Location;
                MessageLabel.Width += nШирина;
                DetailLabel.Width += nШирина;
                DetailLabel.Location = new System.Drawing.Point(DetailLabel.Location.X, DetailLabel.Location.Y + nВысота);
                DetailsOption.Width += nШирина;
                DetailsOption.Location = new System.Drawing.Point(DetailsOption.Location.X, DetailsOption.Location.Y + nВысота);
                OkButton.Location = new System.Drawing.Point(OkButton.Location.X + nШирина, OkButton.Location.Y + nВысота);
                this.CancelButton.Location = new System.Drawing.Point(this.CancelButton.Location.X + nШирина, this.CancelButton.Location.Y + nВысота);
                AltButton.Location = new System.Drawing.Point(AltButton.Location.X + nШирина, AltButton.Location.Y + nВысота);
                DetailsText.Width += nШирина;
                DetailsText.Location = new System.Drawing.Point(DetailsText.Location.X, DetailsText.Location.Y + nВысота);
            }
            // Smaller images stay in the 48×48 designer box, which centres them because of its
            // CenterImage size mode.
            IconPicture.Image = image;
            // AdjustLayout runs last because it measures text against the label and button widths
            // that the steps above have just set.
            AdjustLayout(); 
            this.ResumeLayout();
        }

        /// <summary>
		/// расчет параметров окна
		/// </summary>
        private void AdjustLayout()
        {
            // One Graphics object from MessageLabel measures the labels and the button captions,
            // and it is disposed at the end.
            System.Drawing.Graphics graph; 
            graph = MessageLabel.CreateGraphics();
            System.Drawing.SizeF sizef; 
            int nОтступ;
            // Measuring with the label's width wraps the text, so nОтступ is the extra height the
            // wrapped text needs and may be negative; e.g. text needing 70 px in a 42 px label
            // gives 28, and everything below moves down 28 px.
            sizef = graph.MeasureString(MessageLabel.Text, MessageLabel.Font, MessageLabel.ClientSize.Width); 
            nОтступ = (int)sizef.Height - MessageLabel.ClientSize.Height;
            MessageLabel.Size = new System.Drawing.Size(MessageLabel.ClientSize.Width, MessageLabel.ClientSize.Height + nОтступ); 
            // The secondary label is resized only when it has text; it first moves down by the
            // main label's growth, and then its own growth is added to the running total.
            if (DetailLabel.Text != "" && DetailLabel.Text != null)
            {
                sizef = graph.MeasureString(DetailLabel.Text, DetailLabel.Font, DetailLabel.ClientSize.Width);
                int nДоп = (int)sizef.Height - DetailLabel.ClientSize.Height;
                DetailLabel.Size = new System.Drawing.Size(DetailLabel.ClientSize.Width, DetailLabel.ClientSize.Height + nДоп); 
                DetailLabel.Location = new System.Drawing.Point(DetailLabel.Location.X, DetailLabel.Location.Y + nОтступ); 
                nОтступ += nДоп;
            }
            // Every control below the labels, and then the window itself, moves or grows by the
            // combined growth of both labels.
            DetailsOption.Location = new System.Drawing.Point(DetailsOption.Location.X, DetailsOption.Location.Y + nОтступ);
            OkButton.Location = new System.Drawing.Point(OkButton.Location.X, OkButton.Location.Y + nОтступ);
            this.CancelButton.Location = new System.Drawing.Point(this.CancelButton.Location.X, this.CancelButton.Location.Y + nОтступ);
            AltButton.Location = new System.Drawing.Point(AltButton.Location.X, AltButton.Location.Y + nОтступ);
            DetailsText.Location = new System.Drawing.Point(DetailsText.Location.X, DetailsText.Location.Y + nОтступ);
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + nОтступ);

            // Adds a 2 px margin to each measured caption width.
            int nЗапас = 2;
            int nСдвиг = 0;
            int nРост;
            // Buttons are handled right to left (Alt, Cancel, OK). A button that is too narrow
            // grows to caption width plus 2 and moves left by its growth plus the growth already
            // collected in nСдвиг, so its right edge keeps its gap to its right-hand neighbour.
            // E.g. Alt needing 130 px: growth 32, X 323 to 291; Cancel needing 120 px: growth 22,
            // X 218 to 164, right edge 286, still 5 px from Alt.
            sizef = graph.MeasureString(AltButton.Text, AltButton.Font);
            nРост = (int)sizef.Width - AltButton.ClientSize.Width + nЗапас;
            if (nРост > 0)
            {
                AltButton.Size = new System.Drawing.Size(AltButton.ClientSize.Width + nРост, AltButton.ClientSize.Height);
                AltButton.Location = new System.Drawing.Point(AltButton.Location.X - nРост, AltButton.Location.Y);
                nСдвиг += nРост;
            }
            sizef = graph.MeasureString(this.CancelButton.Text, this.CancelButton.Font);
            nРост = (int)sizef.Width - this.CancelButton.ClientSize.Width + nЗапас;
            if (nРост > 0)
            {
                this.CancelButton.Size = new System.Drawing.Size(this.CancelButton.ClientSize.Width + nРост, this.CancelButton.ClientSize.Height);
                this.CancelButton.Location = new System.Drawing.Point(this.CancelButton.Location.X - nРост - nСдвиг, this.CancelButton.Location.Y);
                nСдвиг += nРост;
            }
            sizef = graph.MeasureString(OkButton.Text, OkButton.Font);
            nРост = (int)sizef.Width - OkButton.ClientSize.Width + nЗапас;
            if (nРост > 0)
            {
                OkButton.Size = new System.Drawing.Size(OkButton.ClientSize.Width + nРост, OkButton.ClientSize.Height);
                OkButton.Location = new System.Drawing.Point(OkButton.Location.X - nРост - nСдвиг, OkButton.Location.Y);
            }
            graph.Dispose(); 
        }

        /// <summary>
		/// Настраивает кнопку: скрывает её без текста, иначе задает текст и обработчик
		/// </summary>
		/// <param name="button">Кнопка</param>
		/// <param name="text">Текст</param>
		/// <param name="handler">Обработчик нажатия</param>
		private void ConfigureButton(System.Windows.Forms.Button button, string text, EventHandler handler)
		{ 
            // A button whose text is null or equals the string returned by
            // ChangeTracker.DecodeString is hidden and gets no handler. Otherwise the handler is
            // added with +=, so configuring the same button twice stacks handlers.
            if (text == null || text == ChangeTracker.DecodeString(2104074325, 1, null, '\u009A')) 
            { 
                button.Visible = false; 
                return; 
            } 
            button.Text = text; 
            if (handler != null) button.Click += handler; 
        }

		  /// <summary>
		  /// Получает состояние основного флажка
		  /// </summary>
		  /// <returns></returns>
       public bool IsDetailsOptionChecked()
        {
            return this.DetailsOption.Checked;
        }

		  /// <summary>
		  /// Освобождает всё
		  /// </summary>
		  /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        { 
            // When disposing, the components container is released before the base Form disposes
            // its controls.
            if (disposing) { if (components != null) { components.Dispose(); } } base.Dispose(disposing); 
        }

		  /// <summary>
	 	  /// Инициализация окна
	 	  /// </summary>
		  private void InitializeComponent()
		  {
		       this.IconPicture = new System.Windows.Forms.PictureBox(); 
             this.MessageLabel = new System.Windows.Forms.Label();
             this.DetailLabel = new System.Windows.Forms.Label(); 
             this.DetailsOption = new System.Windows.Forms.CheckBox(); 
             this.OkButton = new System.Windows.Forms.Button(); 
            this.CancelButton = new System.Windows.Forms.Button();
             this.AltButton = new System.Windows.Forms.Button(); 
            this.DetailsText = new System.Windows.Forms.TextBox(); 
             this.SuspendLayout();
             this.IconPicture.Location = new System.Drawing.Point(10, 10);
             this.IconPicture.Name = ChangeTracker.DecodeString(2104074392, 4, null, '\u0006');
             this.IconPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
             this.IconPicture.Size = new System.Drawing.Size(48, 48); this.IconPicture.TabIndex = 0; this.IconPicture.TabStop = false; 
             this.MessageLabel.Location = new System.Drawing.Point(70, 10); 
             this.MessageLabel.Name = SocketWebResponse.DecodeString(13, 13, 5, 1544756472); 
             this.MessageLabel.Size = new System.Drawing.Size(355, 42); 
             this.MessageLabel.TabIndex = 1; 
             this.DetailLabel.Location = new System.Drawing.Point(70, 62); 
             this.DetailLabel.Name = StringDecoder.LookupString(242928677, 4, typeof(ResourceKey), 0L); 
            this.DetailLabel.Size = new System.Drawing.Size(355, 38);
             this.DetailLabel.TabIndex = 2;
             this.DetailsOption.FlatStyle = System.Windows.Forms.FlatStyle.System;
             this.DetailsOption.Location = new System.Drawing.Point(34, 105);
             this.DetailsOption.Name = SocketWebResponse.DecodeString(23, 26, 4, 1544756469);
             this.DetailsOption.Size = new System.Drawing.Size(390, 24);
             this.DetailsOption.TabIndex = 3;
             this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
             this.OkButton.Location = new System.Drawing.Point(10, 134);
             this.OkButton.Name = MenuPresenter.ResolveString(8, typeof(ArrayAndUiHelpers), 571027614, null);
             this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 4;
             this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
             this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
             this.CancelButton.Location = new System.Drawing.Point(218, 134);
             this.CancelButton.Name = ImageResources.DecryptString(1, 875231074, '~');
             this.CancelButton.Size = new System.Drawing.Size(100, 23);
             this.CancelButton.TabIndex = 5;
             this.AltButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
             this.AltButton.Location = new System.Drawing.Point(323, 134);
             this.AltButton.Name = StringDecoder.LookupString(242928661, 8, typeof(ResourceTypeD.Key), 8L);
             this.AltButton.Size = new System.Drawing.Size(100, 23);
             this.AltButton.TabIndex = 6;
            this.DetailsText.Location = new System.Drawing.Point(10, 168);
             this.DetailsText.Multiline = true;
             this.DetailsText.Name = FileDownloader.AbortTransferException.ReadLookupString(1382833525, null, 2);
             this.DetailsText.ReadOnly = true;
             this.DetailsText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
             this.DetailsText.Size = new System.Drawing.Size(413, 155);
             this.DetailsText.TabIndex = 7;
             this.DetailsText.Text = ChangeTracker.DecodeString(2104074332, 8, null, 'V');
             this.AcceptButton = this.OkButton;
             this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
             base.CancelButton = this.CancelButton;
             this.ClientSize = new System.Drawing.Size(432, 333);
             this.ControlBox = false;
             this.Controls.AddRange(new System.Windows.Forms.Control[] { this.DetailsText, this.AltButton, this.CancelButton, this.OkButton, this.DetailsOption, this.DetailLabel, this.MessageLabel, this.IconPicture });
             this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
             this.Name = ChangeTracker.DecodeString(2104075162, 6, null, ')'); 
             this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
             this.TopMost = true;
             this.ResumeLayout(false); 
		  }

        #endregion
        #region MessageKind
        /// <summary>
		/// Виды диалога удаления закачек
		/// </summary>
		public enum MessageKind : byte
		{

			/// <summary>
			/// Одна закачка
			/// </summary>
			Single,
			/// <summary>
			/// Одна закачка, среди выбранных есть завершённые
			/// </summary>
			SingleCompleted, 
         
			/// <summary>
			/// Несколько закачек
			/// </summary>
			Multiple,

			/// <summary>
			/// Несколько закачек, среди выбранных есть завершённые
			/// </summary>
			MultipleCompleted,

			/// <summary>
			/// Все закачки
			/// </summary>
			All 
		};
        #endregion
        #region ResolveDialogMode

		/// <summary>
		/// Получить вид диалога по выбранным закачкам
		/// </summary>
		/// <param name="items"></param>
		/// <returns></returns>
		public static MessageDialog.MessageKind ResolveDialogMode(params DownloadItem[] items)
		{
 
			// Any item in the Stopped state selects a Completed variant, and fewer than two items
			// selects a Single variant: three items with one stopped give MultipleCompleted, and
			// an empty array gives Single. All is never returned here, and a null element throws
			// on its State access.
			bool found = false;
				foreach (DownloadItem item in items)
					if (item.State == DownloadItem.DownloadState.Stopped) { found = true; break; }
			if (found) return items.Length < 2 ? MessageDialog.MessageKind.SingleCompleted : MessageDialog.MessageKind.MultipleCompleted;
			return items.Length < 2 ? MessageDialog.MessageKind.Single : MessageDialog.MessageKind.Multiple;
 
		}
        #endregion
        #region CreateDialog

		/// <summary>
		/// Создать диалог удаления с соответствующими данными
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="kind"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static MessageDialog CreateDialog(MainForm owner, MessageDialog.MessageKind kind, DownloadItem item)
		{
            // The context ties the new dialog to its owner so that the instance handler
            // OnOptionChanged can reach both when the nested checkbox changes.
            DialogContext context = new DialogContext();
            context.MainWindow = owner;
			// The completed kinds and All count as involving files; only the completed kinds get a
			// checkbox, while All instead appends extra text to the cancel caption.
			bool withFiles = kind == MessageDialog.MessageKind.SingleCompleted || kind == MessageDialog.MessageKind.MultipleCompleted || kind == MessageDialog.MessageKind.All;
			context.Dialog = new MessageDialog();
			string optionText = null;
			string cancelText = MenuPresenter.ResolveString(2, typeof(MenuActionHandler), 571027491, null);
			if (kind == MessageDialog.MessageKind.All)
				cancelText = string.Concat(cancelText, ChangeTracker.DecodeString(2104075167, 6, null, 'b'));
			else if (withFiles)
				optionText = SymmetricEncryptor.GetCachedString(2, 7L, 231393120, 5);

			// Shows no image and no detail text, so DetailLabel is hidden and the layout compacts.
			// okText is null, so the OK button is hidden and Enter goes to the Cancel button. The
			// Cancel button is wired to OnOkClicked and the Alt button to OnCancelClicked.
			context.Dialog.Configure(ProfileEditorForm.Decode(1869459945, 1L, 0, null), null,
				withFiles ? (kind == MessageDialog.MessageKind.All ? MenuPresenter.ResolveString(1, typeof(InvokeCallback), 571028357, null) : MenuPresenter.ResolveString(7, typeof(App.Settings.RegistrySettings2.StateKey), 571028443, null)) : ImageResources.DecryptString(7, 875230650, 'ª'),
				null, optionText, null, null, cancelText, StringDecoder.LookupString(242928718, 3, typeof(ActionToolBar), 13L), null, new EventHandler(OnOkClicked), new EventHandler(OnCancelClicked));

			// The nested checkbox is added only when the main checkbox is shown; indent is true,
			// so it works only while DetailsOption is checked.
			if (optionText != null)
				context.Dialog.AddOption(ChangeTracker.DecodeString(2104075151, 6, null, '('), true, new EventHandler(context.OnOptionChanged));

			// Kept out of the taskbar; the caller is responsible for showing the returned dialog.
			context.Dialog.ShowInTaskbar = false;
			return context.Dialog;
		}

        /// <summary>
		/// Показывает окно сообщения
		/// </summary>
		/// <param name="owner">Владелец</param>
		/// <param name="icon">Значок</param>
		/// <param name="caption">Заголовок</param>
		/// <param name="message">Главный текст</param>
		/// <param name="detail">Дополнительный текст</param>
		/// <param name="yesText">Текст кнопки согласия</param>
		/// <param name="noText">Текст кнопки отказа</param>
		/// <param name="topMost">Поверх всех окон</param>
		/// <param name="taskbarMode">больше нуля - не показывать в панели задач</param>
		/// <param name="boldMessage">Жирный главный текст</param>
		/// <param name="details">Подробности</param>
		/// <returns></returns>
		public static DialogResult ShowMessageBox(IWin32Window owner, Icon icon, string caption, string message, string detail, string yesText, string noText, bool topMost, int taskbarMode, bool boldMessage, string details)
		{
			// okText is null, so the OK button is hidden. The Cancel button carries yesText and
			// returns Yes, and the Alt button carries noText, or a looked-up default when noText
			// is null, and returns Cancel. The method therefore returns Yes only for the first of
			// those buttons.
			MessageDialog dialog = new MessageDialog();
			dialog.Configure(caption, icon != null ? icon.ToBitmap() : null, message, detail, null, details, null, yesText, noText == null ? StringDecoder.LookupString(242928719, 2, typeof(CookieDialog), 14L) : noText, null, new EventHandler(OnYesClicked), new EventHandler(OnCancelClicked));
			// The bold font is applied after Configure, which has already run AdjustLayout.
			if (boldMessage)
				dialog.MessageLabel.Font = new Font(dialog.MessageLabel.Font, FontStyle.Bold);
			// Any positive taskbarMode hides the window from the taskbar; zero or a negative value
			// leaves the default.
			if (taskbarMode > 0)
				dialog.ShowInTaskbar = false;
			dialog.TopMost = topMost;
			dialog.BringToFront();
			dialog.Activate();
			// Blocks until a button sets DialogResult, and returns that value.
			return dialog.ShowDialog(owner);
		}

        /// <summary>
		/// форматирование данных для буфера обмена
		/// </summary>
		/// <param name="title">заголовок</param>
		/// <param name="text">Данные</param>
		internal static void ConfirmAndCopy(string title, string text)
        {
            // Shows a warning box with the title as the main text and the data in the details box;
            // the copy happens only when the result is Yes.
            if (DialogResult.Yes ==
                ShowMessageBox(null ,
                SymmetricEncryptor.GetWarningIcon(951, 1019),
                FileDownloader.AbortTransferException.ReadLookupString(1382833859, null, 0),
                title,
                SocketWebResponse.DecodeString(8, 20, 3, 1544756264) ,
                      ImageResources.DecryptString(2, 875230564, 'Þ'),
                SocketWebResponse.DecodeString(8, 25, 2, 1544756726),

                 true, 0, false, text))
            {
                // Exceptions from the clipboard are swallowed, so a failed copy is silent; passing
                // true keeps the data on the clipboard after the application exits.
                try
                {
                    // The title and text are combined through a format string returned by
                    // ChangeTracker.DecodeString.
                    Clipboard.SetDataObject(string.Format(ChangeTracker.DecodeString(2104075390, 7, null, 'b'), title, text), true);
                }
                catch { /* Dont create Exception */ }
            }
        } 
        #endregion
        #region ShowDialogOrWindow

		/// <summary>
		/// Показывает окно модально или как обычное окно
		/// </summary>
		/// <param name="owner">Владелец</param>
		/// <param name="dialog">Окно</param>
		public static DialogResult ShowDialogOrWindow(Form owner, MessageDialog dialog, Image image, string caption, string message, string detail, bool topMost , bool modal)
		{  
			// Without an owner the window is forced topmost, whatever the caller passed.
			if (owner == null) topMost = true;

			// Keeps Alt text assigned before this call; if none was set, a looked-up default is
			// used.
			string altText = dialog.AltButtonText;
			// Only the Alt button gets a caption, so OK and Cancel are hidden and Alt closes the
			// window with OK; details and the checkbox are hidden as well.
			dialog.Configure(caption, image != null ? image : null , message, detail, null, null, null, null, string.IsNullOrEmpty(altText) ? SocketWebResponse.DecodeString(6, 2, 5, 1544756721) : altText, null, null, new System.EventHandler(OnOkClicked));

			dialog.ShowInTaskbar = false;

			dialog.TopMost = topMost;

            // The modal path returns the button's result; the modeless path returns immediately
            // and the method then reports DialogResult.None.
            if (modal) return dialog.ShowDialog(owner); else dialog.Show(owner); 

           return DialogResult.None ;
		}
        #endregion
        #region ShowMessageDialog

		/// <summary>
		/// Показывает окно сообщения в новом экземпляре
		/// </summary>
		/// <param name="owner">Владелец</param>
		/// <param name="image">Картинка</param>
		public static DialogResult ShowMessageDialog(Form owner, Image image, string caption, string message, string detail, bool topMost , bool modal)
		{
			// Creates a fresh instance on each call, so the Alt caption always comes from the
			// default inside ShowDialogOrWindow.
			return ShowDialogOrWindow(owner, new MessageDialog(), image, caption, message, detail, topMost , modal);
		}
        #endregion
        #region ShowModalDialog

		/// <summary>
		/// Показывает модальное окно сообщения
		/// </summary>
		/// <param name="owner">Владелец</param>
		/// <param name="image">Картинка</param>
		public static DialogResult ShowModalDialog(Form owner, Image image, string caption, string message , string detail , bool topMost )
		{
			// Always modal, so the caller blocks until a button is pressed.
			return ShowMessageDialog(owner, image, caption, message, detail , topMost , true);
		}
        #endregion
        #region ShowInformation
		/// <summary>
		/// Показывает немодальное информационное окно
		/// </summary>
		
		public static void ShowInformation(Form owner, Image image, string caption, string message, string detail)
		{
			// Modeless and not forced topmost unless the owner is null; the returned None is
			// discarded.
			ShowMessageDialog(owner, image, caption, message, detail , false, false);
		} 
        #endregion
        #region OnYesClicked, OnNoClicked, OnOkClicked, OnCancelClicked

		/// <summary>
		/// Закрывает окно с результатом Yes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void OnYesClicked(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.Button)sender).FindForm().DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Закрывает окно с результатом No
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void OnNoClicked(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.Button)sender).FindForm().DialogResult = DialogResult.No;
		}

		/// <summary>
		/// Закрывает окно с результатом OK
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void OnOkClicked(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.Button)sender).FindForm().DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Закрывает окно с результатом Cancel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void OnCancelClicked(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.Button)sender).FindForm().DialogResult = DialogResult.Cancel;
		}
        #endregion
        #region OnDetailsOptionChanged
		/// <summary>
		/// Включает вложенный флажок по состоянию основного
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDetailsOptionChanged(object sender, System.EventArgs e)
		{
            // The nested checkbox follows the main one, and the warning picture stored in its Tag
            // is visible only while both are checked. The handler is attached only after AddOption
            // has set the holder's checkbox, so the checkbox is not null here.
            checkBoxHolder.CheckBox.Enabled = DetailsOption.Checked;
            if (checkBoxHolder.CheckBox.Tag is System.Windows.Forms.PictureBox)
					((System.Windows.Forms.PictureBox)checkBoxHolder.CheckBox.Tag).Visible = checkBoxHolder.CheckBox.Checked && DetailsOption.Checked; 
		}
        #endregion
        #region DialogContext

		/// <summary>
		/// Данные диалога удаления
		/// </summary>
		private sealed class DialogContext
		{
			/// <summary>
			/// The dialog whose nested checkbox this handler serves.
			/// </summary>
			public MessageDialog Dialog;
			/// <summary>
			/// May be null; the preview step below is skipped then.
			/// </summary>
			public MainForm MainWindow;

			/// <summary>
			/// Показывает значок предупреждения при отмеченном вложенном флажке
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			public void OnOptionChanged(object sender, System.EventArgs e)
			{
				// The warning picture is created on the first change that leaves the box checked
				// and is stored in the Tag, so later calls and OnDetailsOptionChanged reuse the
				// same control.
				System.Windows.Forms.PictureBox warning = null;
				if (Dialog.checkBoxHolder.CheckBox.Tag is System.Windows.Forms.PictureBox)
					warning = (System.Windows.Forms.PictureBox)Dialog.checkBoxHolder.CheckBox.Tag;
				else if (Dialog.checkBoxHolder.CheckBox.Checked)
				{
					warning = new System.Windows.Forms.PictureBox();
					// The warning icon is scaled to 16×16 and placed 20 px left of the Cancel
					// button and 2 px lower, beside the button the warning applies to.
					warning.Size = new System.Drawing.Size(16, 16);
					warning.Image = new Bitmap(SymmetricEncryptor.GetWarningIcon(978, 926).ToBitmap(), warning.Size);
					warning.Location = new System.Drawing.Point(Dialog.CancelButton.Location.X - 20, Dialog.CancelButton.Location.Y + 2);
					Dialog.checkBoxHolder.CheckBox.Tag = warning;
					Dialog.Controls.Add(warning);
				}
				// No picture exists yet if the box has never been checked, so visibility is set
				// only when one exists.
				if (warning != null)
					warning.Visible = Dialog.checkBoxHolder.CheckBox.Checked && Dialog.DetailsOption.Checked;
				// In the main window's Image state, checking the box opens a modal preview and
				// then unchecks it; that raises CheckedChanged again, and the second pass sees
				// Checked false, hides the warning and skips the preview.
				if (Dialog.checkBoxHolder.CheckBox.Checked && MainWindow != null && MainWindow.currentState == MainForm.ItemKind.Image)
				{
					new PhotoDialog(PhotoDialog.DisplayMode.Preview).ShowDialog(MainWindow);
					Dialog.checkBoxHolder.CheckBox.Checked = false;
				}
			}
		}
        #endregion

        /// <summary>
        /// Returns SystemColors.Control only when key1 XOR key2 is 34, e.g. 40 and 10; any other
        /// pair gives the default, empty Color.
        /// </summary>
        internal static System.Drawing.Color GetHeaderColor(int key1, int key2)
        {
            if ((key1 ^ key2) != 34)
            {
                return default(System.Drawing.Color);
            }
            return System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Attaches the handler to MouseMove only when key1 XOR key2 is 107; the cast through
        /// object throws InvalidCastException if handler is not a MouseEventHandler.
        /// </summary>
        internal static void AddMouseMoveHandler<T0, T1>(T0 control, T1 handler, int key1, int key2) where T0 : System.Windows.Forms.Control where T1 : class
        {
            if ((key1 ^ key2) != 107)
            {
                return;
            }
            control.MouseMove += (System.Windows.Forms.MouseEventHandler)(object)handler;
        }

        /// <summary>
        /// Emits the opcode with the type operand only when key1 XOR key2 is 99; otherwise nothing
        /// is emitted.
        /// </summary>
        internal static void EmitOpCode<T0, T1>(T0 generator, System.Reflection.Emit.OpCode opcode, T1 type, int key1, int key2) where T0 : System.Reflection.Emit.ILGenerator where T1 : System.Type
        {
            if ((key1 ^ key2) != 99)
            {
                return;
            }
            generator.Emit(opcode, type);
        }

        /// <summary>
        /// Joins the three values with string.Concat only when key1 XOR key2 is 31, otherwise
        /// returns null; null arguments contribute empty text.
        /// </summary>
        internal static string ConcatThree<T0, T1, T2>(T0 first, T1 second, T2 third, int key1, int key2)
        {
            if ((key1 ^ key2) != 31)
            {
                return null;
            }
            return string.Concat(first, second, third);
        }

        /// <summary>
        /// Same rule as GetHeaderColor: SystemColors.Control when key1 XOR key2 is 34, otherwise
        /// the default, empty Color.
        /// </summary>
        internal static System.Drawing.Color GetControlColor(int key1, int key2)
        {
            if ((key1 ^ key2) != 34)
            {
                return default(System.Drawing.Color);
            }
            return System.Drawing.SystemColors.Control;
        }
    }

}
