using System;
using System.Windows.Forms;
using System.Drawing;
using AddressBookRecovery.Properties;
namespace OutlookStyleControls
{
	public partial class OutlookBar
	{
		private const int ButtonHeight = 32;

		/// <summary>
		/// Raised when a button is clicked, with that button as sender.
		/// </summary>
		public event EventHandler<ButtonClickEventArgs> ButtonClick;

		/// <summary>
		/// The caption shows the button last clicked; the buttons sit at the bottom, below the
		/// splitter, and scroll with the arrows when they don't all fit.
		/// </summary>
		private void CreateMyComponent()
		{
			this.pictActiveIcon = new PictureBox();
			this.pictActiveIcon.Dock = DockStyle.Left;
			this.pictActiveIcon.Width = ButtonHeight;
			this.pictActiveIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			this.lblActiveCaption = new Label();
			this.lblActiveCaption.Dock = DockStyle.Fill;
			this.lblActiveCaption.TextAlign = ContentAlignment.MiddleLeft;
			this.lblActiveCaption.Font = new Font(this.Font, FontStyle.Bold);
			this.captionPanel = new Panel();
			this.captionPanel.Dock = DockStyle.Top;
			this.captionPanel.Height = ButtonHeight;
			this.captionPanel.BackColor = SystemColors.ControlDark;
			this.captionPanel.Controls.Add(this.lblActiveCaption);
			this.captionPanel.Controls.Add(this.pictActiveIcon);

			this.pictUpArrow = this.CreateArrow(Resources.up2, -ButtonHeight);
			this.pictDownArrow = this.CreateArrow(Resources.down, ButtonHeight);
			this.panelButtonClientArea = new Panel();
			this.panelButtonClientArea.Dock = DockStyle.Bottom;
			this.panelButtonClientArea.Height = 0;
			// The arrows are added first, so they stay in front of the buttons.
			this.panelButtonClientArea.Controls.Add(this.pictUpArrow);
			this.panelButtonClientArea.Controls.Add(this.pictDownArrow);
			this.panelButtonClientArea.Resize += new EventHandler(delegate { this.ArrangeButtons(); });

			this.spVertical = new Splitter();
			this.spVertical.Dock = DockStyle.Bottom;
			this.panelClientArea = new Panel();
			this.panelClientArea.Dock = DockStyle.Fill;
			// Docking runs from the last control added to the first, so the fill comes first.
			this.Controls.Add(this.panelClientArea);
			this.Controls.Add(this.spVertical);
			this.Controls.Add(this.panelButtonClientArea);
			this.Controls.Add(this.captionPanel);
		}

		private PictureBox CreateArrow(Image p_objImage, int p_intStep)
		{
			PictureBox objArrow = new PictureBox();
			objArrow.Image = p_objImage;
			objArrow.Size = new Size(16, 16);
			objArrow.SizeMode = PictureBoxSizeMode.StretchImage;
			objArrow.Visible = false;
			objArrow.Click += new EventHandler(delegate
			{
				this.offset = Math.Max(0, this.offset + p_intStep);
				this.ArrangeButtons();
			});
			return objArrow;
		}

		/// <summary>
		/// Adds a button with a caption and an image below the others, and returns it.
		/// </summary>
		public Control AddButton(string p_strCaption, Image p_objImage)
		{
			Label objButton = new Label();
			objButton.Text = p_strCaption;
			objButton.Image = p_objImage;
			objButton.ImageAlign = ContentAlignment.MiddleLeft;
			objButton.TextAlign = ContentAlignment.MiddleCenter;
			objButton.BorderStyle = BorderStyle.FixedSingle;
			objButton.MouseClick += new MouseEventHandler(this.Button_MouseClick);
			this.panelButtonClientArea.Controls.Add(objButton);
			this.panelButtonClientArea.Height += ButtonHeight;
			this.ArrangeButtons();
			return objButton;
		}

		private void Button_MouseClick(object sender, MouseEventArgs e)
		{
			Label objButton = (Label) sender;
			this.pictActiveIcon.Image = objButton.Image;
			this.lblActiveCaption.Text = objButton.Text;
			if (this.ButtonClick != null)
			{
				this.ButtonClick(objButton, new ButtonClickEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
			}
		}

		/// <summary>
		/// Stacks the buttons from the top, less the scrolled offset, and shows an arrow only
		/// where there are buttons to scroll to.
		/// </summary>
		private void ArrangeButtons()
		{
			Size objArea = this.panelButtonClientArea.ClientSize;
			int intTop = -this.offset;
			foreach (Control objButton in this.panelButtonClientArea.Controls)
			{
				if (objButton is Label)
				{
					objButton.SetBounds(0, intTop, objArea.Width, ButtonHeight);
					intTop += ButtonHeight;
				}
			}
			this.pictUpArrow.Location = new Point(objArea.Width - 18, 2);
			this.pictUpArrow.Visible = this.offset > 0;
			this.pictDownArrow.Location = new Point(objArea.Width - 18, objArea.Height - 18);
			this.pictDownArrow.Visible = intTop > objArea.Height;
		}
	}
}
