namespace WinJalridorLib
{
    partial class formDocsBinsIns
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDescricao = new System.Windows.Forms.TextBox();
            this.txtObservacoes = new System.Windows.Forms.TextBox();
            this.labelFicheiro = new System.Windows.Forms.Label();
            this.butFicheiro = new System.Windows.Forms.Button();
            this.butGravar = new System.Windows.Forms.Button();
            this.butCancelar = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Descrição :";
            // 
            // txtDescricao
            // 
            this.txtDescricao.Location = new System.Drawing.Point(125, 12);
            this.txtDescricao.MaxLength = 80;
            this.txtDescricao.Name = "txtDescricao";
            this.txtDescricao.Size = new System.Drawing.Size(400, 24);
            this.txtDescricao.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Observações :";
            // 
            // txtObservacoes
            // 
            this.txtObservacoes.Location = new System.Drawing.Point(125, 43);
            this.txtObservacoes.Multiline = true;
            this.txtObservacoes.Name = "txtObservacoes";
            this.txtObservacoes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtObservacoes.Size = new System.Drawing.Size(400, 90);
            this.txtObservacoes.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 17);
            this.label3.TabIndex = 4;
            this.label3.Text = "Ficheiro :";
            // 
            // labelFicheiro
            // 
            this.labelFicheiro.AutoEllipsis = true;
            this.labelFicheiro.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelFicheiro.Location = new System.Drawing.Point(125, 141);
            this.labelFicheiro.Name = "labelFicheiro";
            this.labelFicheiro.Size = new System.Drawing.Size(364, 24);
            this.labelFicheiro.TabIndex = 5;
            this.labelFicheiro.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // butFicheiro
            // 
            this.butFicheiro.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFicheiro.Location = new System.Drawing.Point(495, 141);
            this.butFicheiro.Name = "butFicheiro";
            this.butFicheiro.Size = new System.Drawing.Size(30, 24);
            this.butFicheiro.TabIndex = 6;
            this.butFicheiro.Text = "...";
            UltraToolTipInfo1.ToolTipTextFormatted = "Escolher o ficheiro a guardar";
            this.ultraToolTipManager1.SetUltraToolTip(this.butFicheiro, UltraToolTipInfo1);
            this.butFicheiro.UseVisualStyleBackColor = true;
            this.butFicheiro.Click += new System.EventHandler(this.butFicheiro_Click);
            // 
            // butGravar
            // 
            this.butGravar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butGravar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butGravar.Image = global::WProcDocs.Properties.Resources.Gravar;
            this.butGravar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butGravar.Location = new System.Drawing.Point(321, 176);
            this.butGravar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butGravar.Name = "butGravar";
            this.butGravar.Size = new System.Drawing.Size(99, 57);
            this.butGravar.TabIndex = 7;
            this.butGravar.Text = "&Gravar";
            this.butGravar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo2.ToolTipTextFormatted = "Gravar dados introduzidos";
            this.ultraToolTipManager1.SetUltraToolTip(this.butGravar, UltraToolTipInfo2);
            this.butGravar.UseVisualStyleBackColor = true;
            this.butGravar.Click += new System.EventHandler(this.butGravar_Click);
            // 
            // butCancelar
            // 
            this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancelar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butCancelar.Image = global::WProcDocs.Properties.Resources.Cancelar;
            this.butCancelar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butCancelar.Location = new System.Drawing.Point(426, 176);
            this.butCancelar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butCancelar.Name = "butCancelar";
            this.butCancelar.Size = new System.Drawing.Size(99, 57);
            this.butCancelar.TabIndex = 8;
            this.butCancelar.Text = "&Cancelar";
            this.butCancelar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo3.ToolTipTextFormatted = "Cancelar operação";
            this.ultraToolTipManager1.SetUltraToolTip(this.butCancelar, UltraToolTipInfo3);
            this.butCancelar.UseVisualStyleBackColor = true;
            this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formDocsBinsIns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 245);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDescricao);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtObservacoes);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelFicheiro);
            this.Controls.Add(this.butFicheiro);
            this.Controls.Add(this.butGravar);
            this.Controls.Add(this.butCancelar);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "formDocsBinsIns";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ficheiro";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.formDocsBinsIns_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox txtDescricao;
        public System.Windows.Forms.TextBox txtObservacoes;
        public System.Windows.Forms.Label labelFicheiro;
        private System.Windows.Forms.Button butFicheiro;
        private System.Windows.Forms.Button butGravar;
        private System.Windows.Forms.Button butCancelar;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
    }
}
