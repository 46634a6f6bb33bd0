/*
 * A toolbar color table that shades checked buttons with a dark green to light green gradient
 * instead of the default colors.
 */
using System.Windows.Forms;
using System.Drawing;

namespace lannevex_core_ui_lib
{
    public class LannevexProfessionalColors : ProfessionalColorTable
    {
        public override Color ButtonCheckedGradientBegin { get { return Color.DarkGreen; } }

        public override Color ButtonCheckedGradientMiddle { get { return Color.GreenYellow; } }

        public override Color ButtonCheckedGradientEnd { get { return Color.LightGreen; } }


    }

}
