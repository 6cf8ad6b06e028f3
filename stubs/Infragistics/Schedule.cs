// Stand-in for Infragistics NetAdvantage for Windows Forms, UltraWinSchedule: the
// UltraCalendarCombo date box (and its CalendarCombo.DateButton). Written from its callers in
// this repo (WinData).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public class DateButton
    {
        public string Caption { get; set; }
        public DateTime Date { get; set; }
    }
}

namespace Infragistics.Win.UltraWinSchedule
{
    using Infragistics.Win.UltraWinSchedule.CalendarCombo;

    public class BeforeSpinEventArgs : CancelEventArgs
    {
    }

    public class BeforeCalendarComboPerformActionEventArgs : CancelEventArgs
    {
    }

    public class DateValidationErrorEventArgs : EventArgs
    {
        public object PreviousValue { get; internal set; }
        public object NewValue { get; set; }
    }

    public delegate void BeforeSpinEventHandler(object sender, BeforeSpinEventArgs e);
    public delegate void BeforeCalendarComboPerformActionEventHandler(object sender, BeforeCalendarComboPerformActionEventArgs e);
    public delegate void ValidationErrorEventHandler(object sender, DateValidationErrorEventArgs e);

    public class CalendarInfo
    {
        public DateTime MinDate { get; set; } = new DateTime(1900, 1, 1);
    }

    public class CalendarLook
    {
        public Appearance TodayAppearance { get; } = new Appearance();
    }

    public class DateButtonsCollection : CollectionBase
    {
        public int Add(DateButton botao) { return List.Add(botao); }
    }

    /// <summary>
    /// Date box. Value is a DateTime or null. On leaving, empty text gives null, text the current
    /// culture parses gives that date, and any other text raises ValidationError and then takes
    /// e.NewValue (the previous value unless a handler sets it). Up/Down spin one day after
    /// BeforeSpin; F4 or Alt+Down drops a month calendar down; Enter commits the text.
    /// </summary>
    public class UltraCalendarCombo : EditorTextBox
    {
        public UltraCalendarCombo()
        {
            valor = null;
            KeyActionMappings.Lista.Add(new KeyActionMappingBase(System.Windows.Forms.Keys.Enter, Commit));
        }

        public CalendarInfo CalendarInfo { get; } = new CalendarInfo();
        public CalendarLook CalendarLook { get; } = new CalendarLook();
        public DateButtonsCollection DateButtons { get; } = new DateButtonsCollection();
        public Size MonthDimensions { get; set; } = new Size(1, 1);
        public int NonAutoSizeHeight { get; set; }
        public string NullDateLabel { get; set; } = "";
        public bool SpinButtonsVisible { get; set; }

        public event BeforeSpinEventHandler BeforeSpin;
        public event ValidationErrorEventHandler ValidationError;
        public event BeforeCalendarComboPerformActionEventHandler BeforePerformAction;

        protected override object Converte(object v)
        {
            return v == null || v is DBNull ? null : (object)Convert.ToDateTime(v);
        }

        protected override string Formata(object v)
        {
            return v == null ? NullDateLabel : ((DateTime)v).ToShortDateString();
        }

        protected override void Interpreta(string texto)
        {
            DateTime d;
            if (texto.Trim().Length == 0)
                DefineValor(null);
            else if (DateTime.TryParse(texto, out d))
                DefineValor(d);
            else
            {
                DateValidationErrorEventArgs e = new DateValidationErrorEventArgs { PreviousValue = valor, NewValue = valor };
                if (ValidationError != null) ValidationError(this, e);
                DefineValor(Converte(e.NewValue));
            }
        }

        protected override bool AntesDaAccao()
        {
            BeforeCalendarComboPerformActionEventArgs e = new BeforeCalendarComboPerformActionEventArgs();
            if (BeforePerformAction != null) BeforePerformAction(this, e);
            return !e.Cancel;
        }

        protected override void Spin(int sentido)
        {
            Commit();
            BeforeSpinEventArgs e = new BeforeSpinEventArgs();
            if (BeforeSpin != null) BeforeSpin(this, e);
            if (e.Cancel) return;
            DefineValor(valor == null ? DateTime.Today : ((DateTime)valor).AddDays(sentido));
            SelectAll();
        }

        protected override void DropDown()
        {
            Commit();
            MostraCalendario(valor == null ? DateTime.Today : (DateTime)valor, MonthDimensions, delegate (DateTime d) { Value = d; });
        }
    }
}
