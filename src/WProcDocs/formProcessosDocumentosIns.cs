/*
 * A dialog that lists the household members (Agregado) of one process and, for the member the user
 * selects, the documents of one classification, each with a checkbox. On load, it builds the
 * member query, defines the columns of both grids and fills the member grid. Selecting a member
 * reloads the document grid. It then pre-checks each document already recorded in DocumentosObrig
 * for that process and member, and sets a db flag of 1 on those rows. The buttons only set
 * DialogResult, and both grids are public, so their state can still be read after the dialog
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace WProcDocs
{
    public class formProcessosDocumentosIns : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butCancelar;
        private System.Windows.Forms.Button butInserir;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public WinJalridorLib.WinGrid gridAgregado;
        public WinJalridorLib.WinGrid gridDocumentos;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

        /// <summary>
        /// Member query text; the Load handler builds it and LoadAgregado runs it.
        /// </summary>
        private StringBuilder sqlAgregado = new StringBuilder();
        /// <summary>
        /// Process id: it filters the member query and the DocumentosObrig counts.
        /// </summary>
        private string m_idProcesso = "";
        /// <summary>
        /// Classification: it filters which documents are listed.
        /// </summary>
        private string m_classificacao = "";

        public formProcessosDocumentosIns(string id, string classificacao)
        {
            InitializeComponent();

            MainMod.SetIcon(this);
            m_idProcesso = id;
            m_classificacao = classificacao;
        }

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
            this.butCancelar = new System.Windows.Forms.Button();
            this.butInserir = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gridDocumentos = new WinJalridorLib.WinGrid();
            this.gridAgregado = new WinJalridorLib.WinGrid();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // butCancelar
            // 
            this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancelar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butCancelar.Image = global::WProcDocs.Properties.Resources.Cancelar;
            this.butCancelar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butCancelar.Location = new System.Drawing.Point(609, 472);
            this.butCancelar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butCancelar.Name = "butCancelar";
            this.butCancelar.Size = new System.Drawing.Size(99, 57);
            this.butCancelar.TabIndex = 35;
            this.butCancelar.Text = "&Cancelar";
            this.butCancelar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo1.ToolTipTextFormatted = "Cancelar operação";
            this.ultraToolTipManager1.SetUltraToolTip(this.butCancelar, ultraToolTipInfo1);
            this.butCancelar.UseVisualStyleBackColor = true;
            this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
            // 
            // butInserir
            // 
            this.butInserir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butInserir.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butInserir.Image = global::WProcDocs.Properties.Resources.Gravar;
            this.butInserir.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butInserir.Location = new System.Drawing.Point(504, 472);
            this.butInserir.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butInserir.Name = "butInserir";
            this.butInserir.Size = new System.Drawing.Size(99, 57);
            this.butInserir.TabIndex = 34;
            this.butInserir.Text = "&Inserir";
            this.butInserir.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo2.ToolTipTextFormatted = "Inserir documentos obrigatórios";
            this.ultraToolTipManager1.SetUltraToolTip(this.butInserir, ultraToolTipInfo2);
            this.butInserir.UseVisualStyleBackColor = true;
            this.butInserir.Click += new System.EventHandler(this.butInserir_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 17);
            this.label2.TabIndex = 38;
            this.label2.Text = "Agregado :";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 226);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 17);
            this.label1.TabIndex = 39;
            this.label1.Text = "Documentos :";
            // 
            // gridDocumentos
            // 
            this.gridDocumentos.BarraProgresso = null;
            this.gridDocumentos.ConnectionString = "";
            this.gridDocumentos.ImagensNoTamanhoMinimo = true;
            this.gridDocumentos.Location = new System.Drawing.Point(11, 248);
            this.gridDocumentos.Margin = new System.Windows.Forms.Padding(5);
            this.gridDocumentos.MostraMenuContextoChecks = true;
            this.gridDocumentos.MostraMenuContextoImage = true;
            this.gridDocumentos.MultiSelect = false;
            this.gridDocumentos.Name = "gridDocumentos";
            this.gridDocumentos.Size = new System.Drawing.Size(696, 215);
            this.gridDocumentos.SQLGroupBy = "";
            this.gridDocumentos.SQLOrderBy = "";
            this.gridDocumentos.TabelaNumRegisto = null;
            this.gridDocumentos.TabIndex = 37;
            this.gridDocumentos.TipoSQL = "SQL";
            this.gridDocumentos.ViewOrderBy = "";
            this.gridDocumentos.onCheckedChanged += new WinJalridorLib.GridCheckedChangeEventHandler(this.gridDocumentos_onCheckedChanged);
            // 
            // gridAgregado
            // 
            this.gridAgregado.BarraProgresso = null;
            this.gridAgregado.ConnectionString = "";
            this.gridAgregado.ImagensNoTamanhoMinimo = true;
            this.gridAgregado.Location = new System.Drawing.Point(11, 30);
            this.gridAgregado.Margin = new System.Windows.Forms.Padding(4);
            this.gridAgregado.MostraMenuContextoChecks = true;
            this.gridAgregado.MostraMenuContextoImage = true;
            this.gridAgregado.MultiSelect = false;
            this.gridAgregado.Name = "gridAgregado";
            this.gridAgregado.Size = new System.Drawing.Size(696, 192);
            this.gridAgregado.SQLGroupBy = "";
            this.gridAgregado.SQLOrderBy = "";
            this.gridAgregado.TabelaNumRegisto = null;
            this.gridAgregado.TabIndex = 36;
            this.gridAgregado.TipoSQL = "SQL";
            this.gridAgregado.ViewOrderBy = "";
            this.gridAgregado.Load += new System.EventHandler(this.gridAgregado_Load);
            this.gridAgregado.onGridSelClick += new WinJalridorLib.GridRowSelClickEventHandler(this.gridAgregado_onGridSelClick);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formProcessosDocumentosIns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 542);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gridDocumentos);
            this.Controls.Add(this.gridAgregado);
            this.Controls.Add(this.butCancelar);
            this.Controls.Add(this.butInserir);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "formProcessosDocumentosIns";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Composição de Documentos a Entregar";
            this.Load += new System.EventHandler(this.formProcessosDocumentosIns_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal, e.g.
            // O'Neil becomes O''Neil; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        private void formProcessosDocumentosIns_Load(object sender, EventArgs e)
        {

            sqlAgregado.Append(" Select agregado.numregisto,agregado.id,agregado.grauparentesco,");
            sqlAgregado.Append(" agregado.observacoes,Agregado.Nome,");
            sqlAgregado.Append(" Parentescos.Descricao as ParentescoD from Agregado ");
            sqlAgregado.Append(" left outer join Parentescos on Parentescos.codigo=agregado.grauparentesco ");
            // The process id goes into the query as an escaped quoted literal, not as a parameter.
            sqlAgregado.AppendFormat(" where agregado.processo='{0}'", SqlText(m_idProcesso));

            gridAgregado.CriaColuna("Nome","Nome",typeof(string),400,"L","","",false,false);
            gridAgregado.CriaColuna("ParentescoD","Parentesco",typeof(string),100,"L","","",false,false); 
            gridAgregado.CriaColuna("grauparentesco","grauParentesco",typeof(string),100,"L","","",true,false);
            gridAgregado.CriaColuna("observacoes","Observações",typeof(string),100,"L","","",false,false);
            gridAgregado.CriaColuna("id","id",typeof(string),100,"L","","",true,false);
            gridAgregado.TipoSQL="sql";
            gridAgregado.ConnectionString = MainMod.connWProcDocs;
            gridAgregado.TabelaNumRegisto="Agregado";
            gridAgregado.SQLOrderBy="grauparentesco";
            gridAgregado.MultiSelect=true;
            gridAgregado.ReadColsWidths(MainMod.connWProcDocs,"gridAgregado1");

            // "c" holds the checkbox state; "db" is 1 when the document was already recorded for
            // the selected member.
            gridDocumentos.CriaColuna("c", "", typeof(CheckBox), 50, "C", "", "", false,true);
            gridDocumentos.CriaColuna("Codigo", "Código", typeof(string), 50, "C", "", "", false, false);
            gridDocumentos.CriaColuna("Descricao", "Descrição", typeof(string), 100, "L", "", "", false, false);
            gridDocumentos.CriaColuna("db", "", typeof(int), 50, "C", "", "", true,true);
            
            gridDocumentos.TipoSQL="sql";
            gridDocumentos.ConnectionString = MainMod.connWProcDocs;
            gridDocumentos.TabelaNumRegisto="Documentos";
            gridDocumentos.SQLOrderBy="descricao";
            gridDocumentos.MultiSelect=true;
            gridDocumentos.ReadColsWidths(MainMod.connWProcDocs,"gridDocumentos1");

            // Members are loaded last, after the columns, connection string and ordering are set.
            LoadAgregado();

            
        }

        private void LoadAgregado()
        {
            gridAgregado.Carrega(sqlAgregado.ToString());
        }

        private void LoadDocumentos(string idAgregado)
        {
           StringBuilder sqlDocumentos=new StringBuilder();

            // Every document starts with c and db at 0, so no checks carry over from the
            // previously selected member.
            sqlDocumentos.AppendFormat("Select 0 as c,0 as db,documentos.* from documentos where classificacao='{0}'", SqlText(m_classificacao));
            gridDocumentos.Carrega(sqlDocumentos.ToString());

            using (SqlConnection Conn=new SqlConnection())
            {
                using(SqlCommand cmd=new SqlCommand())
                {
                    Conn.ConnectionString = MainMod.connWProcDocs;
                    Conn.Open();
                    cmd.Connection=Conn;
                    // The member id is read from the "id" column of the member grid, not taken
                    // from the idAgregado argument.
                    string idagregado=gridAgregado.LeConteudo("id").ToString();
                    cmd.CommandText="Select count(*) from DocumentosObrig Where idprocesso=@idprocesso and idagregado=@idagregado and documento=@documento";
                    // The parameters are created once; process and member stay fixed and only
                    // @documento changes in the loop.
                    cmd.Parameters.Add("@idprocesso",SqlDbType.VarChar,40);
                    cmd.Parameters.Add("@idagregado",SqlDbType.VarChar,40);
                    cmd.Parameters.Add("@documento",SqlDbType.VarChar,4);
                    cmd.Parameters["@idprocesso"].Value=m_idProcesso;
                    cmd.Parameters["@idagregado"].Value=idagregado;

                    // Runs one COUNT query per document row. For example, if rows A and B are
                    // listed and only B is stored, only row B gets c=1 and db=1.
                    for(int i=0;i<gridDocumentos.Rows.Count;i++)
                    {
                    cmd.Parameters["@documento"].Value=gridDocumentos.LeConteudo(i,"codigo").ToString();
                        // COUNT(*) comes back as an int, so the cast holds; a count above zero
                        // means the document is already recorded.
                        if((int)cmd.ExecuteScalar()>0)
                        {	
                            gridDocumentos.AlteraConteudo(i,"c",1);
                            gridDocumentos.AlteraConteudo(i,"db",1);
                        }
                    }
                    Conn.Close();
                }
            }
        }

        private void butInserir_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was opened with ShowDialog; nothing is
            // saved here.
            DialogResult=DialogResult.OK;
        }

        private void butCancelar_Click(object sender, EventArgs e)
        {
            this.DialogResult=DialogResult.Cancel;
        }

        private void gridAgregado_onGridSelClick(object source, System.Data.DataRow row)
        {
            // Each member selection rebuilds the whole document list and its check marks.
            LoadDocumentos(row["id"].ToString());
        }

        private void gridAgregado_Load(object sender, EventArgs e)
        {
            
        }

        private void gridDocumentos_onCheckedChanged(object source, string columnname, System.Data.DataRow row)
        {
            // If the user unchecks a row whose db is 1, the check is put back, so documents
            // already recorded cannot be unchecked here. Rows with db 0 can be checked or
            // unchecked freely.
            if (MainMod.drint(row["c"])==0 && MainMod.drint(row["db"])==1)
            {
                row["c"]=1;
            }
            
        }


    }
}
