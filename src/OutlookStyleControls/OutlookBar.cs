/*
 * A UserControl whose constructor sets no border and then calls CreateMyComponent; its fields hold
 * caption, client-area, arrow, more-buttons and splitter controls plus drawing and sliding state.
 * The nested ButtonClickEventArgs passes mouse data through static helpers that cast their
 * argument to MouseEventArgs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace OutlookStyleControls
{
	/// <summary>
	/// summary description for OutlookBar
	/// </summary>
	public partial class OutlookBar:UserControl
	{
		private Control captionPanel = null;

		private PictureBox pictActiveIcon = null;
		private Label lblActiveCaption = null;
		private Panel panelClientArea = null;
		private Label lblTitleCaption = null;

		private PictureBox pictUpArrow = null;
		private PictureBox pictDownArrow = null;
		private PictureBox pictMoreButtons = null;
		private Panel panelButtonClientArea = null;

		private Splitter spVertical = null;

		/// <summary>
		/// These state fields start at false, zero, null or Color.Empty, so any reader must handle
		/// those defaults until they are assigned.
		/// </summary>
		bool morebuttonspressed = false;
		int totalvisibleheight = 0;
		int offset = 0;
		int totaloffset = 0;
		bool slidedown = false;
		Graphics g = null;
		Color beginColor = Color.Empty;
		Color endColor = Color.Empty;
		Brush b = null;
		/// <summary>
		/// ctor is HERE
		/// </summary>
		public OutlookBar()
		{
            // BorderStyle is set before CreateMyComponent runs, so that call already sees no
            // border.
            BorderStyle = BorderStyle.None;
            CreateMyComponent();
		}

        [Serializable]
		public class ButtonClickEventArgs : MouseEventArgs
		{
            /// <summary>
            /// The was_ fields copy the constructor arguments, but the properties below never read
            /// them; they read the values the base constructor stored.
            /// </summary>
            MouseButtons was_mouseButtons;
            int was_clicks;
            int was_delta;
            int was_x;
            int was_y;
			

            // Methods
            public ButtonClickEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta)
            {
                this.was_mouseButtons = buttons;
                this.was_clicks = clicks;
                this.was_delta = delta;
                this.was_x = x;
                this.was_y = y;
            }

            /// <summary>
            /// Each Get helper casts its argument to MouseEventArgs, so a non-mouse argument throws
            /// InvalidCastException and null throws NullReferenceException.
            /// </summary>
            internal static MouseButtons GetButton(object e)
            {
                return ((MouseEventArgs)e).Button;
            }

            internal static int GetClicks(object e)
            {
                return ((MouseEventArgs)e).Clicks;
            }

            internal static int GetX(object e)
            {
                return ((MouseEventArgs)e).X;
            }

            internal static int GetY(object e)
            {
                return ((MouseEventArgs)e).Y;
            }

            internal static int GetDelta(object e)
            {
                return ((MouseEventArgs)e).Delta;
            }
			

            // Properties
            public new virtual MouseButtons Button
            {
                // The new modifier hides the base property instead of overriding it;
                // GetButton(this) reads the base value.
                get
                {
                    return GetButton(this);
                }
            }

            public new virtual int Clicks
            {
                get
                {
                    return GetClicks(this);
                }
            }

            public new virtual int X
            {
                get
                {
                    return GetX(this);
                }
            }

            public new virtual int Y
            {
                get
                {
                    return GetY(this);
                }
            }

            public new virtual int Delta
            {
                get
                {
                    // For example, a delta of 120 passed to the constructor comes back here as
                    // 120.
                    return GetDelta(this);
                }
            }
        }
	}
}
