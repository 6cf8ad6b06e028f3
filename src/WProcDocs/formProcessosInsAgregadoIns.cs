/*
 * Collects one household member's name, kinship code, profession code, salary and notes in a modal
 * dialog, and saves nothing itself; the caller reads the public controls after an OK result. The
 * kinship and profession codes are each passed to Pesquisas three ways: on Load for the codes
 * received, when the box is left (Validating), and from the search button, which passes true.
 * Gravar sets DialogResult to OK only when name and kinship are not blank, and Cancelar sets
 * Cancel; either value closes the modal dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WProcDocs
{
    /// <summary>
    /// Dialog for one household member of a process. Nothing is saved here: formProcessosIns
    /// reads the public fields after OK.
    /// </summary>
    public class formProcessosInsAgregadoIns : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butCancelar;
        private System.Windows.Forms.Button butGravar;
        private System.Windows.Forms.Button butParentesco;
        private System.Windows.Forms.Button butProfissao;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox txtNome;
        public System.Windows.Forms.TextBox txtParentesco;
        public System.Windows.Forms.Label labelParentesco;
        public System.Windows.Forms.TextBox txtProfissao;
        public System.Windows.Forms.Label labelProfissao;
        public System.Windows.Forms.TextBox txtObservacoes;
        public WinJalridorLib.WinValor valVencimento;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            this.butCancelar = new System.Windows.Forms.Button();
            this.butGravar = new System.Windows.Forms.Button();
            this.butParentesco = new System.Windows.Forms.Button();
            this.butProfissao = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.txtParentesco = new System.Windows.Forms.TextBox();
            this.labelParentesco = new System.Windows.Forms.Label();
            this.txtProfissao = new System.Windows.Forms.TextBox();
            this.labelProfissao = new System.Windows.Forms.Label();
            this.txtObservacoes = new System.Windows.Forms.TextBox();
            this.valVencimento = new WinJalridorLib.WinValor();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Nome :";
            // 
            // txtNome
            // 
            this.txtNome.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNome.Location = new System.Drawing.Point(130, 12);
            this.txtNome.MaxLength = 80;
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(420, 24);
            this.txtNome.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Parentesco :";
            // 
            // txtParentesco
            // 
            this.txtParentesco.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtParentesco.Location = new System.Drawing.Point(130, 42);
            this.txtParentesco.Name = "txtParentesco";
            this.txtParentesco.Size = new System.Drawing.Size(73, 24);
            this.txtParentesco.TabIndex = 3;
            this.txtParentesco.Validating += new System.ComponentModel.CancelEventHandler(this.txtParentesco_Validating);
            // 
            // butParentesco
            // 
            this.butParentesco.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butParentesco.Image = global::WProcDocs.Properties.Resources.procuratab161;
            this.butParentesco.Location = new System.Drawing.Point(202, 42);
            this.butParentesco.Name = "butParentesco";
            this.butParentesco.Size = new System.Drawing.Size(40, 24);
            this.butParentesco.TabIndex = 4;
            this.butParentesco.TabStop = false;
            ultraToolTipInfo1.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
            this.ultraToolTipManager1.SetUltraToolTip(this.butParentesco, ultraToolTipInfo1);
            this.butParentesco.UseVisualStyleBackColor = true;
            this.butParentesco.Click += new System.EventHandler(this.butParentesco_Click);
            // 
            // labelParentesco
            // 
            this.labelParentesco.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelParentesco.Location = new System.Drawing.Point(248, 42);
            this.labelParentesco.Name = "labelParentesco";
            this.labelParentesco.Size = new System.Drawing.Size(302, 24);
            this.labelParentesco.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Name = "label3";
            this.label3.TabIndex = 6;
            this.label3.Text = "Profissão :";
            // 
            // txtProfissao
            // 
            this.txtProfissao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProfissao.Location = new System.Drawing.Point(130, 72);
            this.txtProfissao.Name = "txtProfissao";
            this.txtProfissao.Size = new System.Drawing.Size(73, 24);
            this.txtProfissao.TabIndex = 7;
            this.txtProfissao.Validating += new System.ComponentModel.CancelEventHandler(this.txtProfissao_Validating);
            // 
            // butProfissao
            // 
            this.butProfissao.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butProfissao.Image = global::WProcDocs.Properties.Resources.procuratab161;
            this.butProfissao.Location = new System.Drawing.Point(202, 72);
            this.butProfissao.Name = "butProfissao";
            this.butProfissao.Size = new System.Drawing.Size(40, 24);
            this.butProfissao.TabIndex = 8;
            this.butProfissao.TabStop = false;
            ultraToolTipInfo2.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
            this.ultraToolTipManager1.SetUltraToolTip(this.butProfissao, ultraToolTipInfo2);
            this.butProfissao.UseVisualStyleBackColor = true;
            this.butProfissao.Click += new System.EventHandler(this.butProfissao_Click);
            // 
            // labelProfissao
            // 
            this.labelProfissao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelProfissao.Location = new System.Drawing.Point(248, 72);
            this.labelProfissao.Name = "labelProfissao";
            this.labelProfissao.Size = new System.Drawing.Size(302, 24);
            this.labelProfissao.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 105);
            this.label4.Name = "label4";
            this.label4.TabIndex = 10;
            this.label4.Text = "Vencimento :";
            // 
            // valVencimento
            // 
            this.valVencimento.Location = new System.Drawing.Point(130, 102);
            this.valVencimento.Name = "valVencimento";
            this.valVencimento.Size = new System.Drawing.Size(140, 24);
            this.valVencimento.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 135);
            this.label5.Name = "label5";
            this.label5.TabIndex = 12;
            this.label5.Text = "Observações :";
            // 
            // txtObservacoes
            // 
            this.txtObservacoes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObservacoes.Location = new System.Drawing.Point(130, 132);
            this.txtObservacoes.Multiline = true;
            this.txtObservacoes.Name = "txtObservacoes";
            this.txtObservacoes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtObservacoes.Size = new System.Drawing.Size(420, 60);
            this.txtObservacoes.TabIndex = 13;
            // 
            // butGravar
            // 
            this.butGravar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butGravar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butGravar.Image = global::WProcDocs.Properties.Resources.Gravar;
            this.butGravar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butGravar.Location = new System.Drawing.Point(346, 204);
            this.butGravar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butGravar.Name = "butGravar";
            this.butGravar.Size = new System.Drawing.Size(99, 57);
            this.butGravar.TabIndex = 14;
            this.butGravar.Text = "&Gravar";
            this.butGravar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo3.ToolTipTextFormatted = "Gravar dados introduzidos";
            this.ultraToolTipManager1.SetUltraToolTip(this.butGravar, ultraToolTipInfo3);
            this.butGravar.UseVisualStyleBackColor = true;
            this.butGravar.Click += new System.EventHandler(this.butGravar_Click);
            // 
            // butCancelar
            // 
            this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancelar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butCancelar.Image = global::WProcDocs.Properties.Resources.Cancelar;
            this.butCancelar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butCancelar.Location = new System.Drawing.Point(451, 204);
            this.butCancelar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butCancelar.Name = "butCancelar";
            this.butCancelar.Size = new System.Drawing.Size(99, 57);
            this.butCancelar.TabIndex = 15;
            this.butCancelar.Text = "&Cancelar";
            this.butCancelar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo4.ToolTipTextFormatted = "Cancelar operação";
            this.ultraToolTipManager1.SetUltraToolTip(this.butCancelar, ultraToolTipInfo4);
            this.butCancelar.UseVisualStyleBackColor = true;
            this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formProcessosInsAgregadoIns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(562, 272);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNome);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtParentesco);
            this.Controls.Add(this.butParentesco);
            this.Controls.Add(this.labelParentesco);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtProfissao);
            this.Controls.Add(this.butProfissao);
            this.Controls.Add(this.labelProfissao);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.valVencimento);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtObservacoes);
            this.Controls.Add(this.butGravar);
            this.Controls.Add(this.butCancelar);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "formProcessosInsAgregadoIns";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Agregado";
            this.Load += new System.EventHandler(this.formProcessosInsAgregadoIns_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.formProcessosInsAgregadoIns_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// modo is "N" for a new member or "A" to change one; the other values fill the fields.
        /// </summary>
        public formProcessosInsAgregadoIns(string modo, string nome, string parentesco, string observacoes, string profissao, double vencimento)
        {
            InitializeComponent();
            MainMod.SetIcon(this);
            txtNome.Text = nome;
            txtParentesco.Text = parentesco;
            txtObservacoes.Text = observacoes;
            txtProfissao.Text = profissao;
            // Setting the decimals also sets the value to the minimum, so the value comes after.
            valVencimento.Set_Decimais_Min_Max_UpDown(2, 0.0, 9999999.99, false);
            valVencimento.Valor = vencimento;
        }

        private void formProcessosInsAgregadoIns_Load(object sender, EventArgs e)
        {
            // Fills the description labels from the codes received.
            Pesquisas.PesquisaParentescos(txtParentesco, labelParentesco, false, "");
            Pesquisas.PesquisaProfissoes(txtProfissao, labelProfissao, false, "");
        }

        private void formProcessosInsAgregadoIns_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is on, so keys typed in any field arrive here first. Efun.ControlEnter
            // gets the character by ref and may replace it, and its return decides whether the key
            // is marked handled.
            char tecla = e.KeyChar;
            e.Handled = WinJalridorLib.Efun.ControlEnter(this, ref tecla);
            e.KeyChar = tecla;
        }

        private void butParentesco_Click(object sender, EventArgs e)
        {
            // Passing true is the only difference from the Load and Validating calls; all of them
            // work on txtParentesco and labelParentesco.
            Pesquisas.PesquisaParentescos(txtParentesco, labelParentesco, true, "");
        }

        private void txtParentesco_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // e.Cancel is never set here, so focus may leave the box whatever the lookup finds.
            Pesquisas.PesquisaParentescos(txtParentesco, labelParentesco, false, "");
        }

        private void butProfissao_Click(object sender, EventArgs e)
        {
            Pesquisas.PesquisaProfissoes(txtProfissao, labelProfissao, true, "");
        }

        private void txtProfissao_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Pesquisas.PesquisaProfissoes(txtProfissao, labelProfissao, false, "");
        }

        private void butGravar_Click(object sender, EventArgs e)
        {
            // Trim is used only for this test: a name of only spaces is refused, but a name with
            // outer spaces is kept as typed for the caller.
            if (txtNome.Text.Trim().Length == 0)
            {
                WinJalridorLib.Efun.AlertB("O nome não pode ser vazio!", "Atenção", "error", "OK", SystemColors.ControlText, SystemColors.Control);
                txtNome.Focus();
                return;
            }
            // The kinship code is checked only for blank, not against the lookup. Profession,
            // salary and notes may stay empty.
            if (txtParentesco.Text.Trim().Length == 0)
            {
                WinJalridorLib.Efun.AlertB("O parentesco não pode ser vazio!", "Atenção", "error", "OK", SystemColors.ControlText, SystemColors.Control);
                txtParentesco.Focus();
                return;
            }
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        private void butCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
