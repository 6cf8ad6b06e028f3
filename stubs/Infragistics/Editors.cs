// Stand-in for Infragistics NetAdvantage for Windows Forms, UltraWinEditors (UltraDateTimeEditor,
// UltraNumericEditor) and the UltraWinMaskedEdit enum they use. Written from its callers in
// this repo (WinHora, WinValor).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskedEditTabNavigation { NextControl }
}

namespace Infragistics.Win.UltraWinEditors
{
    using Infragistics.Win.UltraWinMaskedEdit;

    public enum NumericType { Integer, Double }

    /// <summary>
    /// Time box. MaskInput ("{LOC}hh:mm", "{LOC}HH:mm:ss") gives the shown format. Typed text
    /// (or a string Value) of digits only is read by position as the mask's digits, so "12300"
    /// is 12:30; text with ':' is read as hours:minutes[:seconds]; empty text gives null.
    /// Leaving raises BeforeExitEditMode first (Editor.CurrentEditText is the typed text); a
    /// time that is not valid keeps the previous value.
    /// Up/Down spin the part under the caret; F4/Alt+Down raises BeforeDropDown, then a calendar.
    /// </summary>
    public class UltraDateTimeEditor : EditorTextBox
    {
        private string mascara = "{LOC}hh:mm";

        public UltraDateTimeEditor()
        {
            Editor = new EmbeddableEditorBase(this);
            valor = DateTime = DateTime.Today;
            Text = Formata(valor);
        }

        public EmbeddableEditorBase Editor { get; }
        public new UIElementBorderStyle BorderStyle { get; set; }
        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }
        public bool SpinWrap { get; set; }
        /// <summary>The date part kept when a time is typed.</summary>
        public DateTime DateTime { get; set; }

        public string MaskInput
        {
            get { return mascara; }
            set { mascara = value; Text = Formata(valor); }
        }

        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public event CancelEventHandler BeforeDropDown;

        private string Formato
        {
            get { return mascara.Replace("{LOC}", "").Replace("hh", "HH"); }
        }

        protected override object Converte(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is DateTime) return DateTime = (DateTime)v;
            string s = v.ToString().Trim();
            if (s.Length == 0) return null;
            int[] p;
            if (s.IndexOf(':') >= 0)
                p = s.Split(':').Select(x => int.Parse(x.Trim().Length == 0 ? "0" : x)).Concat(new[] { 0, 0 }).ToArray();
            else
            {
                s = (s.All(char.IsDigit) ? s : "x").PadRight(6, '0');
                p = new[] { int.Parse(s.Substring(0, 2)), int.Parse(s.Substring(2, 2)), int.Parse(s.Substring(4, 2)) };
            }
            if (!Formato.Contains("s")) p[2] = 0;
            if (p[0] < 0 || p[0] > 23 || p[1] < 0 || p[1] > 59 || p[2] < 0 || p[2] > 59) throw new FormatException();
            return DateTime.Date.Add(new TimeSpan(p[0], p[1], p[2]));
        }

        protected override string Formata(object v)
        {
            return v == null ? "" : ((DateTime)v).ToString(Formato);
        }

        protected override void Interpreta(string texto)
        {
            object v = valor;
            try
            {
                BeforeExitEditModeEventArgs e = new BeforeExitEditModeEventArgs();
                if (BeforeExitEditMode != null) BeforeExitEditMode(this, e);
                if (e.Cancel) return;
                v = Converte(Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException) { }
            DefineValor(v);
        }

        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // Like the mask: only digits and the ':' separator are typed.
            e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != ':';
            base.OnKeyPress(e);
        }

        protected override void Spin(int sentido)
        {
            Commit();
            if (valor == null) return;
            DateTime d = (DateTime)valor;
            int parte = Math.Min(SelectionStart / 3, 2);
            TimeSpan t = d.TimeOfDay + TimeSpan.FromSeconds(sentido * new[] { 3600, 60, 1 }[parte]);
            if (!SpinWrap && (t.Ticks < 0 || t.Days > 0)) return;
            DefineValor(d.Date.AddTicks((t.Ticks % TimeSpan.TicksPerDay + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay));
            SelectionStart = parte * 3;
        }

        protected override void DropDown()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (BeforeDropDown != null) BeforeDropDown(this, e);
            if (e.Cancel) return;
            Commit();
            MostraCalendario(DateTime, new System.Drawing.Size(1, 1), delegate (DateTime d)
            {
                DateTime = d.Date;
                if (valor != null) Value = d.Date.Add(((DateTime)valor).TimeOfDay);
            });
        }
    }

    public class ValidationErrorEventArgs : EventArgs
    {
        public object LastValidValue { get; internal set; }
    }

    /// <summary>
    /// Number box base. Value is an int or a double as NumericType says; the digits after the
    /// point in MaskInput give the decimals. Text that is not a number for the current culture, or
    /// is outside MinValue..MaxValue, raises ValidationError (LastValidValue) and the box goes back
    /// to the value it holds. Empty text is 0. Up/Down add or take one.
    /// </summary>
    public class UltraNumericEditorBase : EditorTextBox
    {
        public delegate void ValidationErrorEventHandler(object sender, ValidationErrorEventArgs e);

        private NumericType tipo = NumericType.Integer;
        private string mascara = "-nnnnnnnnn";

        public UltraNumericEditorBase()
        {
            valor = 0;
            Text = "0";
            TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        }

        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public MaskedEditTabNavigation TabNavigation { get; set; }

        public NumericType NumericType
        {
            get { return tipo; }
            set { tipo = value; DefineValor(Converte(valor)); }
        }

        public string MaskInput
        {
            get { return mascara; }
            set { mascara = value; DefineValor(Converte(valor)); }
        }

        public event ValidationErrorEventHandler ValidationError;

        private int Decimais
        {
            get
            {
                int p = mascara.LastIndexOf('.');
                return tipo == NumericType.Integer || p < 0 ? 0 : mascara.Length - p - 1;
            }
        }

        protected override object Converte(object v)
        {
            if (v == null || v is DBNull) v = 0;
            if (tipo == NumericType.Integer) return Convert.ToInt32(v);
            return Math.Round(Convert.ToDouble(v), Decimais);
        }

        protected override string Formata(object v)
        {
            return v == null ? "" : ((IFormattable)v).ToString("F" + Decimais, CultureInfo.CurrentCulture);
        }

        protected override void Interpreta(string texto)
        {
            double d = 0;
            bool bom = texto.Trim().Length == 0 || double.TryParse(texto, NumberStyles.Number, CultureInfo.CurrentCulture, out d);
            if (bom && tipo == NumericType.Integer) bom = d == Math.Floor(d) && Math.Abs(d) <= int.MaxValue;
            if (bom && (MinValue != null && d < Convert.ToDouble(MinValue) || MaxValue != null && d > Convert.ToDouble(MaxValue))) bom = false;
            if (bom)
            {
                DefineValor(Converte(d));
                return;
            }
            ValidationErrorEventArgs e = new ValidationErrorEventArgs { LastValidValue = valor };
            if (ValidationError != null) ValidationError(this, e);
            Text = Formata(valor);
        }

        protected override void Spin(int sentido)
        {
            Commit();
            double d = Convert.ToDouble(valor) + sentido;
            if ((MinValue == null || d >= Convert.ToDouble(MinValue)) && (MaxValue == null || d <= Convert.ToDouble(MaxValue)))
                DefineValor(Converte(d));
        }
    }

    public class UltraNumericEditor : UltraNumericEditorBase
    {
    }
}
