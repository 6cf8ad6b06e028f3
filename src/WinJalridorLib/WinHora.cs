/*
 * A time-entry control that fills itself with a single date-time editor and shows only hours and
 * minutes, or also seconds. Set_Segundos_Setinhas sets the m_seg flag and the input mask together,
 * and the Hora property reads that flag to pick its output format. The editor's calendar dropdown
 * is blocked, its text is selected on entry, and a three-character entry is completed with "00"
 * when editing ends.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinEditors;

namespace WinJalridorLib
{
	/// <summary>
	/// Descrição resumida de WinHora.
	/// </summary>
	public class WinHora : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor edatData;
        
        /// <summary>
        /// Starts false, so Hora returns "HH:mm" until Set_Segundos_Setinhas(true, ...) is called.
        /// </summary>
        private bool m_seg;

        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Método necessário para suporte do Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.edatData = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            ((System.ComponentModel.ISupportInitialize)(this.edatData)).BeginInit();
            this.SuspendLayout();
            // 
            // edatData
            // 
            appearance1.BorderColor = System.Drawing.Color.Black;
            this.edatData.Appearance = appearance1;
            this.edatData.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.edatData.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.edatData.DateTime = new System.DateTime(2007, 1, 18, 0, 0, 0, 0);
            this.edatData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edatData.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.edatData.Location = new System.Drawing.Point(0, 0);
            this.edatData.MaskInput = "{LOC}hh:mm";
            this.edatData.Name = "edatData";
            this.edatData.PromptChar = ' ';
            this.edatData.Size = new System.Drawing.Size(94, 19);
            this.edatData.SpinWrap = true;
            this.edatData.TabIndex = 0;
            this.edatData.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.edatData.Value = new System.DateTime(2007, 1, 18, 0, 0, 0, 0);
            this.edatData.Validating += new System.ComponentModel.CancelEventHandler(this.edatData_Validating);
            this.edatData.Enter += new System.EventHandler(this.edatData_Enter);
            this.edatData.BeforeExitEditMode += new Infragistics.Win.BeforeExitEditModeEventHandler(this.edatData_BeforeExitEditMode);
            this.edatData.TextChanged += new System.EventHandler(this.edatData_TextChanged);
            this.edatData.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.edatData_BeforeDropDown);
            this.edatData.Leave += new System.EventHandler(this.edatData_Leave);
            // 
            // WinHora
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edatData);
            this.Name = "WinHora";
            this.Size = new System.Drawing.Size(94, 21);
            ((System.ComponentModel.ISupportInitialize)(this.edatData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		public WinHora()
		{
			// A chamada é necessária para o Windows.Forms Designer.
			InitializeComponent();
		}

        [Category("Appearance")]
        [Description("Impede a digitação ambos dentro do campo")]
        public bool ReadOnly
        {
            get { return this.edatData.ReadOnly; }
            set { this.edatData.ReadOnly = value; }
        }

        [Category("Appearance"), Description("String contendo a hora")]
        public string Hora
        {
            get {

            // An empty editor yields an empty string rather than a cast failure.
            if (this.edatData.Value == null)
                return "";

                DateTime dt = (DateTime) this.edatData.Value;

                if( m_seg )
                    return dt.ToString("HH:mm:ss");
                else
                    return dt.ToString("HH:mm");
            }
            set { this.edatData.Value = value; }
        }

     

        /// <summary>
        /// Keeps m_seg and the mask in step, so the editor shows seconds exactly when Hora returns
        /// them.
        /// </summary>
        public void Set_Segundos_Setinhas(bool segundos, bool setinhas)
        {
            if( setinhas )
                this.edatData.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            else
                this.edatData.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;

            m_seg = segundos;

            if (segundos)
                this.edatData.MaskInput = "{LOC}HH:mm:ss";
            else
                this.edatData.MaskInput = "{LOC}HH:mm";

        }

        /// <summary>
        /// Selecting all on entry lets typing replace the whole time.
        /// </summary>
        private void edatData_Enter(object sender, System.EventArgs e)
        {
            this.edatData.SelectAll();
        }

        private void edatData_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void edatData_Leave(object sender, System.EventArgs e)
        {
        }

        private void edatData_TextChanged(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// Cancelling here stops the calendar from ever opening.
        /// </summary>
        private void edatData_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// On leaving edit mode, a trimmed text of three characters, such as "12:", becomes "12:00"
        /// and is assigned back as the value.
        /// </summary>
        private void edatData_BeforeExitEditMode(object sender, Infragistics.Win.BeforeExitEditModeEventArgs e)
        {
            string s = this.edatData.Editor.CurrentEditText.Trim();

            if (s.Length == 3)
            {
                s = string.Format("{0}00",s);
                this.edatData.Value = s;

            }
        }

    }
}
