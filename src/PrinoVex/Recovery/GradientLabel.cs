/*
 * A label that paints its own background as a left-to-right gradient from BeginColor to EndColor,
 * then draws its text left-aligned and vertically centred in ForeColor, without calling the base
 * paint.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrinoVex.Recovery
{
    public class GradientLabel : Label
    {
        Color cLeft, cRight;
        public Color BeginColor
        {
            get { return cLeft; }
            set { cLeft = value; }
        }
        public Color EndColor
        {
            get { return cRight; }
            set { cRight = value; }
        }
        public GradientLabel():base()
        {
            cLeft = System.Drawing.SystemColors.ActiveCaption;
            cRight = System.Drawing.SystemColors.Control;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Both points have y = 0, so the colour changes only across the width.
            LinearGradientBrush lgb = new LinearGradientBrush(new Point(0, 0), new Point(this.Width, 0), cLeft, cRight);
            Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);
            e.Graphics.FillRectangle(lgb, rec);
            lgb.Dispose();

            SolidBrush drawBrush = new SolidBrush(this.ForeColor);
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            // The top is set by integer division, e.g. Height 30 and Font.Height 14 give 15 - 7 =
            // 8.
            RectangleF drawRect = new RectangleF(0, this.Height / 2 - this.Font.Height / 2, this.Width, this.Height);
            e.Graphics.DrawString(this.Text, this.Font, drawBrush, drawRect, stringFormat);
            drawBrush.Dispose();
            stringFormat.Dispose();
        }
    }
}
