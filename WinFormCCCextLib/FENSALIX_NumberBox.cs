using System.ComponentModel;
using System.Globalization;

namespace WinFormCCCextLib
{
    /// <summary>
    /// Text box for one number, with the NumericUpDown way of Minimum, Maximum, DecimalPlaces and
    /// Hexadecimal: keys that cannot be part of such a number are refused, Value is kept inside
    /// Minimum..Maximum, and the text is written out in the number format on leave.
    /// </summary>
    public class FENSALIX_NumberBox : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private decimal _minimum = 0;
        private decimal _maximum = 100;

        [Browsable(true)]
        [Category("Action")]
        public event EventHandler ValueChanged = default!;

        [DefaultValue(0)]
        public int DecimalPlaces { get; set; } = 0;

        [DefaultValue(false)]
        public bool Hexadecimal { get; set; } = false;

        public decimal Minimum { get => _minimum; set => _minimum = value; }

        public decimal Maximum { get => _maximum; set => _maximum = value; }

        /// <summary>
        /// The typed number kept inside Minimum..Maximum; an empty or unreadable text counts as 0,
        /// also kept inside the range.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal Value
        {
            get
            {
                decimal value = 0;
                if (Hexadecimal)
                {
                    if (ulong.TryParse(Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var hex))
                        value = hex;
                }
                else
                {
                    decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
                }
                return Math.Max(_minimum, Math.Min(_maximum, value));
            }
            set
            {
                value = Math.Max(_minimum, Math.Min(_maximum, value));
                Text = Hexadecimal ? ((ulong)value).ToString("X", CultureInfo.InvariantCulture)
                                   : value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
            }
        }

        [Browsable(false)]
        public bool IsEmpty => TextLength == 0;

        /// <summary>
        /// Grey hint drawn while the box is empty and has no focus (net48 text boxes have none).
        /// </summary>
        [DefaultValue("")]
        public string PlaceholderText { get; set; } = string.Empty;

        protected virtual bool AllowsNegative => _minimum < 0;

        /// <summary>
        /// Writes the text again in the number format, as Value reads it.
        /// </summary>
        protected virtual void FormatText()
        {
            Value = Value;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            bool allowed = char.IsControl(c) || (c >= '0' && c <= '9');
            if (Hexadecimal)
            {
                allowed |= (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
            }
            else
            {
                string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                allowed |= DecimalPlaces > 0 && separator.IndexOf(c) >= 0 && !Text.Contains(separator);
                allowed |= AllowsNegative && c == '-' && SelectionStart == 0 && !Text.StartsWith("-");
            }
            e.Handled = !allowed;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (!IsEmpty)
            {
                FormatText();
            }
            base.OnLeave(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && IsEmpty && !Focused && !string.IsNullOrEmpty(PlaceholderText))
            {
                using (var g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, PlaceholderText, Font, ClientRectangle, SystemColors.GrayText, BackColor,
                        TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                }
            }
        }
    }

    /// <summary>
    /// The double version of FENSALIX_NumberBox, for values beyond the range of decimal.
    /// </summary>
    public class FENSALIX_DoubleNumberBox : FENSALIX_NumberBox
    {
        private double _minimum = 0;
        private double _maximum = 100;

        public new double Minimum { get => _minimum; set => _minimum = value; }

        public new double Maximum { get => _maximum; set => _maximum = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new double Value
        {
            get
            {
                double value = 0;
                if (Hexadecimal)
                {
                    if (ulong.TryParse(Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var hex))
                        value = hex;
                }
                else
                {
                    double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
                }
                return Math.Max(_minimum, Math.Min(_maximum, value));
            }
            set
            {
                value = Math.Max(_minimum, Math.Min(_maximum, value));
                Text = Hexadecimal ? ((ulong)value).ToString("X", CultureInfo.InvariantCulture)
                                   : value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
            }
        }

        protected override bool AllowsNegative => _minimum < 0;

        protected override void FormatText()
        {
            Value = Value;
        }
    }
}
