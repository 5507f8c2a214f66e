// Part of the stand-in CAD host: stands in for the host's colour picker control ColorSelector.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Controls.ColorSelection
#else
namespace Cad.CyGUI.Controls.ColorSelection
#endif
{
    /// <summary>Shows a colour; a click lets the user pick another one.</summary>
    public class ColorSelector : Control
    {
        private Color color = Color.Black;

        public ColorSelector()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Size = new Size(60, 22);
            Cursor = Cursors.Hand;
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dialog = new ColorDialog { Color = color, FullOpen = true })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dialog.Color;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var brush = new SolidBrush(color))
                e.Graphics.FillRectangle(brush, r);
            e.Graphics.DrawRectangle(Pens.Black, r);
        }
    }
}
