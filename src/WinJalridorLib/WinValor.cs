/*
 * Wraps an UltraNumericEditor in a UserControl that can be switched between decimal and integer
 * input, with optional limits and spin buttons. The constructor wires validation and applies an
 * integer default. Set_Decimais_Min_Max_UpDown changes the mask, the numeric type and the limits
 * later. Every change to the editor's value is passed on to onValueChanged subscribers, with this
 * control as the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Text;
using FenraLinLib;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

namespace WinJalridorLib
{
    public class WinValor : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor evalValor;
        /// <summary>
        /// Raised on every editor value change, including those caused by Valor, by setting a
        /// minimum, or by the restore after a validation error.
        /// </summary>
        public event WinValorValueChangeEventHandler onValueChanged;


        public WinValor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            evalValor.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(evalValor_ValidationError);
            // Default is integer input with min 0, max 9999999 and no spin buttons; setting the
            // minimum also sets Value to 0.
            Set_Decimais_Min_Max_UpDown(0, 0, 9999999, false);
        }

        /// <summary>
        /// An invalid entry is replaced by the editor's last valid value instead of being left in
        /// the field.
        /// </summary>
        private void evalValor_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            evalValor.Value = e.LastValidValue;
        }

        /// <summary>
        /// Get and set go straight to the editor's Value with no conversion here.
        /// </summary>
        public object Valor
        {
            get
            {
                return evalValor.Value;
            }
            set
            {
                evalValor.Value = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return evalValor.ReadOnly;
            }
            set
            {
                evalValor.ReadOnly = value;
            }
        }

        /// <summary>
        /// When decimais is above zero the editor uses Double and appends that many decimal places
        /// to the mask. For example, 2 gives "{LOC}nnn,nnn,nnn.nn". Otherwise it uses Integer with
        /// mask "-nnnnnnn". A null minimo or maximo leaves that limit as it was.
        /// </summary>
        public void Set_Decimais_Min_Max_UpDown(int decimais, object minimo, object maximo, bool updown)
        {
            if (decimais > 0)
            {
                evalValor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
                StringBuilder mascara = new StringBuilder("{LOC}nnn,nnn,nnn.");
                mascara.Append('n', decimais); // Indica o número de números depois da vírgula
                evalValor.MaskInput = mascara.ToString();
            }
            else
            {
                evalValor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Integer;
                // The mask allows a minus sign and seven digits, which fits the default maximum
                // 9999999.
                evalValor.MaskInput = "-nnnnnnn";
            }

            if (minimo != null)
            {
                evalValor.MinValue = minimo;
                // Setting a minimum also resets the current value to it, so any entered value is
                // overwritten and onValueChanged fires.
                evalValor.Value = minimo;
            }

            if (maximo != null)
            {
                evalValor.MaxValue = maximo;
            }

            // Spin buttons are either always shown or never shown.
            if (updown)
            {
                evalValor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            }
            else
            {
                evalValor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.evalValor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            ((System.ComponentModel.ISupportInitialize)(this.evalValor)).BeginInit();
            this.SuspendLayout();
            // 
            // evalValor
            // 
            appearance1.BorderColor = System.Drawing.Color.Black;
            this.evalValor.Appearance = appearance1;
            this.evalValor.AutoSize = false;
            this.evalValor.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.evalValor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.evalValor.Location = new System.Drawing.Point(0, 0);
            this.evalValor.Name = "evalValor";
            this.evalValor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.evalValor.PromptChar = ' ';
            this.evalValor.Size = new System.Drawing.Size(88, 19);
            this.evalValor.TabIndex = 0;
            this.evalValor.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
            this.evalValor.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.evalValor.Enter += new System.EventHandler(this.evalValor_Enter);
            this.evalValor.ValueChanged += new System.EventHandler(this.evalValor_ValueChanged);
            // 
            // WinValor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.evalValor);
            this.Name = "WinValor";
            this.Size = new System.Drawing.Size(88, 19);
            ((System.ComponentModel.ISupportInitialize)(this.evalValor)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void evalValor_Enter(object sender, System.EventArgs e)
        {
            // Selecting everything on entry lets typing replace the whole value.
            evalValor.SelectAll();
        }

        private void evalValor_ValueChanged(object sender, System.EventArgs e)
        {
            // The check is needed because the event may have no subscribers.
            if (onValueChanged != null)
            {
                onValueChanged(this);
            }
        }

    }
}
