/*
 * Edits a dotted row of numeric fields, by default four 0–255 boxes joined by '.' labels, like an
 * IPv4 address. The constructor creates the field boxes with a separator label between each pair,
 * sizes the control to the sum of their preferred widths and spreads any extra width into the
 * gaps. Text joins field values with the separator texts; setting it splits the string on those
 * separators in order. Key handlers on each field move focus between fields, and a filled field
 * advances focus. Value changes and field exits are reported through this control's own
 * TextChanged event with the field index. Ctrl+C/Ctrl+V and a context menu copy or replace the
 * whole Text.
 */
using System.ComponentModel;
using System.Text;

namespace WinFormCCCextLib
{
    public class FENSALIX_FieldBox : UserControl
    { 
        /// <summary>
        /// Fields and separators are borderless, so only the control's own border is drawn.
        /// </summary>
        private const BorderStyle _fieldBorderStyle = BorderStyle.None;
        /// <summary>
        /// Shown in every separator label; typing this character in a field also moves focus to the
        /// next field.
        /// </summary>
        protected char _fieldSeperator = '.';
        /// <summary>
        /// Read in the constructor to build the fields; GetFieldsAsBytes and the Right-arrow check
        /// also depend on it matching fieldControls.Count.
        /// </summary>
        protected int _fieldCount = 4;

        #region Constructors

        /// <summary>
        /// Written into fields left empty on leave, and into fields whose parsed piece is not a
        /// number.
        /// </summary>
        protected decimal _fieldDefaultValue = 0;
        /// <summary>
        /// One menu shared by all fields and separators; it is disposed in Dispose.
        /// </summary>
        protected ContextMenuStrip _contextMenu = new ContextMenuStrip();

        protected List<FENSALIX_NumberFieldBox> fieldControls = new List<FENSALIX_NumberFieldBox>();
        /// <summary>
        /// Holds one label fewer than fieldControls; label i sits between field i and field i+1.
        /// </summary>
        protected List<System.Windows.Forms.Label> dotControls = new List<System.Windows.Forms.Label>();

        public FENSALIX_FieldBox()
        {
            InitializeComponent();

            Padding = new Padding(1);

            // numberbox を初期化する
            InitilizeNumberBoxControls();

            {
                var item1 = new System.Windows.Forms.ToolStripMenuItem("Copy");
                var item2 = new System.Windows.Forms.ToolStripMenuItem("Paste");
                item1.Click += CopyMenuItem_Click;
                item2.Click += PasteMenuItem_Click;
                _contextMenu.Items.Add(item1);
                _contextMenu.Items.Add(item2);
            }
        }

        #endregion

        #region Events

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public event EventHandler<TextChangedEventArgs> TextChanged = default!;

        #endregion

        #region Properties

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                foreach (FENSALIX_NumberFieldBox box in fieldControls)
                {
                    if (box.IsEmpty)
                        return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreferredHeight
        {
            get
            {
                return CalculatePreferredHeight();
            }
        }

        public override string Text
        {
            get
            {
                var sb = new StringBuilder();
                for (int i = 0; i < fieldControls.Count; ++i)
                {
                    sb.Append(fieldControls[i].Value);
                    if (i < dotControls.Count)
                    {
                        sb.Append(dotControls[i].Text);
                    }
                }
                return sb.ToString();
            }
            set
            {
                // Clearing first means fields with no matching piece stay empty; a null value
                // leaves every field empty.
                this.Clear();
                if (value == null)
                    return;

                var separators = new List<string>();
                foreach (var item in dotControls)
                {
                    separators.Add(item.Text);
                }
                // Example: "10.0.5" gives ["10", "0", "5"], so only three fields are set and the
                // fourth stays cleared.
                var texts = Parse(value, separators.ToArray());
                for (int i = 0; i < Math.Min(fieldControls.Count, texts.Length); ++i)
                {
                    // Uses current-culture parsing; a piece such as "abc" sets that field to
                    // _fieldDefaultValue.
                    if (decimal.TryParse(texts[i], out var d))
                    {
                        fieldControls[i].Value = d;
                    }
                    else
                    {
                        fieldControls[i].Value = _fieldDefaultValue;
                    }
                }
            }
        }

        #region overrides

        /// <summary>
        /// Overridden only to attach designer attributes; the value is stored by the base class.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override bool AutoSize

        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        /// <summary>
        /// Recomputed from the child controls on every read, so it follows font and border changes.
        /// </summary>
        public override Size MinimumSize
        {
            get { return CalculateMinimumSize(); }
        }
        #endregion overrides

        #endregion

        #region Methods

        public void Clear()
        {
            foreach (FENSALIX_NumberFieldBox field in fieldControls)
            {
                field.Clear();
            }
        }

        public byte[] GetFieldsAsBytes()
        {
            // Each decimal Value is cast to a byte; every field box is given Minimum 0 and Maximum
            // 255.
            var result = new byte[_fieldCount];
            for (var i = 0; i < _fieldCount; i++)
            {
                result[i] = (byte)fieldControls[i].Value;
            }

            return result;
        }

        /// <summary>
        /// When focus leaves the whole control, every empty field is filled with the default value.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            foreach (FENSALIX_NumberFieldBox field in fieldControls)
            {
                if (field.IsEmpty)
                {
                    field.Value = _fieldDefaultValue;
                }

            }
            base.OnLeave(e);
        }

