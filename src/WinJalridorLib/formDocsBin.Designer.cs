#pragma warning disable 1591

namespace WinJalridorLib
{
    partial class formDocsBin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo5 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo6 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo7 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            this.labelTitulo = new System.Windows.Forms.Label();
            this.butExtrair = new System.Windows.Forms.Button();
            this.butAlterar = new System.Windows.Forms.Button();
            this.butFechar = new System.Windows.Forms.Button();
            this.butEliminar = new System.Windows.Forms.Button();
            this.butRefresh = new System.Windows.Forms.Button();
            this.butVer = new System.Windows.Forms.Button();
            this.butAdicionar = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gridDocumentos = new WinJalridorLib.WinGrid();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // labelTitulo
            // 
            this.labelTitulo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitulo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelTitulo.Location = new System.Drawing.Point(0, 0);
            this.labelTitulo.Name = "labelTitulo";
            this.labelTitulo.Size = new System.Drawing.Size(617, 43);
            this.labelTitulo.TabIndex = 0;
            this.labelTitulo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // butExtrair
            // 
            this.butExtrair.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butExtrair.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butExtrair.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butExtrair.Image = global::WProcDocs.Properties.Resources.extrair;
            this.butExtrair.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butExtrair.Location = new System.Drawing.Point(252, 281);
            this.butExtrair.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butExtrair.Name = "butExtrair";
            this.butExtrair.Size = new System.Drawing.Size(75, 57);
            this.butExtrair.TabIndex = 5;
            this.butExtrair.Text = "E&xtrair";
            this.butExtrair.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo1.ToolTipTextFormatted = "Extrair o ficheiro seleccionado na lista para gravar no disco do seu computador";
            this.ultraToolTipManager1.SetUltraToolTip(this.butExtrair, UltraToolTipInfo1);
            this.butExtrair.UseVisualStyleBackColor = true;
            this.butExtrair.Click += new System.EventHandler(this.butExtrair_Click);
            // 
            // butAlterar
            // 
            this.butAlterar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butAlterar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAlterar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butAlterar.Image = global::WProcDocs.Properties.Resources.alterar;
            this.butAlterar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butAlterar.Location = new System.Drawing.Point(90, 281);
            this.butAlterar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butAlterar.Name = "butAlterar";
            this.butAlterar.Size = new System.Drawing.Size(75, 57);
            this.butAlterar.TabIndex = 3;
            this.butAlterar.Text = "A&lterar";
            this.butAlterar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo2.ToolTipTextFormatted = "Alterar ficheiro seleccionado na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butAlterar, UltraToolTipInfo2);
            this.butAlterar.UseVisualStyleBackColor = true;
            this.butAlterar.Click += new System.EventHandler(this.butAlterar_Click);
            // 
            // butFechar
            // 
            this.butFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFechar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butFechar.Image = global::WProcDocs.Properties.Resources.Fechar1;
            this.butFechar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butFechar.Location = new System.Drawing.Point(534, 281);
            this.butFechar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butFechar.Name = "butFechar";
            this.butFechar.Size = new System.Drawing.Size(75, 57);
            this.butFechar.TabIndex = 8;
            this.butFechar.Text = "&Fechar";
            this.butFechar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo3.ToolTipTextFormatted = "Sair desta opção";
            this.ultraToolTipManager1.SetUltraToolTip(this.butFechar, UltraToolTipInfo3);
            this.butFechar.UseVisualStyleBackColor = true;
            this.butFechar.Click += new System.EventHandler(this.butFechar_Click);
            // 
            // butEliminar
            // 
            this.butEliminar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butEliminar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butEliminar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butEliminar.Image = global::WProcDocs.Properties.Resources.Eliminar;
            this.butEliminar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butEliminar.Location = new System.Drawing.Point(414, 281);
            this.butEliminar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butEliminar.Name = "butEliminar";
            this.butEliminar.Size = new System.Drawing.Size(75, 57);
            this.butEliminar.TabIndex = 7;
            this.butEliminar.Text = "&Eliminar";
            this.butEliminar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo4.ToolTipTextFormatted = "Eliminiar os ficheiros seleccionados na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butEliminar, UltraToolTipInfo4);
            this.butEliminar.UseVisualStyleBackColor = true;
            this.butEliminar.Click += new System.EventHandler(this.butEliminar_Click);
            // 
            // butRefresh
            // 
            this.butRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butRefresh.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butRefresh.Image = global::WProcDocs.Properties.Resources.refresh;
            this.butRefresh.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butRefresh.Location = new System.Drawing.Point(333, 281);
            this.butRefresh.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(75, 57);
            this.butRefresh.TabIndex = 6;
            this.butRefresh.Text = "&Refresh";
            this.butRefresh.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo5.ToolTipTextFormatted = "Refrescar a informação apresentada na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butRefresh, UltraToolTipInfo5);
            this.butRefresh.UseVisualStyleBackColor = true;
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // butVer
            // 
            this.butVer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butVer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butVer.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butVer.Image = global::WProcDocs.Properties.Resources.ver;
            this.butVer.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butVer.Location = new System.Drawing.Point(171, 281);
            this.butVer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butVer.Name = "butVer";
            this.butVer.Size = new System.Drawing.Size(75, 57);
            this.butVer.TabIndex = 4;
            this.butVer.Text = "A&brir";
            this.butVer.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo6.ToolTipTextFormatted = "Abrir / Ver o conteúdo do ficheiro seleccionado na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butVer, UltraToolTipInfo6);
            this.butVer.UseVisualStyleBackColor = true;
            this.butVer.Click += new System.EventHandler(this.butVer_Click);
            // 
            // butAdicionar
            // 
            this.butAdicionar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butAdicionar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAdicionar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butAdicionar.Image = global::WProcDocs.Properties.Resources.adicionar;
            this.butAdicionar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butAdicionar.Location = new System.Drawing.Point(9, 281);
            this.butAdicionar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butAdicionar.Name = "butAdicionar";
            this.butAdicionar.Size = new System.Drawing.Size(75, 57);
            this.butAdicionar.TabIndex = 2;
            this.butAdicionar.Text = "&Adicionar";
            this.butAdicionar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            UltraToolTipInfo7.ToolTipTextFormatted = "Adicionar ficheiros neste arquivo digital";
            this.ultraToolTipManager1.SetUltraToolTip(this.butAdicionar, UltraToolTipInfo7);
            this.butAdicionar.UseVisualStyleBackColor = true;
            this.butAdicionar.Click += new System.EventHandler(this.butAdicionar_Click);
            // 
            // gridDocumentos
            // 
            this.gridDocumentos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridDocumentos.BarraProgresso = null;
            this.gridDocumentos.ConnectionString = "";
            this.gridDocumentos.ImagensNoTamanhoMinimo = true;
            this.gridDocumentos.Location = new System.Drawing.Point(0, 44);
            this.gridDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.gridDocumentos.MostraMenuContextoChecks = true;
            this.gridDocumentos.MostraMenuContextoImage = true;
            this.gridDocumentos.MultiSelect = false;
            this.gridDocumentos.Name = "gridDocumentos";
            this.gridDocumentos.Size = new System.Drawing.Size(617, 229);
            this.gridDocumentos.SQLGroupBy = "";
            this.gridDocumentos.SQLOrderBy = "";
            this.gridDocumentos.TabelaNumRegisto = null;
            this.gridDocumentos.TabIndex = 1;
            this.gridDocumentos.TipoSQL = "SQL";
            this.gridDocumentos.ViewOrderBy = "";
            this.gridDocumentos.onGridDoubleClick += new WinJalridorLib.GridDoubleClickEventHandler(this.gridDocumentos_onGridDoubleClick);
            this.gridDocumentos.onCarregaRegistoSQL += new WinJalridorLib.GridCarregaRegistoSQLEventHandler(this.gridDocumentos_onCarregaRegistoSQL);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formDocsBin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 346);
            this.ControlBox = false;
            this.Controls.Add(this.butExtrair);
            this.Controls.Add(this.butAlterar);
            this.Controls.Add(this.butFechar);
            this.Controls.Add(this.butEliminar);
            this.Controls.Add(this.butRefresh);
            this.Controls.Add(this.butVer);
            this.Controls.Add(this.butAdicionar);
            this.Controls.Add(this.gridDocumentos);
            this.Controls.Add(this.labelTitulo);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(594, 223);
            this.Name = "formDocsBin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Registo de Documentos";
            this.Load += new System.EventHandler(this.formDocsBin_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formDocsBin_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelTitulo;
        private WinGrid gridDocumentos;
        private System.Windows.Forms.Button butFechar;
        private System.Windows.Forms.Button butEliminar;
        private System.Windows.Forms.Button butRefresh;
        private System.Windows.Forms.Button butVer;
        private System.Windows.Forms.Button butAdicionar;
        private System.Windows.Forms.Button butAlterar;
        private System.Windows.Forms.Button butExtrair;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
    }
}

#pragma warning restore 1591
