/*
 * Fills a form's controls from a database row chosen by code. WinPesca keeps two parallel arrays,
 * field names and controls, which must be set with CamposRetornar and ControlosRetornar before
 * Pesquisa is called. With browse, Pesquisa loads Grid and shows it inside formPesca, where typing
 * narrows the rows and OK or a double click accepts; the chosen row is then copied into the
 * controls. Without browse, it runs a parameterized query for the typed code and copies the first
 * row found.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WinJalridorLib
{
    /// <summary>
    /// Pesquisa de um código. Os campos de CamposRetornar vão, pela mesma ordem, para os controlos
    /// de ControlosRetornar (TextBox/Label: Text). SQLQuery deve ter já um where, porque as
    /// condições são acrescentadas com " and ...".
    /// </summary>
    public class WinPesca
    {
        /// <summary>
        /// Matched by index: field i goes to control i, so both arrays need the same length, and
        /// IndexCodigo and IndexDescricao index into both.
        /// </summary>
        private string[] m_campos = new string[0];
        private object[] m_controlos = new object[0];

        /// <summary>
        /// Width for zero-padding numeric codes; the default 0 turns padding off, since no
        /// non-empty code is shorter than 0.
        /// </summary>
        public int ZerarNumZeros { get; set; }
        public string SQLQuery { get; set; } = "";
        /// <summary>
        /// Concatenated straight after SQLQuery with no separator, so this text must supply its own
        /// leading space.
        /// </summary>
        public string SQLAndWhere { get; set; } = "";
        public string SQLGroupBy { get; set; } = "";
        public string SQLOrderBy { get; set; } = "";
        public string ConnectionString { get; set; } = "";
        /// <summary>
        /// TabelaNumRegisto and TipoSQL reach only the Grid, so they affect only the browse path.
        /// </summary>
        public string TabelaNumRegisto { get; set; }
        public int IndexCodigo { get; set; }
        public int IndexDescricao { get; set; }
        public string TipoSQL { get; set; } = "SQL";
        /// <summary>A grelha da janela de pesquisa; quem chama cria-lhe as colunas.</summary>
        public WinGrid Grid { get; } = new WinGrid();

        public void CamposRetornar(string[] campos)
        {
            m_campos = campos;
        }

        public void ControlosRetornar(object[] controlos)
        {
            m_controlos = controlos;
        }

        /// <summary>
        /// Every element of m_controlos must be a Control, or this cast throws.
        /// </summary>
        private void Escreve(int i, string valor)
        {
            ((Control)m_controlos[i]).Text = valor;
        }

        /// <summary>
        /// browse: abre a janela de pesquisa e escreve nos controlos a linha escolhida.
        /// Sem browse: valida o código do controlo IndexCodigo (vazio limpa os outros; só
        /// algarismos e mais curto que ZerarNumZeros leva zeros à esquerda); encontrado preenche
        /// todos os controlos, não encontrado limpa o da descrição.
        /// </summary>
        public void Pesquisa(bool browse)
        {
            if (browse)
            {
                // The form shows this same Grid, so the row the user picks is still current when
                // LeConteudo reads it below.
                using (formPesca f = new formPesca(Grid))
                {
                    foreach (string campo in m_campos)
                    {
                        // Any field not already in Grid.Tabela gets a string column, so every
                        // entry of m_campos can be read back after the choice.
                        if (!Grid.Tabela.Columns.Contains(campo))
                        {
                            Grid.CriaColuna(campo, campo, typeof(string), 50, "L", "", "", true, false);
                        }
                    }
                    Grid.ConnectionString = ConnectionString;
                    Grid.SQLGroupBy = SQLGroupBy;
                    Grid.SQLOrderBy = SQLOrderBy;
                    Grid.TabelaNumRegisto = TabelaNumRegisto;
                    Grid.TipoSQL = TipoSQL;
                    Grid.Carrega(SQLQuery + SQLAndWhere);
                    // An empty grid leaves the controls unchanged, even when the user presses OK.
                    if (f.ShowDialog() == DialogResult.OK && Grid.Rows.Count > 0)
                    {
                        for (int i = 0; i < m_campos.Length; i++)
                        {
                            Escreve(i, Grid.LeConteudo(m_campos[i]).ToString());
                        }
                    }
                }
                return;
            }

            string codigo = ((Control)m_controlos[IndexCodigo]).Text.Trim();
            // An empty code clears every other control and skips the query; with three controls
            // and IndexCodigo 0, controls 1 and 2 become "".
            if (codigo.Length == 0)
            {
                for (int i = 0; i < m_controlos.Length; i++)
                {
                    if (i != IndexCodigo)
                    {
                        Escreve(i, "");
                    }
                }
                return;
            }
            // With ZerarNumZeros 6, "42" becomes "000042", while "A42" (not all digits) and
            // "1234567" (not shorter) are kept as typed.
            if (codigo.Length < ZerarNumZeros && codigo.All(char.IsDigit))
            {
                codigo = codigo.PadLeft(ZerarNumZeros, '0');
            }
            // Written back so the control shows the padded code even when no row is found.
            Escreve(IndexCodigo, codigo);

            // The field name at IndexCodigo serves both as the SQL column and, below, as the
            // reader column, so it must be valid in both; the code itself travels only as a
            // parameter.
            string sql = SQLQuery + SQLAndWhere + " and " + m_campos[IndexCodigo] + "=@codigo";
            if (!string.IsNullOrEmpty(SQLGroupBy))
            {
                sql += " group by " + SQLGroupBy;
            }
            if (!string.IsNullOrEmpty(SQLOrderBy))
            {
                sql += " order by " + SQLOrderBy;
            }
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.Add("@codigo", SqlDbType.VarChar, 100).Value = codigo;
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    // Only the first row is read; any further rows are ignored.
                    if (dr.Read())
                    {
                        for (int i = 0; i < m_campos.Length; i++)
                        {
                            Escreve(i, dr[m_campos[i]].ToString());
                        }
                    }
                    else
                    {
                        // When no row is found, only the description is cleared; the other
                        // controls keep their earlier values.
                        Escreve(IndexDescricao, "");
                    }
                }
            }
        }
    }

    /// <summary>Janela de pesquisa: caixa de filtro, a grelha, OK e Cancelar.</summary>
    internal class formPesca : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFiltro;
        private WinGrid gridPesquisa;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancelar;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

        public formPesca(WinGrid grid)
        {
            // The grid must be assigned before InitializeComponent, which positions it, hooks its
            // double click and adds it to Controls.
            gridPesquisa = grid;
            InitializeComponent();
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtFiltro = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancelar = new System.Windows.Forms.Button();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Procurar :";
            // 
            // txtFiltro
            // 
            this.txtFiltro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFiltro.Location = new System.Drawing.Point(95, 9);
            this.txtFiltro.Name = "txtFiltro";
            this.txtFiltro.Size = new System.Drawing.Size(417, 24);
            this.txtFiltro.TabIndex = 1;
            this.txtFiltro.TextChanged += new System.EventHandler(this.txtFiltro_TextChanged);
            // 
            // gridPesquisa
            // 
            this.gridPesquisa.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridPesquisa.Location = new System.Drawing.Point(8, 40);
            this.gridPesquisa.Name = "gridPesquisa";
            this.gridPesquisa.Size = new System.Drawing.Size(504, 300);
            this.gridPesquisa.TabIndex = 2;
            this.gridPesquisa.onGridDoubleClick += new WinJalridorLib.GridDoubleClickEventHandler(this.gridPesquisa_onGridDoubleClick);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butOK.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butOK.Image = global::WProcDocs.Properties.Resources.Gravar;
            this.butOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butOK.Location = new System.Drawing.Point(308, 348);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(99, 57);
            this.butOK.TabIndex = 3;
            this.butOK.Text = "&OK";
            this.butOK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo1.ToolTipTextFormatted = "Escolher o registo seleccionado na lista";
            this.ultraToolTipManager1.SetUltraToolTip(this.butOK, ultraToolTipInfo1);
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancelar
            // 
            this.butCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancelar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butCancelar.Image = global::WProcDocs.Properties.Resources.Cancelar;
            this.butCancelar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butCancelar.Location = new System.Drawing.Point(413, 348);
            this.butCancelar.Name = "butCancelar";
            this.butCancelar.Size = new System.Drawing.Size(99, 57);
            this.butCancelar.TabIndex = 4;
            this.butCancelar.Text = "&Cancelar";
            this.butCancelar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            ultraToolTipInfo2.ToolTipTextFormatted = "Cancelar a pesquisa";
            this.ultraToolTipManager1.SetUltraToolTip(this.butCancelar, ultraToolTipInfo2);
            this.butCancelar.UseVisualStyleBackColor = true;
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // formPesca
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancelar;
            this.ClientSize = new System.Drawing.Size(520, 413);
            this.Controls.Add(this.butCancelar);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.gridPesquisa);
            this.Controls.Add(this.txtFiltro);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "formPesca";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pesquisa";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Mostra só as linhas em que alguma coluna de texto visível contém o filtro.</summary>
        private void txtFiltro_TextChanged(object sender, EventArgs e)
        {
            // Escapes the text for a RowFilter LIKE: *, %, [ and ] are each wrapped in brackets so
            // they match literally, and a quote is doubled; "50%" becomes "50[%]".
            StringBuilder t = new StringBuilder();
            foreach (char ch in txtFiltro.Text)
            {
                if ("*%[]".IndexOf(ch) >= 0)
                {
                    t.Append('[').Append(ch).Append(']');
                }
                else
                {
                    t.Append(ch == '\'' ? "''" : ch.ToString());
                }
            }
            StringBuilder filtro = new StringBuilder();
            // Only visible columns backed by string data are searched; with columns codigo and
            // nome and the text "ab", the filter is "[codigo] LIKE '%ab%' OR [nome] LIKE '%ab%'".
            foreach (DataGridViewColumn c in gridPesquisa.UltraGrid.View.Columns)
            {
                if (c.Visible && gridPesquisa.Tabela.Columns[c.Name].DataType == typeof(string))
                {
                    filtro.AppendFormat("{0}[{1}] LIKE '%{2}%'", filtro.Length > 0 ? " OR " : "", c.Name, t);
                }
            }
            // Empty text removes the filter. If no column qualifies, filtro is also empty, so
            // every row stays visible.
            gridPesquisa.Tabela.DefaultView.RowFilter = t.Length == 0 ? "" : filtro.ToString();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form, and ShowDialog in Pesquisa returns OK;
            // Cancel needs no handler because butCancelar carries DialogResult.Cancel.
            DialogResult = DialogResult.OK;
        }

        private void gridPesquisa_onGridDoubleClick(object source)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