        /// <summary>
        /// Text is read at the time of the call, so the args carry the full joined string including
        /// this change. The leave flag marks whether the call came from a field's Leave rather than
        /// a value change.
        /// </summary>
        protected void OnTextChanged(int numboxix, int value, bool leave)
        {
            if (TextChanged != null)
            {
                var e = new TextChangedEventArgs();
                e.NumBoxIndex = numboxix;
                e.Value = value;
                e.Text = Text;
                e.NumBoxLeave = leave;
                TextChanged?.Invoke(this, e);
            }
        }
        /// <summary>
        /// These shortcuts apply only while a child has focus; returning true stops further
        /// handling. The field boxes have ShortcutsEnabled off, so copy and paste always act on the
        /// whole Text.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ActiveControl != null)
            {
                if (keyData == (Keys.Control | Keys.C))
                {
                    // Process the "Copy" command
                    Clipboard.SetText(Text);
                    return true;
                }

                if (keyData == (Keys.Control | Keys.V))
                {
                    // Process the "Paste" command
                    Text = Clipboard.GetText();
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private FENSALIX_NumberFieldBox createNumberBox(int index)
        {
            var numberBox = new FENSALIX_NumberFieldBox
            {
                Name = "numBox" + index.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Parent = this,
                Tag = index,
                FieldIndex = index,
                TabIndex = index,

                BorderStyle = _fieldBorderStyle,
                MaxLength = 3,
                Minimum = 0,
                Maximum = 255,
                DecimalPlaces = 0,
                PlaceholderText = "0",
                ShortcutsEnabled = false,
                ContextMenuStrip = _contextMenu,
                Size = new Size(35, 25),
                Margin = new Padding(0),
                TextAlign = HorizontalAlignment.Center,
            };

            numberBox.KeyPress += numberBox_KeyPress;
            numberBox.KeyDown += numberBox_KeyDown;
            numberBox.ValueChanged += numberBox_ValueChanged;
            numberBox.Leave += numberBox_Leave;

            return numberBox;
        }

        private System.Windows.Forms.Label createDotField(int index)
        {
            return new System.Windows.Forms.Label
            {
                Text = _fieldSeperator.ToString(),
                Name = "sepLabel" + index.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Parent = this,
                Tag = index,
                BorderStyle = _fieldBorderStyle,
                Size = new Size(15, 20),
                Margin = new Padding(0),
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                ContextMenuStrip = _contextMenu,
            };
        }
        /// <summary>
        /// Each box's handle is created before it is added. Size is set to MinimumSize before
        /// LayoutControls runs, so the first layout spreads no extra width.
        /// </summary>
        private void InitilizeNumberBoxControls()
        {
            SuspendLayout();

            for (int ifld = 0; ifld < _fieldCount; ifld++)
            {
                var nbox = createNumberBox(ifld);
                nbox.CreateControl();

                fieldControls.Add(nbox);

                this.Controls.Add(nbox);

                if (ifld < (_fieldCount - 1)) // ドットはn-1個
                {
                    var fld1 = createDotField(ifld);
                    dotControls.Add(fld1);

                    this.Controls.Add(fld1);
                }
            }

            Size = MinimumSize;

            ResumeLayout(false);

            LayoutControls();
        }

        private void LayoutControls()
        {
            SuspendLayout();

            // Example with four fields: 8 shares are made, one before the first field and one on
            // each side of every separator (7 used). Width 160 and MinimumSize.Width 150 leave 10:
            // avg 1, remainder 2, so the shares are [2,2,1,1,1,1,1,1]. The last share is never
            // placed and stays as right margin.
            var ctrlSize = this.Width;

            var resSize = ctrlSize - this.MinimumSize.Width;
            int eleCount = fieldControls.Count +
                dotControls.Count + 1;
            int avgSize = resSize / eleCount;
            int remainder = resSize % eleCount;
            // 代表部分
            int[] resWidth = new int[eleCount];

            for (int idx = 0; idx < eleCount; idx++)
            {
                // 割り当て
                resWidth[idx] = avgSize;
                // 端数の均等割り
                if (idx < remainder)
                    resWidth[idx] += 1;
            }

            var locX = 0;
            var locY = 0;
            var Inflation = new Size();
            // With a border, positions start inside it; with BorderStyle.None they start at (0,
            // 0).
            switch (this.BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    Inflation = SystemInformation.BorderSize;
                    locX = Inflation.Width;
                    locY = Inflation.Height;
                    break;
                case BorderStyle.Fixed3D:
                    Inflation = SystemInformation.Border3DSize;
                    locX = Inflation.Width;
                    locY = Inflation.Height;

                    break;
            }
            var idwNumbox = 0;
            locX += resWidth[idwNumbox];
            idwNumbox++;
            for (int ifld = 0; ifld < fieldControls.Count; ifld++)
            {
                // numberBox配置
                fieldControls[ifld].Location = new Point(locX, locY);
                locX += fieldControls[ifld].Width;
                // dot配置
                if (ifld < dotControls.Count )
                {
                    locX += resWidth[idwNumbox];
                    idwNumbox++;
                    dotControls[ifld].Location = new Point(locX, locY);
                    locX += dotControls[ifld].Width;
                    locX += resWidth[idwNumbox];
                    idwNumbox++;
                }
            }

            ResumeLayout(false);
        }


        /// <summary>
        /// FontHeight is the floor, so a control with no fields still has a usable height.
        /// </summary>
        private int CalculatePreferredHeight()
        {
            int ret = FontHeight; // 空のときのデフォルト高
            foreach (FENSALIX_NumberFieldBox numBox in fieldControls)
            {
                ret = Math.Max(ret, numBox.PreferredSize.Height);
            }
            return ret;
        }

        /// <summary>
        /// Width is the sum of the children's preferred widths plus 4 (FixedSingle) or 6 (Fixed3D).
        /// For those two border styles the height becomes exactly PreferredHeight; for None it is
        /// the tallest child.
        /// </summary>
        private Size CalculateMinimumSize()
        {
            var result = new Size(0, 0);
            foreach (FENSALIX_NumberFieldBox numBox in fieldControls)
            {
                result.Width += numBox.PreferredSize.Width;
                result.Height = Math.Max(result.Height, numBox.PreferredSize.Height);
            }
            foreach (System.Windows.Forms.Label dot in dotControls)
            {
                result.Width += dot.PreferredSize.Width;
                result.Height = Math.Max(result.Height, dot.Height);
            }
            switch (BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    result.Width += 4;
                    result.Height += (PreferredHeight - result.Height);
                    break;
                case BorderStyle.Fixed3D:
                    result.Width += 6;
                    result.Height += (PreferredHeight - result.Height);
                    break;

            }

            return result;
        }

        /// <summary>
        /// Separators are matched in order, each searched after the previous match. A missing one
        /// stops the split, and everything left becomes the last piece. Example: "1.2.3.4.5" with
        /// three "." separators gives ["1", "2", "3", "4.5"].
        /// </summary>
        private static string[] Parse(string text, string[] separators)
        {
            var result = new List<string>();
            int i = 0;
            int j;
            for (j = 0; j < separators.Length; ++j)
            {
                int s = text.IndexOf(separators[j], i, StringComparison.Ordinal);
                if (s < 0) // 該当が無ければ
                {
                    break;    // 終了
                }
                result.Add(text.Substring(i, s - i));
                i = s + separators[j].Length;
            }
            result.Add(text.Substring(i));
            return result.ToArray();
        }

        #endregion

        /// <summary>
        /// Wired in InitializeComponent; resizes the control to its preferred size when it is first
        /// loaded.
        /// </summary>
        private void UserControl_FieldBox_Load(object sender, EventArgs e)
        {
            this.Size = this.PreferredSize;
        }

        #region NumberBoxイベント

        private void numberBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The separator key works like Tab, moving to the next control in tab order.
            if (e.KeyChar == this._fieldSeperator)
            {
                this.ProcessTabKey(true);
            }

        }

        private void numberBox_KeyDown(object sender, KeyEventArgs e)
        {
            // 各KeyDownでTabキー実行しても無視されるので、Sendkeysを使用する

            if (sender == null) return;

            var ctrl = (FENSALIX_NumberFieldBox)sender;
            // Backspace or Left at the start of a field moves to the previous field; in the first
            // field the key is left to the box. SuppressKeyPress keeps the key from also editing
            // the box.
            if ((e.KeyCode == Keys.Back) &&
               (ctrl.SelectionStart == 0))
            {
                if (ctrl.FieldIndex == 0) return;

                e.SuppressKeyPress = true;
                SendKeys.Send("+{TAB}");    // 前のフィールドへ
                return;
            }

            if ((e.KeyCode == Keys.Left) &&
                (ctrl.SelectionStart == 0))
            {
                if (ctrl.FieldIndex == 0) return;

                e.SuppressKeyPress = true;
                SendKeys.Send("+{TAB}");    // 前のフィールドへ
                return;
            }

            // Right at the end of text moves to the next field, except in the last field.
            if ((e.KeyCode == Keys.Right) &&
                (ctrl.SelectionStart == ctrl.Text.Length))
            {
                if (ctrl.FieldIndex >= (this._fieldCount - 1)) return;

                e.SuppressKeyPress = true;
                SendKeys.Send("{TAB}");     // 次のフィールドへ
                return;
            }

            // Enter always moves to the next control in tab order, including from the last field.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SendKeys.Send("{TAB}");     // 次のフィールドへ
                return;
            }

        }

