/*
 * Shows the Processos table in a grid and opens per-process dialogs from six buttons. On Load the
 * columns, connection, record table and sort order are set, the list is read from SqlBase, and the
 * user's rights are then applied to the form. New, change and view share one editing dialog chosen
 * by a mode letter; after a change only the edited row is refreshed, while after an insert the
 * whole list is read again. The documents and files dialogs receive the selected row's id.
 */
using System;
using System.Windows.Forms;

namespace WProcDocs
{
    /// <summary>
    /// The list of processes, with the buttons that create, change, show and open the documents
    /// and files of the selected one.
    /// </summary>
    public class formProcessos : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butNovo;
        private System.Windows.Forms.Button butAlterar;
        private System.Windows.Forms.Button butVer;
        private System.Windows.Forms.Button butDocumentos;
        private System.Windows.Forms.Button butFicheiros;
        private System.Windows.Forms.Button butFechar;
        private WinJalridorLib.WinGrid gridProcessos;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

        /// <summary>
        /// Every load uses this statement; it has no ORDER BY, and the grid is given nome through
        /// SQLOrderBy on Load.
        /// </summary>
        private const string SqlBase = "Select * from Processos";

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
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo5 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo6 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            this.butNovo = new System.Windows.Forms.Button();
            this.butAlterar = new System.Windows.Forms.Button();
            this.butVer = new System.Windows.Forms.Button();
            this.butDocumentos = new System.Windows.Forms.Button();
            this.butFicheiros = new System.Windows.Forms.Button();
            this.butFechar = new System.Windows.Forms.Button();
            this.gridProcessos = new WinJalridorLib.WinGrid();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // butNovo
            // 
            this.butNovo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butNovo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butNovo.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butNovo.Image = global::WProcDocs.Properties.Resources.adicionar;
            this.butNovo.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butNovo.Location = new System.Drawing.Point(0, 398);
            this.butNovo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butNovo.Name = "butNovo";
            this.butNovo.Size = new System.Drawing.Size(99, 57);
            this.butNovo.TabIndex = 1;
            this.butNovo.Text = "&Novo";
            this.butNovo.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo1.ToolTipTextFormatted = "Criar um novo processo";
            this.ultraToolTipManager1.SetUltraToolTip(this.butNovo, ultraToolTipInfo1);
            this.butNovo.UseVisualStyleBackColor = true;
            this.butNovo.Click += new System.EventHandler(this.butNovo_Click);
            // 
            // butAlterar
            // 
            this.butAlterar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butAlterar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAlterar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butAlterar.Image = global::WProcDocs.Properties.Resources.alterar;
            this.butAlterar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butAlterar.Location = new System.Drawing.Point(105, 398);
            this.butAlterar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butAlterar.Name = "butAlterar";
            this.butAlterar.Size = new System.Drawing.Size(99, 57);
            this.butAlterar.TabIndex = 2;
            this.butAlterar.Text = "&Alterar";
            this.butAlterar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo2.ToolTipTextFormatted = "Alterar o processo seleccionado na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butAlterar, ultraToolTipInfo2);
            this.butAlterar.UseVisualStyleBackColor = true;
            this.butAlterar.Click += new System.EventHandler(this.butAlterar_Click);
            // 
            // butVer
            // 
            this.butVer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butVer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butVer.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butVer.Image = global::WProcDocs.Properties.Resources.ver;
            this.butVer.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butVer.Location = new System.Drawing.Point(210, 398);
            this.butVer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butVer.Name = "butVer";
            this.butVer.Size = new System.Drawing.Size(99, 57);
            this.butVer.TabIndex = 3;
            this.butVer.Text = "&Ver";
            this.butVer.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo3.ToolTipTextFormatted = "Consultar o processo seleccionado na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butVer, ultraToolTipInfo3);
            this.butVer.UseVisualStyleBackColor = true;
            this.butVer.Click += new System.EventHandler(this.butVer_Click);
            // 
            // butDocumentos
            // 
            this.butDocumentos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butDocumentos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDocumentos.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butDocumentos.Image = global::WProcDocs.Properties.Resources.documentos;
            this.butDocumentos.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butDocumentos.Location = new System.Drawing.Point(315, 398);
            this.butDocumentos.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butDocumentos.Name = "butDocumentos";
            this.butDocumentos.Size = new System.Drawing.Size(99, 57);
            this.butDocumentos.TabIndex = 4;
            this.butDocumentos.Text = "&Documentos";
            this.butDocumentos.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo4.ToolTipTextFormatted = "Documentos obrigatórios do processo seleccionado";
            this.ultraToolTipManager1.SetUltraToolTip(this.butDocumentos, ultraToolTipInfo4);
            this.butDocumentos.UseVisualStyleBackColor = true;
            this.butDocumentos.Click += new System.EventHandler(this.butDocumentos_Click);
            // 
            // butFicheiros
            // 
            this.butFicheiros.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butFicheiros.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFicheiros.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butFicheiros.Image = global::WProcDocs.Properties.Resources.ficheiros;
            this.butFicheiros.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butFicheiros.Location = new System.Drawing.Point(420, 398);
            this.butFicheiros.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butFicheiros.Name = "butFicheiros";
            this.butFicheiros.Size = new System.Drawing.Size(99, 57);
            this.butFicheiros.TabIndex = 5;
            this.butFicheiros.Text = "F&icheiros";
            this.butFicheiros.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo5.ToolTipTextFormatted = "Ficheiros arquivados do processo seleccionado";
            this.ultraToolTipManager1.SetUltraToolTip(this.butFicheiros, ultraToolTipInfo5);
            this.butFicheiros.UseVisualStyleBackColor = true;
            this.butFicheiros.Click += new System.EventHandler(this.butFicheiros_Click);
            // 
            // butFechar
            // 
            this.butFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFechar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butFechar.Image = global::WProcDocs.Properties.Resources.Fechar1;
            this.butFechar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butFechar.Location = new System.Drawing.Point(661, 398);
            this.butFechar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butFechar.Name = "butFechar";
            this.butFechar.Size = new System.Drawing.Size(99, 57);
            this.butFechar.TabIndex = 6;
            this.butFechar.Text = "&Fechar";
            this.butFechar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo6.ToolTipTextFormatted = "Fechar esta janela";
            this.ultraToolTipManager1.SetUltraToolTip(this.butFechar, ultraToolTipInfo6);
            this.butFechar.UseVisualStyleBackColor = true;
            this.butFechar.Click += new System.EventHandler(this.butFechar_Click);
            // 
            // gridProcessos
            // 
            this.gridProcessos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridProcessos.BarraProgresso = null;
            this.gridProcessos.ConnectionString = "";
            this.gridProcessos.ImagensNoTamanhoMinimo = true;
            this.gridProcessos.Location = new System.Drawing.Point(0, 0);
            this.gridProcessos.Margin = new System.Windows.Forms.Padding(4);
            this.gridProcessos.MostraMenuContextoChecks = false;
            this.gridProcessos.MostraMenuContextoImage = false;
            this.gridProcessos.MultiSelect = false;
            this.gridProcessos.Name = "gridProcessos";
            this.gridProcessos.Size = new System.Drawing.Size(760, 390);
            this.gridProcessos.SQLGroupBy = "";
            this.gridProcessos.SQLOrderBy = "";
            this.gridProcessos.TabelaNumRegisto = null;
            this.gridProcessos.TabIndex = 0;
            this.gridProcessos.TipoSQL = "SQL";
            this.gridProcessos.ViewOrderBy = "";
            this.gridProcessos.onGridDoubleClick += new WinJalridorLib.GridDoubleClickEventHandler(this.gridProcessos_onGridDoubleClick);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formProcessos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 460);
            this.ControlBox = false;
            this.Controls.Add(this.gridProcessos);
            this.Controls.Add(this.butNovo);
            this.Controls.Add(this.butAlterar);
            this.Controls.Add(this.butVer);
            this.Controls.Add(this.butDocumentos);
            this.Controls.Add(this.butFicheiros);
            this.Controls.Add(this.butFechar);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(640, 300);
            this.Name = "formProcessos";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Processos";
            this.Load += new System.EventHandler(this.formProcessos_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// acessos is true when modAcessos builds the form only to register its buttons; the
        /// list is read on Load, so building it touches no database.
        /// </summary>
        public formProcessos(bool acessos)
        {
            InitializeComponent();
            MainMod.SetIcon(this);
        }

        private void formProcessos_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The first two columns hold the record number and the id that the buttons read back
            // from the selected row; their eighth argument is true, unlike the other columns.
            gridProcessos.CriaColuna("numregisto", "NR", typeof(int), 50, "L", "", "", true, false);
            gridProcessos.CriaColuna("id", "id", typeof(string), 100, "L", "", "", true, false);
            gridProcessos.CriaColuna("nome", "Nome", typeof(string), 250, "L", "", "", false, false);
            gridProcessos.CriaColuna("classificacao", "Classificação", typeof(string), 100, "C", "", "", false, false);
            gridProcessos.CriaColuna("situacao", "Situação", typeof(string), 80, "C", "", "", false, false);
            gridProcessos.CriaColuna("localizacao", "Localização", typeof(string), 100, "C", "", "", false, false);
            gridProcessos.CriaColuna("datacriacao", "Data Criação", typeof(string), 100, "C", "", "", false, false);
            gridProcessos.CriaColuna("datalimite", "Data Limite", typeof(string), 100, "C", "", "", false, false);
            gridProcessos.TipoSQL = "sql";
            // Connection, record table and order must be set before Carrega, which reads the list.
            gridProcessos.ConnectionString = MainMod.connWProcDocs;
            gridProcessos.TabelaNumRegisto = "Processos";
            gridProcessos.SQLOrderBy = "nome";
            gridProcessos.Carrega(SqlBase);
            modAcessos.ProcessaAcessos(this);
            Cursor.Current = Cursors.Default;
        }

        private void butNovo_Click(object sender, EventArgs e)
        {
            using (formProcessosIns f = new formProcessosIns("N", 0))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The grid takes only SQL text, so the list is read again and the new row made active.
                    gridProcessos.Carrega(SqlBase);
                    for (int i = 0; i < gridProcessos.Rows.Count; i++)
                    {
                        // drint turns the cell value into an int for the comparison; the loop does
                        // not stop at a match, so when record 42 is added the row whose numregisto
                        // is 42 becomes active.
                        if (MainMod.drint(gridProcessos.LeConteudo(i, "numregisto")) == f.NumRegistoAdicionado)
                        {
                            gridProcessos.UltraGrid.ActiveRow = gridProcessos.Rows[i];
                        }
                    }
                }
            }
        }

        private void butAlterar_Click(object sender, EventArgs e)
        {
            // Without rows there is no selection to read, so the handler returns before opening
            // anything.
            if (gridProcessos.Rows.Count == 0) return;
            int numregisto = MainMod.drint(gridProcessos.LeConteudo("numregisto"));
            using (formProcessosIns f = new formProcessosIns("A", numregisto))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Refreshes only the edited record by its number instead of reading the whole
                    // list again.
                    gridProcessos.UpdateRegisto(numregisto, false);
                }
            }
        }

        private void butVer_Click(object sender, EventArgs e)
        {
            if (gridProcessos.Rows.Count == 0) return;
            // Mode V opens the same dialog for viewing; the result is not checked, so nothing is
            // refreshed afterwards.
            using (formProcessosIns f = new formProcessosIns("V", MainMod.drint(gridProcessos.LeConteudo("numregisto"))))
            {
                f.ShowDialog();
            }
        }

        private void butDocumentos_Click(object sender, EventArgs e)
        {
            if (gridProcessos.Rows.Count == 0) return;
            // The documents dialog is keyed by the process id and its classification, both read as
            // text from the selected row.
            using (formProcessosDocumentos f = new formProcessosDocumentos(false, gridProcessos.LeConteudo("id").ToString(), gridProcessos.LeConteudo("classificacao").ToString()))
            {
                f.ShowDialog();
            }
        }

        private void butFicheiros_Click(object sender, EventArgs e)
        {
            if (gridProcessos.Rows.Count == 0) return;
            string titulo = "Processo: " + gridProcessos.LeConteudo("nome").ToString();
            // The files dialog opens on the same database, with the process id and a caption built
            // from the name.
            using (WinJalridorLib.formDocsBin f = new WinJalridorLib.formDocsBin(false, MainMod.connWProcDocs, gridProcessos.LeConteudo("id").ToString(), titulo))
            {
                f.ShowDialog();
            }
        }

        private void butFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Double-click opens the process for change only for a user allowed to use Alterar.
        /// </summary>
        private void gridProcessos_onGridDoubleClick(object source)
        {
            // The check uses the Alterar button's name and the login, so the same right governs
            // both the button and the double-click.
            if (modAcessos.TemAcesso(this, "butAlterar", MainMod.SQLLogin))
            {
                butAlterar_Click(this, EventArgs.Empty);
            }
        }
    }
}
