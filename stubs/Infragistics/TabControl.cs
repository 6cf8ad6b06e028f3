// Stand-in for Infragistics NetAdvantage for Windows Forms, UltraWinTabControl: UltraTabControl
// with its tabs and pages, drawn with System.Drawing. Written from its callers in this repo
// (formProcessosIns).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { VisualStudio }
    public enum ViewStyle { VisualStudio }

    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>Page for controls shared by every tab; it is not shown on its own.</summary>
    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
    }

    public class UltraTab
    {
        public string Text { get; set; }
        public int Index { get; internal set; }
        public UltraTabPageControl TabPage { get; set; }
        public Appearance Appearance { get; set; }
        public Appearance ActiveAppearance { get; set; }
        public Appearance SelectedAppearance { get; set; }
        internal Rectangle Cabecalho;
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public UltraTab Tab { get; internal set; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class UltraTabsCollection : IEnumerable
    {
        private readonly UltraTabControl dono;
        private readonly ArrayList lista = new ArrayList();
        internal UltraTabsCollection(UltraTabControl dono) { this.dono = dono; }
        public int Count { get { return lista.Count; } }
        public UltraTab this[int i] { get { return (UltraTab)lista[i]; } }
        public IEnumerator GetEnumerator() { return lista.GetEnumerator(); }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab t in tabs)
            {
                t.Index = lista.Add(t);
                if (t.TabPage != null) t.TabPage.Tab = t;
            }
            dono.TabsMudaram();
        }
    }

    /// <summary>
    /// One header per tab in Tabs order (click or Alt+mnemonic selects); only the selected tab's
    /// page is shown, below the headers. Changing the selection raises SelectedTabChanged.
    /// </summary>
    public class UltraTabControl : Control, ISupportInitialize
    {
        private const int AlturaCabecalho = 22;
        private UltraTab seleccionado;

        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        }

        public UltraTabsCollection Tabs { get; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        public Appearance SelectedTabAppearance { get; set; }
        public UltraTabControlStyle Style { get; set; }
        public ViewStyle ViewStyle { get; set; }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }

        /// <summary>
        /// Selection is private in this stub and changes only by click, mnemonic or the first tab
        /// added, while Infragistics exposes SelectedTab publicly for code to read and set.
        /// </summary>
        private UltraTab SelectedTab
        {
            get { return seleccionado; }
            set
            {
                if (value == seleccionado) return;
                seleccionado = value;
                PerformLayout();
                Invalidate();
                if (SelectedTabChanged != null) SelectedTabChanged(this, new SelectedTabChangedEventArgs { Tab = value });
            }
        }

        internal void TabsMudaram()
        {
            if (seleccionado == null && Tabs.Count > 0) seleccionado = Tabs[0];
            PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Rectangle area = new Rectangle(1, AlturaCabecalho, Math.Max(0, Width - 2), Math.Max(0, Height - AlturaCabecalho - 1));
            foreach (Control c in Controls)
            {
                UltraTabPageControl p = c as UltraTabPageControl;
                if (p == null) continue;
                // Pages without a tab, such as the shared controls page, are always hidden, so
                // shared controls do not appear on every tab as they do in Infragistics.
                bool ver = p.Tab != null && p.Tab == seleccionado;
                if (ver) p.Bounds = area;
                p.Visible = ver;
            }
            base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            g.DrawRectangle(SystemPens.ControlDark, 0, AlturaCabecalho - 1, Width - 1, Height - AlturaCabecalho);
            int x = 2;
            foreach (UltraTab t in Tabs)
            {
                bool sel = t == seleccionado;
                int w = TextRenderer.MeasureText(g, t.Text ?? "", Font).Width + 16;
                t.Cabecalho = new Rectangle(x, sel ? 1 : 3, w, AlturaCabecalho - (sel ? 1 : 3));
                // ActiveAppearance, Style and ViewStyle are stored but never used for drawing in
                // this stub, whereas Infragistics applies them to the tab headers.
                Appearance a = sel ? t.SelectedAppearance ?? SelectedTabAppearance : t.Appearance;
                using (Pen p = new Pen(a != null && !a.BackColor.IsEmpty ? a.BackColor : sel ? SystemColors.Window : SystemColors.Control))
                {
                    g.FillRectangle(p.Brush, t.Cabecalho);
                    if (sel) g.DrawLine(p, x + 1, AlturaCabecalho - 1, x + w - 1, AlturaCabecalho - 1);
                }
                g.DrawLines(SystemPens.ControlDark, new[] { new Point(x, AlturaCabecalho - 1), new Point(x, t.Cabecalho.Y), new Point(x + w, t.Cabecalho.Y), new Point(x + w, AlturaCabecalho - 1) });
                TextRenderer.DrawText(g, t.Text, Font, t.Cabecalho, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                x += w;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            foreach (UltraTab t in Tabs)
            {
                if (t.Cabecalho.Contains(e.Location)) SelectedTab = t;
            }
            base.OnMouseDown(e);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            foreach (UltraTab t in Tabs)
            {
                if (Enabled && Visible && IsMnemonic(charCode, t.Text))
                {
                    SelectedTab = t;
                    return true;
                }
            }
            return base.ProcessMnemonic(charCode);
        }
    }
}
