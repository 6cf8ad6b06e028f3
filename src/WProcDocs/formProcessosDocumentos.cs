/*
 * Lists the required documents of one process by household member and lets the user add documents,
 * set a delivery date on one, or delete one. Each change is written to DocumentosObrig at once and
 * then mirrored in the grid. Load fills the grid and keeps the process's datalimite in
 * m_datalimite, which the date dialog later receives. For edit and delete, ExecutaNaLinha finds
 * the row by m_idprocesso plus the grid's idagregado and documento columns, so both actions depend
 * on those two columns being loaded. Each database step opens and closes its own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace WProcDocs
{
    /// <summary>
    /// The documents each household member of a process must deliver (DocumentosObrig), with
    /// their delivery dates. A row is known by process, member and document.
    /// </summary>
    public class formProcessosDocumentos : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butInserir;
        private System.Windows.Forms.Button butDataEntrega;
        private System.Windows.Forms.Button butEliminar;
        private System.Windows.Forms.Button butFechar;
        private WinJalridorLib.WinGrid gridDocumentos;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

        /// <summary>
        /// The key for every query and statement in this form; it is set once, in the constructor.
        /// </summary>
        private string m_idprocesso = "";
        private string m_classificacao = "";
        /// <summary>
        /// Filled in Load from Processos.datalimite. Convert.ToString turns a missing process
        /// (null) or a NULL column into "", so this is empty rather than null when passed to the
        /// date dialog.
        /// </summary>
        private string m_datalimite = "";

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
            this.butInserir = new System.Windows.Forms.Button();
            this.butDataEntrega = new System.Windows.Forms.Button();
            this.butEliminar = new System.Windows.Forms.Button();
            this.butFechar = new System.Windows.Forms.Button();
            this.gridDocumentos = new WinJalridorLib.WinGrid();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // butInserir
            // 
            this.butInserir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butInserir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butInserir.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butInserir.Image = global::WProcDocs.Properties.Resources.adicionar;
            this.butInserir.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butInserir.Location = new System.Drawing.Point(0, 348);
            this.butInserir.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butInserir.Name = "butInserir";
            this.butInserir.Size = new System.Drawing.Size(99, 57);
            this.butInserir.TabIndex = 1;
            this.butInserir.Text = "&Inserir";
            this.butInserir.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo1.ToolTipTextFormatted = "Inserir documentos obrigatórios de um elemento do agregado";
            this.ultraToolTipManager1.SetUltraToolTip(this.butInserir, ultraToolTipInfo1);
            this.butInserir.UseVisualStyleBackColor = true;
            this.butInserir.Click += new System.EventHandler(this.butInserir_Click);
            // 
            // butDataEntrega
            // 
            this.butDataEntrega.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butDataEntrega.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDataEntrega.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butDataEntrega.Image = global::WProcDocs.Properties.Resources.alterar;
            this.butDataEntrega.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butDataEntrega.Location = new System.Drawing.Point(105, 348);
            this.butDataEntrega.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butDataEntrega.Name = "butDataEntrega";
            this.butDataEntrega.Size = new System.Drawing.Size(99, 57);
            this.butDataEntrega.TabIndex = 2;
            this.butDataEntrega.Text = "&Data de Entrega";
            this.butDataEntrega.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo2.ToolTipTextFormatted = "Registar a data de entrega do documento seleccionado";
            this.ultraToolTipManager1.SetUltraToolTip(this.butDataEntrega, ultraToolTipInfo2);
            this.butDataEntrega.UseVisualStyleBackColor = true;
            this.butDataEntrega.Click += new System.EventHandler(this.butDataEntrega_Click);
            // 
            // butEliminar
            // 
            this.butEliminar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butEliminar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butEliminar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butEliminar.Image = global::WProcDocs.Properties.Resources.Eliminar;
            this.butEliminar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butEliminar.Location = new System.Drawing.Point(210, 348);
            this.butEliminar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butEliminar.Name = "butEliminar";
            this.butEliminar.Size = new System.Drawing.Size(99, 57);
            this.butEliminar.TabIndex = 3;
            this.butEliminar.Text = "&Eliminar";
            this.butEliminar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo3.ToolTipTextFormatted = "Eliminar o documento seleccionado";
            this.ultraToolTipManager1.SetUltraToolTip(this.butEliminar, ultraToolTipInfo3);
            this.butEliminar.UseVisualStyleBackColor = true;
            this.butEliminar.Click += new System.EventHandler(this.butEliminar_Click);
            // 
            // butFechar
            // 
            this.butFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFechar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butFechar.Image = global::WProcDocs.Properties.Resources.Fechar1;
            this.butFechar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butFechar.Location = new System.Drawing.Point(581, 348);
            this.butFechar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butFechar.Name = "butFechar";
            this.butFechar.Size = new System.Drawing.Size(99, 57);
            this.butFechar.TabIndex = 4;
            this.butFechar.Text = "&Fechar";
            this.butFechar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo4.ToolTipTextFormatted = "Fechar esta janela";
            this.ultraToolTipManager1.SetUltraToolTip(this.butFechar, ultraToolTipInfo4);
            this.butFechar.UseVisualStyleBackColor = true;
            this.butFechar.Click += new System.EventHandler(this.butFechar_Click);
            // 
            // gridDocumentos
            // 
            this.gridDocumentos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridDocumentos.BarraProgresso = null;
            this.gridDocumentos.ConnectionString = "";
            this.gridDocumentos.ImagensNoTamanhoMinimo = true;
            this.gridDocumentos.Location = new System.Drawing.Point(0, 0);
            this.gridDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.gridDocumentos.MostraMenuContextoChecks = false;
            this.gridDocumentos.MostraMenuContextoImage = false;
            this.gridDocumentos.MultiSelect = false;
            this.gridDocumentos.Name = "gridDocumentos";
            this.gridDocumentos.Size = new System.Drawing.Size(680, 340);
            this.gridDocumentos.SQLGroupBy = "";
            this.gridDocumentos.SQLOrderBy = "";
            this.gridDocumentos.TabelaNumRegisto = null;
            this.gridDocumentos.TabIndex = 0;
            this.gridDocumentos.TipoSQL = "SQL";
            this.gridDocumentos.ViewOrderBy = "";
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formProcessosDocumentos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 410);
            this.ControlBox = false;
            this.Controls.Add(this.gridDocumentos);
            this.Controls.Add(this.butInserir);
            this.Controls.Add(this.butDataEntrega);
            this.Controls.Add(this.butEliminar);
            this.Controls.Add(this.butFechar);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(560, 300);
            this.Name = "formProcessosDocumentos";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Documentos Obrigatórios do Processo";
            this.Load += new System.EventHandler(this.formProcessosDocumentos_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// idprocesso is the process GUID (Processos.id); classificacao picks the documents that
        /// Inserir offers. Nothing is read before Load.
        /// </summary>
        public formProcessosDocumentos(bool acessos, string idprocesso, string classificacao)
        {
            InitializeComponent();
            MainMod.SetIcon(this);
            m_idprocesso = idprocesso;
            m_classificacao = classificacao;
        }

        private void formProcessosDocumentos_Load(object sender, EventArgs e)
        {
            // idagregado and documento have no caption but hold the row key that ExecutaNaLinha
            // reads back, so renaming them breaks edit and delete.
            gridDocumentos.CriaColuna("idagregado", "", typeof(string), 100, "L", "", "", true, false);
            gridDocumentos.CriaColuna("documento", "", typeof(string), 100, "L", "", "", true, false);
            gridDocumentos.CriaColuna("nome", "Agregado", typeof(string), 280, "L", "", "", false, false);
            gridDocumentos.CriaColuna("descricao", "Documento", typeof(string), 250, "L", "", "", false, false);
            gridDocumentos.CriaColuna("dataentregue", "Data Entrega", typeof(string), 110, "C", "", "", false, false);

            using (SqlConnection conn = new SqlConnection(MainMod.connWProcDocs))
            {
                conn.Open();
                // ExecuteScalar reads the first column of the first row and gives null when no
                // process matches.
                SqlCommand cmd = new SqlCommand("Select datalimite from Processos where id=@idprocesso", conn);
                cmd.Parameters.Add("@idprocesso", SqlDbType.VarChar, 40).Value = m_idprocesso;
                m_datalimite = Convert.ToString(cmd.ExecuteScalar());

                // The same command and @idprocesso parameter are reused with new text. The left
                // outer joins keep a DocumentosObrig row even when its member or document no
                // longer exists; nome or descricao then reads as DBNull, which ToString turns into
                // "".
                cmd.CommandText = "Select DocumentosObrig.idagregado,DocumentosObrig.documento,DocumentosObrig.dataentregue,Agregado.nome,Documentos.descricao from DocumentosObrig"
                    + " left outer join Agregado on Agregado.id=DocumentosObrig.idagregado"
                    + " left outer join Documentos on Documentos.codigo=DocumentosObrig.documento"
                    + " where DocumentosObrig.idprocesso=@idprocesso order by Agregado.nome,Documentos.descricao";
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        DataRow row = gridDocumentos.AdicionaLinha();
                        row["idagregado"] = dr["idagregado"].ToString();
                        row["documento"] = dr["documento"].ToString();
                        row["nome"] = dr["nome"].ToString();
                        row["descricao"] = dr["descricao"].ToString();
                        // The date is shown as the stored text, and a NULL date becomes "".
                        row["dataentregue"] = dr["dataentregue"].ToString();
                    }
                }
            }
            modAcessos.ProcessaAcessos(this);
        }

        /// <summary>
        /// Records, for the member chosen in the dialog, every ticked document not recorded yet
        /// (db = 0 there), and adds it to the list.
        /// </summary>
        private void butInserir_Click(object sender, EventArgs e)
        {
            using (formProcessosDocumentosIns f = new formProcessosDocumentosIns(m_idprocesso, m_classificacao))
            {
                // Stops on Cancel, or when the dialog's document list has no rows, before any
                // connection is opened.
                if (f.ShowDialog() != DialogResult.OK || f.gridDocumentos.Rows.Count == 0) return;
                // The member is the dialog's current gridAgregado row. Its id and Nome go into
                // every insert and every new grid row of this click.
                string idagregado = f.gridAgregado.LeConteudo("id").ToString();
                string nome = f.gridAgregado.LeConteudo("Nome").ToString();
                using (SqlConnection conn = new SqlConnection(MainMod.connWProcDocs))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("Insert into DocumentosObrig (idprocesso,idagregado,documento) values (@idprocesso,@idagregado,@documento)", conn);
                    cmd.Parameters.Add("@idprocesso", SqlDbType.VarChar, 40).Value = m_idprocesso;
                    cmd.Parameters.Add("@idagregado", SqlDbType.VarChar, 40).Value = idagregado;
                    // Only @documento changes from one loop pass to the next, so it gets its value
                    // inside the loop; the other two parameters stay fixed for the whole click.
                    cmd.Parameters.Add("@documento", SqlDbType.VarChar, 4);
                    // There is no transaction: each ExecuteNonQuery stands alone. An exception
                    // partway leaves the earlier documents in both the table and the grid, and
                    // none of the later ones in either.
                    for (int i = 0; i < f.gridDocumentos.Rows.Count; i++)
                    {
                        // Only rows with c = 1 and db = 0 are inserted, after MainMod.drint turns
                        // the cells into ints. For example, rows with (c, db) = (1,0), (1,1),
                        // (0,0) give a single insert, for the first row.
                        if (MainMod.drint(f.gridDocumentos.LeConteudo(i, "c")) == 1 && MainMod.drint(f.gridDocumentos.LeConteudo(i, "db")) == 0)
                        {
                            string documento = f.gridDocumentos.LeConteudo(i, "codigo").ToString();
                            cmd.Parameters["@documento"].Value = documento;
                            cmd.ExecuteNonQuery();
                            // The grid row is added only after its insert succeeds. Its
                            // dataentregue is left unset, just as the insert writes no date.
                            DataRow row = gridDocumentos.AdicionaLinha();
                            row["idagregado"] = idagregado;
                            row["documento"] = documento;
                            row["nome"] = nome;
                            row["descricao"] = f.gridDocumentos.LeConteudo(i, "descricao").ToString();
                        }
                    }
                }
            }
        }

        private void butDataEntrega_Click(object sender, EventArgs e)
        {
            // With an empty grid there is no current row to read.
            if (gridDocumentos.Rows.Count == 0) return;
            // The dialog gets the current row's date text and the process's datalimite.
            using (formProcessosDocumentosDataEnt f = new formProcessosDocumentosDataEnt(gridDocumentos.LeConteudo("dataentregue").ToString(), m_datalimite))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The database is updated before the grid, so if the update throws, the grid
                    // keeps its old date.
                    ExecutaNaLinha("Update DocumentosObrig set dataentregue=@dataentregue", f.edatDataEntregue.ConteudoAMD);
                    gridDocumentos.AlteraConteudo("dataentregue", f.edatDataEntregue.ConteudoAMD);
                }
            }
        }

        private void butEliminar_Click(object sender, EventArgs e)
        {
            if (gridDocumentos.Rows.Count == 0) return;
            // Only a return of 1 goes on to the delete.
            int ret = WinJalridorLib.Efun.AlertB("Confirma a Eliminação do Registo Seleccionado?", "Eliminar", "warn", "Sim", "Não", SystemColors.ControlText, SystemColors.Control);
            if (ret != 1) return;
            // The table row is deleted by the current row's key before the grid row is removed, so
            // a failed delete leaves the grid unchanged.
            ExecutaNaLinha("Delete from DocumentosObrig", null);
            gridDocumentos.EliminaLinhasSeleccionadas();
        }

        private void butFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs sql on the DocumentosObrig row of the grid's current row; dataentregue, when
        /// given, goes in @dataentregue.
        /// </summary>
        private void ExecutaNaLinha(string sql, string dataentregue)
        {
            using (SqlConnection conn = new SqlConnection(MainMod.connWProcDocs))
            {
                conn.Open();
                // The key clause is appended, so sql must not already contain a where clause. For
                // example, "Delete from DocumentosObrig" becomes "Delete from DocumentosObrig
                // where idprocesso=@idprocesso and idagregado=@idagregado and
                // documento=@documento".
                SqlCommand cmd = new SqlCommand(sql + " where idprocesso=@idprocesso and idagregado=@idagregado and documento=@documento", conn);
                cmd.Parameters.Add("@idprocesso", SqlDbType.VarChar, 40).Value = m_idprocesso;
                cmd.Parameters.Add("@idagregado", SqlDbType.VarChar, 40).Value = gridDocumentos.LeConteudo("idagregado").ToString();
                cmd.Parameters.Add("@documento", SqlDbType.VarChar, 4).Value = gridDocumentos.LeConteudo("documento").ToString();
                // The delete passes null and so gets no @dataentregue, while the update text names
                // @dataentregue and relies on it being added here.
                if (dataentregue != null)
                {
                    cmd.Parameters.Add("@dataentregue", SqlDbType.VarChar, 10).Value = dataentregue;
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
