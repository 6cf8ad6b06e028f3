// Stand-in for Infragistics NetAdvantage for Windows Forms, Infragistics.Win (the shared part):
// appearances, the enums the designer code names, key mappings, the exit-edit-mode event and
// the text box that the editors here are built on. Written from its callers in this repo.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum ToolTipImage { Default }
    public enum UIElementBorderStyle { Solid }
    public enum UIElementButtonStyle { Flat, WindowsVista }
    public enum ButtonDisplayStyle { Always, Never }

    public class FontData
    {
        public string Name { get; set; }
    }

    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public FontData FontData { get; } = new FontData();
    }

    /// <summary>A key and what it does in the control that holds the mapping.</summary>
    public class KeyActionMappingBase
    {
        internal Action Accao;
        internal KeyActionMappingBase(Keys keyCode, Action accao) { KeyCode = keyCode; Accao = accao; }
        public Keys KeyCode { get; }
    }

    /// <summary>Enumerates a copy, so a caller may remove items inside foreach.</summary>
    public class KeyActionMappingsCollection : IEnumerable
    {
        internal readonly ArrayList Lista = new ArrayList();
        public void Remove(KeyActionMappingBase item) { Lista.Remove(item); }
        public IEnumerator GetEnumerator() { return Lista.ToArray().GetEnumerator(); }
    }

    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
    }

    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);

    /// <summary>The editor behind an editor control; CurrentEditText is the text being typed.</summary>
    public class EmbeddableEditorBase
    {
        private readonly TextBox caixa;
        internal EmbeddableEditorBase(TextBox caixa) { this.caixa = caixa; }
        public string CurrentEditText { get { return caixa.Text; } }
    }

    /// <summary>
    /// Text box the editors derive from. The typed text is committed (Commit) when focus leaves
    /// or the box is validated; Up/Down spin and F4/Alt+Down drop down through KeyActionMappings.
    /// </summary>
    public abstract class EditorTextBox : TextBox, ISupportInitialize
    {
        protected object valor;
        private bool aCommitar;

        protected EditorTextBox()
        {
            KeyActionMappings.Lista.Add(new KeyActionMappingBase(Keys.Up, delegate { Spin(1); }));
            KeyActionMappings.Lista.Add(new KeyActionMappingBase(Keys.Down, delegate { Spin(-1); }));
            KeyActionMappings.Lista.Add(new KeyActionMappingBase(Keys.F4, DropDown));
        }

        public Appearance Appearance { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public char PromptChar { get; set; }
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
        public KeyActionMappingsCollection KeyActionMappings { get; } = new KeyActionMappingsCollection();

        public event EventHandler ValueChanged;

        public object Value
        {
            get { return valor; }
            set { DefineValor(Converte(value)); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Stores the value, shows it and raises ValueChanged when it changed.</summary>
        protected void DefineValor(object v)
        {
            bool mudou = !Equals(v, valor);
            valor = v;
            Text = Formata(v);
            if (mudou && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        protected abstract object Converte(object v);
        protected abstract string Formata(object v);
        /// <summary>Turns the typed text into the value (or reports the error).</summary>
        protected abstract void Interpreta(string texto);
        protected virtual void Spin(int sentido) { }
        protected virtual void DropDown() { }

        protected void Commit()
        {
            if (aCommitar || ReadOnly || Text == Formata(valor)) return;
            aCommitar = true;
            try { Interpreta(Text); }
            finally { aCommitar = false; }
        }

        protected override void OnLeave(EventArgs e)
        {
            Commit();
            base.OnLeave(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            Commit();
            base.OnValidating(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keys k = e.KeyCode == Keys.Down && e.Alt ? Keys.F4 : e.KeyCode;
            foreach (KeyActionMappingBase m in KeyActionMappings)
            {
                if (m.KeyCode == k && !ReadOnly && AntesDaAccao())
                {
                    m.Accao();
                    e.Handled = true;
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        protected virtual bool AntesDaAccao() { return true; }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!ReadOnly && Focused) Spin(e.Delta > 0 ? 1 : -1);
            base.OnMouseWheel(e);
        }

        /// <summary>Shows a month calendar under the box; choosing a day calls escolhe.</summary>
        protected void MostraCalendario(DateTime data, Size meses, Action<DateTime> escolhe)
        {
            MonthCalendar cal = new MonthCalendar { MaxSelectionCount = 1, CalendarDimensions = meses };
            cal.SetDate(data);
            ToolStripDropDown dd = new ToolStripDropDown { Padding = Padding.Empty };
            dd.Items.Add(new ToolStripControlHost(cal) { Padding = Padding.Empty });
            cal.DateSelected += delegate (object s, DateRangeEventArgs e) { dd.Close(); escolhe(e.Start); };
            dd.Closed += delegate { dd.Dispose(); };
            dd.Show(this, new Point(0, Height));
        }
    }
}