        private void numberBox_ValueChanged(object sender, EventArgs e)
        {
            var ctrl = (FENSALIX_NumberFieldBox)sender;
            // Every value change, including those from the Text setter or paste, is reported with
            // leave set to false.
            OnTextChanged(ctrl.FieldIndex, Convert.ToInt32(ctrl.Value), false);

            //ボックスが埋まったら次のIPアドレスを入力できるようにする
            if ((int)ctrl.Tag < fieldControls.Count - 1)
            {
                // Moves on automatically once three digits are typed, matching MaxLength; the last
                // field keeps the focus.
                if (ctrl.Text.Length >= ctrl.MaxLength)
                {
                    this.ProcessTabKey(true);
                }
            }

        }

        /// <summary>
        /// An empty field gets the default value first, so the reported Value and Text are never
        /// blank.
        /// </summary>
        private void numberBox_Leave(object sender, EventArgs e)
        {
            var box = (FENSALIX_NumberFieldBox)sender;
            if (String.IsNullOrEmpty(box.Text))
            {
                box.Value = _fieldDefaultValue;
            }
            OnTextChanged(box.FieldIndex, Convert.ToInt32(box.Value), true);
        }

        #endregion

        #region contextsmenu
        /// <summary>
        /// Same action as Ctrl+C in ProcessCmdKey, available from the shared context menu.
        /// </summary>
        private void CopyMenuItem_Click(object? sender, EventArgs e)
        {
            // Process the "Copy" command
            Clipboard.SetText(Text);
        }
        private void PasteMenuItem_Click(object? sender, EventArgs e)
        {
            // Process the "Paste" command
            Text = Clipboard.GetText();
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer? components = null;

        /// <summary>
        /// The context menu is not in components, so it is disposed separately.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) _contextMenu.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the FixedSingle border that CalculateMinimumSize and LayoutControls read, and wires
        /// the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UserControl_FieldBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "UserControl_FieldBox";
            this.Size = new System.Drawing.Size(415, 41);
            this.Load += new System.EventHandler(this.UserControl_FieldBox_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Defaults of -1 mark an index or value that was not set; OnTextChanged fills in all four
    /// members.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        public int NumBoxIndex { get; set; } = -1;
        public int Value { get; set; } = -1;
        public string Text { get; set; } = String.Empty;
        public bool NumBoxLeave = false;
        public override string ToString()
        {
            return $"OnLeave {NumBoxLeave} : Box {NumBoxIndex} : Value {Value} -> IP Text {Text}";
        }
    }

    /// <summary>
    /// Hidden from the toolbox; it is created only by FENSALIX_FieldBox, which sets FieldIndex to
    /// the field's position.
    /// </summary>
    [ToolboxItem(false)]
    public class FENSALIX_NumberFieldBox : FENSALIX_NumberBox
    {
        public int FieldIndex { get; set; } = 0;

        /// <summary>
        /// Sets the same integer 0–255 range that createNumberBox applies again.
        /// </summary>
        public FENSALIX_NumberFieldBox() : base()
        {
            DecimalPlaces = 0;
            Hexadecimal = false;
            Minimum = 0;
            Maximum = 255;
            PlaceholderText = "0";
        }
    }
}
