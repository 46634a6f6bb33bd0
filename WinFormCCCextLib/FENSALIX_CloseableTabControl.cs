/*
 * Adds a close button to each tab of a TabControl. When a page is added, its text is padded with
 * spaces and a flat button is created and attached to this control's native window. The button and
 * its page are stored in a Button-to-TabPage dictionary. Repos uses that dictionary to fit each
 * button into the right end of its tab whenever the control is created, laid out or a tab is
 * closed. A click raises CloseTabClick with cancelable args. Unless a handler sets Cancel, the
 * page is removed and its button disposed.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WinFormCCCextLib
{

    #region FENSALIX_CloseableTabControl Class
    [System.Drawing.ToolboxBitmap(typeof(TabControl))]
    public class FENSALIX_CloseableTabControl : TabControl
    {
        /// <summary>
        /// SetParent makes the button a native child of this control's window. TabControl only
        /// accepts TabPage children in its Controls collection, so the button cannot be added
        /// there.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Number of spaces appended to a tab's text to widen the tab so the button does not cover
        /// the title.
        /// </summary>
        private int buttonSpace = 5;
        /// <summary>
        /// The close-button lookup table, keyed by button. CloseButton and OnSelectedIndexChanged
        /// read it; OnControlRemoved and OnCloseTabClick remove from it.
        /// </summary>
        System.Collections.Generic.Dictionary<Button, TabPage> dicButtons = new System.Collections.Generic.Dictionary<Button, TabPage>();
        /// <summary>
        /// Read only when a button is created, so changing TabPageImage does not affect buttons
        /// that already exist.
        /// </summary>
        Image? imgImage;
        private bool blnShow = true;

        public delegate void TabCloseEventHandler(object sender, TabCloseEventArgs args);

        public event TabCloseEventHandler CloseTabClick = default!;

        public FENSALIX_CloseableTabControl()
        {
            InitializeComponent();
        }

        [Browsable(true),
         DefaultValue(true),
         Category("Behavior"),
         Description("Show / Hide Close Button(s)")]
        public bool ShowButton
        {
            get
            {
                return blnShow;
            }
            set
            {
                // Besides toggling each existing button, Repos is run so sizes and positions are
                // recomputed at the same time.
                blnShow = value;
                foreach (Button btn in dicButtons.Keys)
                {
                    btn.Visible   = blnShow;
                }
                this.Repos();
            }
        }

        [Browsable(true),
         DefaultValue(true),
         Category("Appearance"),
         Description("Close Image")]
        public Image? TabPageImage
        {
            get
            {
                return imgImage;
            }
            set
            {
                imgImage = value;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.Repos();

        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            var tabPage =(TabPage)e.Control;
            // Skips controls that did not end up in TabPages, so no button is created for them.
            if (this.TabPages.IndexOf(tabPage) < 0)
            {
                return;
            }
            
            tabPage.Text += new String(' ', buttonSpace);

            // The tab rectangle is read after the text is padded.
            System.Drawing.Rectangle r = this.GetTabRect(this.TabPages.IndexOf(tabPage));
            Button btnClose = new Button();
            btnClose.FlatStyle = FlatStyle.Flat;
            // Makes the flat border the same color as the control background, so the button shows
            // no visible frame.
            btnClose.FlatAppearance.BorderColor = BackColor;
            btnClose.BackColor = System.Drawing.Color.White;

            if (TabPageImage == null)
            {
                btnClose.Text = "X";
            }
            else
            {
                btnClose.Image = TabPageImage;
            }

            btnClose.AutoSize = true;
            btnClose.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // Example: a tab rect of X=10, Y=2, W=80, H=20 gives an 18x18 button at (69, 3),
            // ending 3 pixels inside the tab's right edge. Repos later replaces these values.
            btnClose.Size = new System.Drawing.Size(r.Height - 2, r.Height - 2);
            btnClose.Location = new System.Drawing.Point((r.X + r.Width) - r.Height - 1, r.Y + 1);
            // Reading Handle creates the button's window if needed, before it is reparented.
            SetParent(btnClose.Handle, this.Handle);

            // attach the event handler
            btnClose.Click += new System.EventHandler(OnCloseTabClick);
            // The Tag also holds the page, but closing looks the page up through dicButtons.
            btnClose.Tag = tabPage;
            dicButtons.Add(btnClose, tabPage);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            var tabPage = (TabPage)e.Control;
            // Returns null when the close path has already taken the button out of the dictionary,
            // so a button is never disposed twice.
            var btn = CloseButton(tabPage);
            if (btn != null)
            {
                dicButtons.Remove(btn);
                btn.Dispose();
            }
            base.OnControlRemoved(e);
        }

        protected override void OnLayout(LayoutEventArgs lea)
        {
            base.OnLayout(lea);
            // Tab rectangles move when pages are added, text changes or the control resizes, so
            // every layout pass repositions all buttons.
            this.Repos();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            foreach (var kvp in dicButtons)
            {
                if (kvp.Value == this.SelectedTab)//選択中タブに対応するボタンだけ見た目を変更
                {
                    kvp.Key.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    kvp.Key.BackColor = this.BackColor;
                }
            }

            base.OnSelectedIndexChanged(e);
        }

        protected virtual void OnCloseTabClick(object sender, EventArgs e)
        {
            // In the designer a click does nothing, so design-time pages cannot be closed by
            // accident.
            if (this.DesignMode == false)
            {
                var btn = (Button)sender;
                var selectedTab = dicButtons[btn];
                var args = new TabCloseEventArgs(selectedTab);
                // The same args object is shared with all handlers, so any handler can set Cancel
                // to keep the tab.
                CloseTabClick?.Invoke(this, args);
                if (args.Cancel == false)
                {
                    // Removing the button first means OnControlRemoved, triggered by
                    // TabPages.Remove, finds no button for the page.
                    dicButtons.Remove(btn);
                    this.TabPages.Remove(selectedTab);
                    btn.Dispose();
                    // Under Mono a removed selected tab leaves the tab now at its index hidden;
                    // selecting that index again shows it
                    int index = this.SelectedIndex;
                    this.SelectedIndex = -1;
                    this.SelectedIndex = index;
                    this.Repos();
                }
            }
        }


        /// <summary>
        /// Repositions every button by calling the per-page overload for each dictionary entry.
        /// </summary>
        public void Repos()
        {
            foreach (var kvp in dicButtons)
            {
                this.Repos(kvp.Value);
            }
        }
        /// <summary>
        /// Example with tab height 20: the selected tab gets a 19x19 button at X+W-20. Other tabs
        /// get a 17x18 button at X+W-21, both at Y+1.
        /// </summary>
        public void Repos(TabPage tpCurrent)
        {
            Button btn = CloseButton(tpCurrent);
            if (btn != null)
            {
                // Skips pages whose button is still in the dictionary but that are no longer in
                // TabPages.
                int index = this.TabPages.IndexOf(tpCurrent);
                if (index >= 0)
                {
                    var tabRect = this.GetTabRect(index);
                    if (this.SelectedIndex == index)
                    {
                        btn.Size = new System.Drawing.Size(tabRect.Height - 1, tabRect.Height - 1);
                        btn.Location = new System.Drawing.Point(tabRect.X + tabRect.Width - tabRect.Height, tabRect.Y + 1);
                    }
                    else
                    {
                        btn.Size = new System.Drawing.Size(tabRect.Height - 3, tabRect.Height - 2);
                        btn.Location = new System.Drawing.Point(tabRect.X + tabRect.Width - tabRect.Height - 1, tabRect.Y + 1);
                    }
                    // Visibility is reapplied here, so ShowButton holds for buttons created after
                    // it was set.
                    btn.Visible = this.ShowButton;
                    // Keeps the button above the tab strip drawing after a layout.
                    btn.BringToFront();
                }
            }
        }

        /// <summary>
        /// タブページタイトル変更に伴いxのボタンがずれるので位置調整
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TabPageTextChanged(object sender, EventArgs e)
        {
            // The handler unsubscribes itself while appending the padding, so that Text change
            // does not re-enter it; it then resubscribes and repositions all buttons.
            if (sender == null)
            { return;}

            ((TabPage)sender).TextChanged -= TabPageTextChanged;
            ((TabPage)sender).Text += new String(' ', buttonSpace);
            ((TabPage)sender).TextChanged += TabPageTextChanged;
            Repos();
        }

        /// <summary>
        /// Linear search of the dictionary by page; returns null when the page has no button.
        /// </summary>
        protected Button CloseButton(TabPage tpCurrent)
        {
            return dicButtons
                .Where(item => item.Value == tpCurrent)
                .Select(item => item.Key)
                .FirstOrDefault();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer? components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// 設計担当者のサポートに必要なメソッドです。 
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "FENSALIX_ClosableTabControl";
            this.ResumeLayout(false);
        }
        #endregion
    }

    #endregion

    #region TabCloseEventArgs Class
    public class TabCloseEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The page that will be removed if no handler sets Cancel.
        /// </summary>
        public TabPage TabToClose { get; set; } = default!;

        public TabCloseEventArgs() { }

        public TabCloseEventArgs(TabPage tpCurrent)
        {
            this.TabToClose = tpCurrent;
        }
    }
    #endregion
}
