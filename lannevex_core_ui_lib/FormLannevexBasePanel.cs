/*
 * Base for embedded panel forms. It adds an overridable LogTxRx flag and passes the logger and a
 * name, "PanelF" by default, to FormLannevexBase.
 */
namespace lannevex_core_ui_lib
{
    using lannevex_core_lib;

    public partial class FormLannevexBasePanel : FormLannevexBase
    {
        public virtual Boolean LogTxRx { get ; set ; }

        public FormLannevexBasePanel()
        {
            InitializeComponent();
        }

        public FormLannevexBasePanel(Logger log, string logName = "PanelF") : base(log, logName)
        {
            InitializeComponent();
        }
    }
}
