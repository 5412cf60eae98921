/*
 * A window whose only content is one UcRichCombo, docked to fill a 1000 by 650 client area.
 */
using System.Windows.Forms;
using Galdetec.RichCombo;

namespace Galdetec.Layout
{
    /// <summary>
    /// UcRichCombo を一つ、全面に置いた窓。
    /// </summary>
    public class Form1 : Form
    {
        public UcRichCombo UcRichCombo1;

        public Form1()
        {
            this.UcRichCombo1 = new UcRichCombo();
            this.UcRichCombo1.Dock = DockStyle.Fill;
            this.Controls.Add(this.UcRichCombo1);
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Text = "Form1";
        }
    }
}
