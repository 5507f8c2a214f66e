// Part of the stand-in CAD host: stands in for the host's numeric input control NumericEditor and its value types.
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Controls
#else
namespace Cad.CyGUI.Controls
#endif
{
    /// <summary>What a <see cref="NumericEditor"/> edits (the member names of both host versions).</summary>
    public enum NumericValueType
    {
        Float,
        Double,
        Length,
        Length_Measurement_Unit,
        Distance,
        LinearDistance,
        Measurement,
    }

    /// <summary>
    /// A text box for a number written the German way ("1.234,5"). Typing a valid number updates
    /// <see cref="Value"/> at once and raises <see cref="ValueChanging"/>; Enter or leaving the box commits
    /// it and raises <see cref="ValueChanged"/>. With <see cref="ShowNumericDropDown"/> a spin button steps it.
    /// </summary>
    public class NumericEditor : UserControl, ISupportInitialize
    {
        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");

        private readonly TextBox textBox;
        private readonly VScrollBar spin;
        private double currentValue;
        private double committedValue;
        private double minValue = double.MinValue;
        private double maxValue = double.MaxValue;
        private int decimalPlaces = 2;
        private bool showNumericDropDown = true;
        private bool settingText;
        private int initCount;

        public NumericEditor()
        {
            textBox = new TextBox { Dock = DockStyle.Fill, TextAlign = HorizontalAlignment.Right };
            spin = new VScrollBar { Dock = DockStyle.Right, Width = 16, Minimum = -1, Maximum = 1, LargeChange = 1, SmallChange = 1, Value = 0 };
            textBox.TextChanged += TextBox_TextChanged;
            textBox.KeyDown += TextBox_KeyDown;
            textBox.Leave += (s, e) => Commit();
            spin.Scroll += Spin_Scroll;
            Controls.Add(textBox);
            Controls.Add(spin);
            Size = new Size(100, textBox.PreferredHeight);
            ShowText();
        }

        /// <summary>Raised when a new value has been committed, or set from code.</summary>
        public event EventHandler ValueChanged;

        /// <summary>Raised while the value is being typed (each time the text holds a valid number).</summary>
        public event EventHandler ValueChanging;

        public double Value
        {
            get { return currentValue; }
            set
            {
                double v = initCount > 0 ? value : Clamp(value);
                bool changed = v != currentValue;
                currentValue = v;
                committedValue = v;
                ShowText();
                if (changed && initCount == 0)
                    ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        /// <summary>Digits shown after the decimal comma.</summary>
        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                decimalPlaces = Math.Max(0, value);
                ShowText();
            }
        }

        public NumericValueType ValueType { get; set; } = NumericValueType.Double;

        public bool ShowNumericDropDown
        {
            get { return showNumericDropDown; }
            set
            {
                showNumericDropDown = value;
                spin.Visible = value;
            }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount == 0 || --initCount > 0)
                return;
            currentValue = Clamp(currentValue);
            committedValue = currentValue;
            ShowText();
        }

        private double Clamp(double v)
        {
            return Math.Max(minValue, Math.Min(maxValue, v));
        }

        private void ShowText()
        {
            settingText = true;
            textBox.Text = currentValue.ToString("N" + decimalPlaces, German);
            settingText = false;
        }

        private bool TryParse(string text, out double result)
        {
            return double.TryParse(text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, German, out result);
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (settingText)
                return;
            if (TryParse(textBox.Text, out double typed) && typed >= minValue && typed <= maxValue && typed != currentValue)
            {
                currentValue = typed;
                ValueChanging?.Invoke(this, EventArgs.Empty);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Commit();
        }

        private void Spin_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.SmallDecrement || e.Type == ScrollEventType.SmallIncrement)
            {
                // The scroll bar's "decrement" arrow is the upper one.
                double step = Math.Pow(10, -Math.Max(0, decimalPlaces - 1));
                currentValue = Clamp(currentValue + (e.Type == ScrollEventType.SmallDecrement ? step : -step));
                ShowText();
                ValueChanging?.Invoke(this, EventArgs.Empty);
                Commit();
            }
            e.NewValue = 0;
        }

        /// <summary>Takes the typed text as the value (an invalid text shows the value again).</summary>
        private void Commit()
        {
            if (TryParse(textBox.Text, out double typed))
                currentValue = Clamp(typed);
            ShowText();
            if (currentValue != committedValue)
            {
                committedValue = currentValue;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
