// Part of the stand-in CAD host: stands in for the host's TextDataSelector (edits a text's size settings) and its event arguments.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Controls
#else
namespace Cad.CyGUI.Controls
#endif
{
    /// <summary>Raised by <see cref="TextDataSelector"/> after the user changed the text data.</summary>
    public class TextDataChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Edits a <see cref="TextData"/> in place: whether the text scales with the drawing and its height
    /// in the world. The alignment is shown; <see cref="TextPositionControlsEnabled"/> enables that part.
    /// </summary>
    public class TextDataSelector : UserControl
    {
        private readonly CheckBox chkScaled;
        private readonly NumericEditor numHeight;
        private readonly Label lblAlignment;
        private TextData textData;
        private bool filling;

        public TextDataSelector()
        {
            chkScaled = new CheckBox { Text = "Maßstäblich", Location = new Point(0, 0), AutoSize = true };
            var lblHeight = new Label { Text = "Texthöhe:", Location = new Point(0, 27), AutoSize = true };
            numHeight = new NumericEditor { Location = new Point(80, 24), Width = 90, DecimalPlaces = 2, MinValue = 0, ShowNumericDropDown = false };
            lblAlignment = new Label { Location = new Point(0, 54), AutoSize = true };
            chkScaled.CheckedChanged += (s, e) => Apply();
            numHeight.ValueChanged += (s, e) => Apply();
            Controls.AddRange(new Control[] { chkScaled, lblHeight, numHeight, lblAlignment });
            Size = new Size(180, 76);
            Fill();
        }

        public event EventHandler<TextDataChangedEventArgs> TextDataChanged;

        /// <summary>The text data edited by this control (the object itself, not a copy).</summary>
        public TextData TextData
        {
            get { return textData; }
            set
            {
                textData = value;
                Fill();
            }
        }

        /// <summary>Enables the controls of the text's position (alignment).</summary>
        public bool TextPositionControlsEnabled
        {
            get { return lblAlignment.Enabled; }
            set { lblAlignment.Enabled = value; }
        }

        private void Fill()
        {
            filling = true;
            Enabled = textData != null;
            if (textData != null)
            {
                chkScaled.Checked = textData.Scaled;
                numHeight.Value = textData.WorldHeight;
                lblAlignment.Text = "Ausrichtung: " + textData.HAlign + " / " + textData.VAlign;
            }
            filling = false;
        }

        private void Apply()
        {
            if (filling || textData == null)
                return;
            textData.Scaled = chkScaled.Checked;
            textData.WorldHeight = numHeight.Value;
            TextDataChanged?.Invoke(this, new TextDataChangedEventArgs());
        }
    }
}
