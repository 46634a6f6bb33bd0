/*
 * Shows a value set as a read-only grid and changes it in place through the Edit and Delete
 * buttons or a double-click. Each change goes straight into the set held in userValues, marks it
 * modified and rebuilds the whole grid from it. The rows therefore always mirror the set, and each
 * row's Tag holds the value object it shows. Assigning UserValues takes the given object itself,
 * not a copy.
 */
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using System;
using System.Windows.Forms;

namespace ralrifen
{
    /// <summary>
    /// Lists the user values of a register database; a selected value is edited with
    /// FormMbUserValueConfig or deleted. The edited set is read back through UserValues.
    /// </summary>
    public class UserControl_MbUserValues : UserControl_LannevexBase
    {
        #region Class variables

        /// <summary>
        /// Starts as an empty set, so the grid and buttons work before any set is assigned.
        /// </summary>
        protected ConfigMbRegValueSet userValues = new ConfigMbRegValueSet();

        #endregion // Class variables

        #region Properties

        /// <summary>
        /// The value set shown and changed by this control
        /// </summary>
        public ConfigMbRegValueSet UserValues { get => userValues; set => SetUserValues(value); }

        #endregion // Properties

        public UserControl_MbUserValues() : base()
        {
            // The parameterless constructor sets the log name here; the other constructor passes
            // it to the base.
            _logName = "UserVC";
            InitializeComponent();
            _debug = true;
        }

        public UserControl_MbUserValues(Logger log, string name = "UserVC") : base(log, name)
        {
            InitializeComponent();
            _debug = true;
        }

        #region Member Functions

        public void SetUserValues(ConfigMbRegValueSet values)
        {
            userValues = values;
            // Rebuilds the grid at once, so assigning the property is enough to show a new set.
            CreateGridView();
        }

        /// <summary>
        /// One row per user value, coloured like its cells in the register view.
        /// </summary>
        protected void CreateGridView()
        {
            // Cleared first, so rows of removed values do not remain.
            dataGridView.Rows.Clear();
            foreach (var keyValuePair in userValues.ValueList)
            {
                ConfigMbRegValue val = keyValuePair.Value;
                int row = dataGridView.Rows.Add(val.Name, val.RegisterType, val.UnitType, val.StartAddress, val.EndAddress,
                                                val.Value, val.MinUserValue, val.MaxUserValue);
                // The Tag keeps the value object itself, so GetSelectedValue finds the entry
                // without matching row text.
                dataGridView.Rows[row].Tag = val;
                dataGridView.Rows[row].DefaultCellStyle.BackColor = val.GetColor();
            }
        }

        protected ConfigMbRegValue? GetSelectedValue()
        {
            // Null when no row is current, for example in an empty grid.
            return dataGridView.CurrentRow?.Tag as ConfigMbRegValue;
        }

        protected void EditSelectedValue()
        {
            ConfigMbRegValue? cfg_reg = GetSelectedValue();
            if (cfg_reg == null)
            {
                LogInfo("Select a User Value first!");
                return;
            }

            // The register database is not known here, so the address may range over the whole
            // Modbus address space; overlaps are checked against the other values of the set.
            ConfigRegisterDB regConf = new ConfigRegisterDB(cfg_reg.RegisterType, 0, UInt16.MaxValue);
            FormMbUserValueConfig NewCfg = new FormMbUserValueConfig(cfg_reg, regConf, GetLogger());
            NewCfg.UserValueList = userValues;
            NewCfg.StartPosition = FormStartPosition.CenterParent;
            // Only OK with a modified config changes the set. Cancel, or OK without changes,
            // leaves both the set and the grid as they were.
            if (NewCfg.ShowDialog() == DialogResult.OK && NewCfg.NewConfig.IsModified)
            {
                // The set is keyed by start address, so the old entry goes before the new one is set.
                userValues.Remove(cfg_reg);
                userValues.SetValue(NewCfg.NewConfig);
                userValues.IsModified = true;
                CreateGridView();
            }
        }

        protected void DeleteSelectedValue()
        {
            ConfigMbRegValue? cfg_reg = GetSelectedValue();
            if (cfg_reg == null)
            {
                LogInfo("Select a User Value first!");
                return;
            }

            // Removes the value object taken from the row's Tag; no confirmation is asked.
            userValues.Remove(cfg_reg);
            userValues.IsModified = true;
            CreateGridView();
        }

        #endregion // Member Functions

        #region GUI Event Handlers

        private void toolStripButton_Edit_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            EditSelectedValue();
        }

        private void toolStripButton_Delete_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            DeleteSelectedValue();
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            LogEvent("CellDoubleClick", sender, e);
            // A double-click on the column header has row index -1 and edits nothing.
            if (e.RowIndex < 0) return;
            EditSelectedValue();
        }

        #endregion // GUI Event Handlers

        #region Component Designer generated code

        private System.Windows.Forms.ToolStrip toolStrip_Main;
        private System.Windows.Forms.ToolStripButton toolStripButton_Edit;
        private System.Windows.Forms.ToolStripButton toolStripButton_Delete;
        private System.Windows.Forms.DataGridView dataGridView;

        private void InitializeComponent()
        {
            this.toolStrip_Main = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Edit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Delete = new System.Windows.Forms.ToolStripButton();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.toolStrip_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip_Main
            // 
            this.toolStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Edit,
            this.toolStripButton_Delete});
            this.toolStrip_Main.Name = "toolStrip_Main";
            // 
            // toolStripButton_Edit
            // 
            this.toolStripButton_Edit.Image = global::ralrifen.Properties.Resources.note_edit;
            this.toolStripButton_Edit.Name = "toolStripButton_Edit";
            this.toolStripButton_Edit.Text = "Edit";
            this.toolStripButton_Edit.ToolTipText = "Edit User Value";
            this.toolStripButton_Edit.Click += new System.EventHandler(this.toolStripButton_Edit_Click);
            // 
            // toolStripButton_Delete
            // 
            this.toolStripButton_Delete.Image = global::ralrifen.Properties.Resources.note_delete;
            this.toolStripButton_Delete.Name = "toolStripButton_Delete";
            this.toolStripButton_Delete.Text = "Delete";
            this.toolStripButton_Delete.ToolTipText = "Delete User Value";
            this.toolStripButton_Delete.Click += new System.EventHandler(this.toolStripButton_Delete_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.ColumnCount = 8;
            this.dataGridView.Columns[0].HeaderText = "Name";
            this.dataGridView.Columns[1].HeaderText = "Register";
            this.dataGridView.Columns[2].HeaderText = "Unit";
            this.dataGridView.Columns[3].HeaderText = "Start";
            this.dataGridView.Columns[4].HeaderText = "End";
            this.dataGridView.Columns[5].HeaderText = "Value";
            this.dataGridView.Columns[6].HeaderText = "Min";
            this.dataGridView.Columns[7].HeaderText = "Max";
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            // 
            // UserControl_MbUserValues
            // 
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStrip_Main);
            this.Name = "UserControl_MbUserValues";
            this.Size = new System.Drawing.Size(560, 200);
            this.toolStrip_Main.ResumeLayout(false);
            this.toolStrip_Main.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
