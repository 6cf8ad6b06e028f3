/*
 * Wraps one calendar combo in a user control that exposes its date either as a DateTime or as a
 * "yyyy-MM-dd" string, and raises onValueChanged whenever the combo's value changes. The
 * constructor colours today's date in the dropdown and removes the combo's Enter key mappings.
 * When typed text fails to parse, the ValidationError handler reads it as shorthand: "*n", "+n",
 * "-n", "--", or a run of day, month and year digits. Any part that is missing is taken from
 * today's date. Spinning an empty control sets it to the current moment instead of stepping.
 */
using System;

namespace WinJalridorLib {
	/// <summary>
	/// Summary description for WinData.
	/// </summary>
	public class WinData : System.Windows.Forms.UserControl {
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo edatData;

		/// <summary>
		/// Disposes the designer's component container only on an explicit Dispose, not from a
		/// finalizer, then lets the base control release itself and its children.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.edatData = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            ((System.ComponentModel.ISupportInitialize)(this.edatData)).BeginInit();
            this.SuspendLayout();
            // 
            // edatData
            // 
            appearance2.FontData.Name = "default";
            this.edatData.Appearance = appearance2;
            this.edatData.BackColor = System.Drawing.SystemColors.Window;
            dateButton2.Caption = "Hoje";
            dateButton2.Date = new System.DateTime(2007, 10, 1, 0, 0, 0, 0);
            this.edatData.DateButtons.Add(dateButton2);
            this.edatData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edatData.Location = new System.Drawing.Point(0, 0);
            this.edatData.Name = "edatData";
            this.edatData.NonAutoSizeHeight = 19;
            this.edatData.NullDateLabel = "";
            this.edatData.Size = new System.Drawing.Size(116, 22);
            this.edatData.SpinButtonsVisible = true;
            this.edatData.TabIndex = 0;
            this.edatData.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.edatData.Validating += new System.ComponentModel.CancelEventHandler(this.edatData_Validating);
            this.edatData.BeforeSpin += new Infragistics.Win.UltraWinSchedule.BeforeSpinEventHandler(this.edatData_BeforeSpin);
            this.edatData.Enter += new System.EventHandler(this.edatData_Enter);
            this.edatData.ValidationError += new Infragistics.Win.UltraWinSchedule.ValidationErrorEventHandler(this.edatData_ValidationError);
            this.edatData.ValueChanged += new System.EventHandler(this.edatData_ValueChanged);
            this.edatData.BeforePerformAction += new Infragistics.Win.UltraWinSchedule.BeforeCalendarComboPerformActionEventHandler(this.edatData_BeforePerformAction);
            // 
            // WinData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edatData);
            this.MaximumSize = new System.Drawing.Size(130, 22);
            this.Name = "WinData";
            this.Size = new System.Drawing.Size(116, 22);
            ((System.ComponentModel.ISupportInitialize)(this.edatData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Raised from edatData_ValueChanged with this control as the sole argument.
		/// </summary>
		public event WinDataValueChangeEventHandler onValueChanged;

		/// <summary>
		/// InitializeComponent must run first because it creates edatData, which the following
		/// lines use.
		/// </summary>
		public WinData() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Definição das cores de destaque do dia atual.
			this.edatData.CalendarLook.TodayAppearance.BackColor = System.Drawing.Color.Red;
			this.edatData.CalendarLook.TodayAppearance.ForeColor = System.Drawing.Color.Black;

			// Remoção das teclas de atalho do controle de calendario.
			this.RemoveKeys();
		}

		public bool ReadOnly {
			get {
				return this.edatData.ReadOnly;
			}
			set {
				this.edatData.ReadOnly = value;
			}
		}

		/// <summary>
		/// Size takes width before height, so horizontal gives the month columns and vertical the
		/// rows: SetNumMeses(2, 3) shows three months across and two down.
		/// </summary>
		public void SetNumMeses(int vertical, int horizontal) {
			this.edatData.MonthDimensions = new System.Drawing.Size(horizontal, vertical);
		}

		/// <summary>
		/// The getter returns "" both for a null value and for a value that is not a DateTime.
		/// </summary>
		public string ConteudoAMD {
			get {
                if (edatData.Value == null) return "";
                try {
                    return ((System.DateTime)edatData.Value).ToString("yyyy-MM-dd");
                } catch {
                    return "";
                }
			}
			set {
                // Only a 10-character string is parsed, by fixed positions: chars 0–3 for the
                // year, 5–6 for the month and 8–9 for the day, so the separators at 4 and 7 are
                // never checked. Any other length clears the value to null.
                if (value.Length == 10) {
                    int a = Convert.ToInt32(value.Substring(0, 4));
                    int m = Convert.ToInt32(value.Substring(5, 2));
                    int d = Convert.ToInt32(value.Substring(8, 2));
                    edatData.Value = new System.DateTime(a, m, d);
                } else {
                    edatData.Value = null;
                }
            }
		}

		/// <summary>
		/// When the value cannot be unboxed to a DateTime, for example when it is null, the getter
		/// returns default(DateTime) instead of throwing.
		/// </summary>
		public System.DateTime Conteudo {
			get {
                try {
                    return (DateTime)this.edatData.Value;
                } catch {
                    return new DateTime();
                }
            }
			set {
                this.edatData.Value = value;
            }
		}
        private void edatData_ValueChanged(object sender, EventArgs e) {
			if (this.onValueChanged != null) {
				this.onValueChanged(this);
			}
		}

		/// <summary>
		/// Selecting all text on entry lets typing replace the whole date.
		/// </summary>
		private void edatData_Enter(object sender, EventArgs e) {
            this.edatData.SelectAll();
		}

		private void edatData_ValidationError(object sender, Infragistics.Win.UltraWinSchedule.DateValidationErrorEventArgs e) {
			int ano   = DateTime.Now.Year;
            int mes   = DateTime.Now.Month;
            int dia   = DateTime.Now.Day;

			// Utilização de método "normal" para detectar se a data é válida.
            try {
                // Text that Convert.ToDateTime accepts leaves e.NewValue untouched, so the combo's
                // own handling stands.
                Convert.ToDateTime(this.edatData.Text);
            } catch {
                string dta = this.edatData.Text;
                int soma   = 0;

                // With n greater than 0, stepping back one day first makes "*1" land on the 1st
                // and "*15" on the 15th of the current month. Larger n rolls into later months.
                // Zero or non-numeric input gives the 1st.
                if (dta.StartsWith("*")) {		// Dias para trás do primeiro dia do mês.
                    dta = dta.Substring(1);
                    int.TryParse(dta, out soma);
                    System.DateTime dtInt = new DateTime(ano, mes, 1);
                    if (soma > 0) {
                        dtInt = dtInt.AddDays(-1);
                    }
                    dtInt = dtInt.AddDays(soma);
                    e.NewValue = dtInt;
                } else if (dta.StartsWith("+")) {		// Dias para frente a partir do dia atual.
                    dta = dta.Substring(1);
                    int.TryParse(dta, out soma);
                    System.DateTime dtInt = new DateTime(ano, mes, dia);
                    dtInt = dtInt.AddDays(soma);
                    e.NewValue = dtInt;
                } else if (dta.StartsWith("-") && dta != "--") {		// Dias para trás a partir do dia atual.
                    dta = dta.Substring(1);
                    int.TryParse(dta, out soma);
                    System.DateTime dtInt = new DateTime(ano, mes, dia);
                    dtInt = dtInt.AddDays(soma * -1);
                    e.NewValue = dtInt;
                } else if (dta == "--") {
                    // Unlike the other shorthands, this keeps the current time of day.
                    e.NewValue = System.DateTime.Now;
                } else {
                    // Digits are read as ddMMyyyy, falling back to shorter pieces when the text is
                    // short. "0503" gives day 5 and month 3 in the current year, and "05032" gives
                    // year 2.
                    int dtDia = 0, dtMes = 0, dtAno = 0;
                    string tdia = dia.ToString();
                    string tmes = mes.ToString();
                    string tano = ano.ToString();

                    try {
                        tdia = dta.Substring(0, 2);
                    } catch {
                        try {
                            tdia = dta.Substring(0, 1);
                        } catch {
                        }
                    }

                    try {
                        tmes = dta.Substring(2, 2);
                    } catch {
                        try {
                            tmes = dta.Substring(2, 1);
                        } catch {
                        }
                    }

                    try {
                        tano = dta.Substring(4, 4);
                    } catch {
                        try {
                            tano = dta.Substring(4, 3);
                        } catch {
                            try {
                                tano = dta.Substring(4, 2);
                            } catch {
                                try {
                                    tano = dta.Substring(4, 1);
                                } catch {
                                }
                            }
                        }
                    }

                    int.TryParse(tdia, out dtDia);
                    int.TryParse(tmes, out dtMes);
                    int.TryParse(tano, out dtAno);
                    // Years under 50 move into the 2000s, so 2 becomes 2002; other years below the
                    // calendar's minimum year are raised to it.
                    if (dtAno < 50) {
                        dtAno += 2000;
                    } else if (dtAno < this.edatData.CalendarInfo.MinDate.Year) {
                        dtAno = this.edatData.CalendarInfo.MinDate.Year;
                    }

                    // Starts from today, then applies the typed day, then the month, then the
                    // year. Each step is kept only if it forms a valid date, so an invalid year
                    // still leaves the new day and month.
                    System.DateTime newDate = new System.DateTime(ano, mes, dia);
                    try {
                        newDate = new DateTime(ano, mes, dtDia);
                    } catch {
                    }
                    try {
                        newDate = new DateTime(ano, dtMes, dtDia);
                    } catch {
                    }
                    try {
                        newDate = new DateTime(dtAno, dtMes, dtDia);
                    } catch {
                    }
                    try {
                        e.NewValue = newDate;
                    } catch {
                        // If the combo rejects the assignment, the value from before the edit is
                        // restored.
                        e.NewValue = e.PreviousValue;
                    }
                }
            }
		}

		private void edatData_BeforePerformAction(object sender, Infragistics.Win.UltraWinSchedule.BeforeCalendarComboPerformActionEventArgs e) {
		}

		private void edatData_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
		}

		/// <summary>
		/// Removes the mappings bound to Enter so that the key no longer triggers a combo action.
		/// </summary>
		private void RemoveKeys() {
			// Remover a tecla "Enter"
			foreach (Infragistics.Win.KeyActionMappingBase item in this.edatData.KeyActionMappings) {
				if (item.KeyCode == System.Windows.Forms.Keys.Enter) {
                    this.edatData.KeyActionMappings.Remove(item);
				}
            }
		}

        private void edatData_BeforeSpin(object sender, Infragistics.Win.UltraWinSchedule.BeforeSpinEventArgs e) {
            // An empty control cannot step, so the spin is cancelled and the control is filled
            // with the current date and time.
            if (this.ConteudoAMD.Length == 0) {
                e.Cancel = true;
                this.edatData.Value = System.DateTime.Now;
            }
        }
    }
}
