/*
 * Modal dialog that asks for a document's delivery date. If no date is given, it defaults to
 * today. It warns, without blocking, when the date is later than a limit date. Both buttons close
 * the dialog by setting DialogResult, and the chosen date stays in the public edatDataEntregue
 * field.
 */
using System;
using System.Windows.Forms;
using WinJalridorLib;

namespace WProcDocs
{
	public class formProcessosDocumentosDataEnt : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button butCancelar;
		private System.Windows.Forms.Button butGravar;
		private System.Windows.Forms.Label label1;
		public WinData edatDataEntregue;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
			this.butCancelar = new System.Windows.Forms.Button();
			this.butGravar = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.edatDataEntregue = new WinJalridorLib.WinData();
			this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.SuspendLayout();
			// 
			// butCancelar
			// 
			this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butCancelar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.butCancelar.Image = WProcDocs.Properties.Resources.Cancelar;
			this.butCancelar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.butCancelar.Location = new System.Drawing.Point( 176, 71 );
			this.butCancelar.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.butCancelar.Name = "butCancelar";
			this.butCancelar.Size = new System.Drawing.Size( 99, 57 );
			this.butCancelar.TabIndex = 3;
			this.butCancelar.Text = "&Cancelar";
			this.butCancelar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			ultraToolTipInfo1.ToolTipTextFormatted = "Cancelar operação";
			this.ultraToolTipManager1.SetUltraToolTip( this.butCancelar, ultraToolTipInfo1 );
			this.butCancelar.UseVisualStyleBackColor = true;
			this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
			// 
			// butGravar
			// 
			this.butGravar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butGravar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.butGravar.Image = WProcDocs.Properties.Resources.Gravar;
			this.butGravar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.butGravar.Location = new System.Drawing.Point( 71, 71 );
			this.butGravar.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.butGravar.Name = "butGravar";
			this.butGravar.Size = new System.Drawing.Size( 99, 57 );
			this.butGravar.TabIndex = 2;
			this.butGravar.Text = "&Gravar";
			this.butGravar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			ultraToolTipInfo2.ToolTipTextFormatted = "Gravar dados introduzidos";
			this.ultraToolTipManager1.SetUltraToolTip( this.butGravar, ultraToolTipInfo2 );
			this.butGravar.UseVisualStyleBackColor = true;
			this.butGravar.Click += new System.EventHandler(this.butGravar_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 12, 9 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 121, 17 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Data Entregue :";
			// 
			// edatDataEntregue
			// 
			this.edatDataEntregue.Conteudo = new System.DateTime( 2008, 4, 11, 0, 0, 0, 0 );
			this.edatDataEntregue.ConteudoAMD = "2008-04-11";
			this.edatDataEntregue.Location = new System.Drawing.Point( 140, 9 );
			this.edatDataEntregue.Margin = new System.Windows.Forms.Padding( 4 );
			this.edatDataEntregue.MaximumSize = new System.Drawing.Size( 173, 27 );
			this.edatDataEntregue.Name = "edatDataEntregue";
			this.edatDataEntregue.ReadOnly = false;
			this.edatDataEntregue.Size = new System.Drawing.Size( 135, 23 );
			this.edatDataEntregue.TabIndex = 1;
			// 
			// ultraToolTipManager1
			// 
			this.ultraToolTipManager1.ContainingControl = this;
			// 
			// formProcessosDocumentosDataEnt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 284, 140 );
			this.ControlBox = false;
			this.Controls.Add( this.edatDataEntregue );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.butCancelar );
			this.Controls.Add( this.butGravar );
			this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.Name = "formProcessosDocumentosDataEnt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data de Entrega do Documento";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.formProcessosDocumentosDataEnt_KeyPress);
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		private string m_datalimite = "";
		public formProcessosDocumentosDataEnt( string DataEntregue, string datalimite )
		{
			InitializeComponent();
			MainMod.SetIcon( this );
			// A blank input is replaced by today's date in yyyy-MM-dd, the layout ConteudoAMD
			// uses.
			if ( DataEntregue.Trim().Length == 0 )
				DataEntregue = System.DateTime.Now.ToString( "yyyy-MM-dd" );
			m_datalimite = WinJalridorLib.Efun.PData( datalimite );
			edatDataEntregue.ConteudoAMD = DataEntregue;
		}
		
		private void butCancelar_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void butGravar_Click(object sender, System.EventArgs e)
		{
			if ( m_datalimite.Trim().Length > 0 )
			{
				// Plain string comparison orders dates correctly only if both values are
				// year-month-day, e.g. "2008-05-02" > "2008-04-30".
				if ( String.Compare( edatDataEntregue.ConteudoAMD, m_datalimite ) > 0 )
					WinJalridorLib.Efun.AlertB( "Data superior à data limite de entrega!", "Atenção", "warn", "OK" );
			}
			// Reached after the warning too, so a late date is still accepted.
			DialogResult = DialogResult.OK;
		}

		private void formProcessosDocumentosDataEnt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char tecla = e.KeyChar;
			// The key goes by reference so ControlEnter can replace it, and the possibly changed
			// key is written back.
			e.Handled = WinJalridorLib.Efun.ControlEnter( this, ref tecla );
			e.KeyChar = tecla;
		}
	}
}
