// Stand-in for Infragistics NetAdvantage for Windows Forms, UltraWinToolTip: UltraToolTipManager
// and UltraToolTipInfo, shown through a Windows Forms ToolTip on hover. Written from its callers
// in this repo.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        internal readonly string ToolTipText;
        internal readonly DefaultableBoolean Enabled;

        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            Enabled = enabled;
        }

        public string ToolTipTextFormatted { get; set; }
    }

    /// <summary>Shows each control's UltraToolTipInfo text (the formatted one when set) on hover.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip dica = new ToolTip();

        public UltraToolTipManager(IContainer container)
        {
            container.Add(this);
        }

        public Control ContainingControl { get; set; }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            string texto = string.IsNullOrEmpty(info.ToolTipTextFormatted) ? info.ToolTipText : info.ToolTipTextFormatted;
            dica.SetToolTip(control, info.Enabled == DefaultableBoolean.False ? null : texto);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) dica.Dispose();
            base.Dispose(disposing);
        }
    }
}
