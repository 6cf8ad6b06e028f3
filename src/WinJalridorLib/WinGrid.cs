/*
 * A list control around an UltraGrid whose View is handled as a DataGridView bound to the internal
 * DataTable Tabela. Callers define columns with CriaColuna first, then fill the grid with Carrega
 * or AdicionaUmRegisto. Both run the SQL through LeRegistos, which copies each field into the
 * column of the same name through Preenche; onCarregaRegistoSQL may change or drop each row before
 * it is added. Reads and writes go through Linha, which maps a displayed row position to its
 * DataRow, so sorting the view does not disturb them. Editable checkbox columns toggle on click
 * and from the context menu, both through Marca, and column widths persist in the GridColunas
 * table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using FenraLinLib;

namespace WinJalridorLib
{
    /// <summary>
    /// The handler receives the clicked row's DataRow from Tabela.
    /// </summary>
    public delegate void GridRowSelClickEventHandler(object source, DataRow row);
    public delegate void GridDoubleClickEventHandler(object source);
    /// <summary>
    /// Marca raises this after writing the 0/1 value, passing the column name and the row.
    /// </summary>
    public delegate void GridCheckedChangeEventHandler(object source, string columnname, DataRow row);
    /// <summary>
    /// The row is passed by ref so a handler can replace the row about to be added or refreshed;
    /// setting Cancel drops it.
    /// </summary>
    public delegate void GridCarregaRegistoSQLEventHandler(object source, ref DataRow row, ref bool Cancel);

    /// <summary>
    /// Lista sobre uma UltraGrid. As linhas estão numa DataTable (uma coluna por CriaColuna) que a
    /// grelha mostra; os campos do SQL são copiados para as colunas com o mesmo nome, sem
    /// distinguir maiúsculas. Uma coluna typeof(CheckBox) guarda 0/1, uma typeof(Icon) uma imagem
    /// (Image, Icon ou byte[]).
    /// </summary>
    public class WinGrid : UserControl
    {
        private IContainer components;
        private UltraGrid ultraGrid1;
        private ContextMenuStrip menuContexto;
        private ToolStripMenuItem menuMarcar;
        private ToolStripMenuItem menuDesmarcar;
        private ToolStripMenuItem menuVerImagem;

        /// <summary>
        /// The view's only data source. Its columns come only from CriaColuna, and every cell read
        /// or write goes through its rows.
        /// </summary>
        internal DataTable Tabela = new DataTable();
        private List<string> colsCheck = new List<string>();
        /// <summary>
        /// The cell of the last right-click, read when the context menu opens and by Ver Imagem. It
        /// is -1 before any right-click and stores -1 for a header.
        /// </summary>
        private int linhaMenu = -1;
        private int colunaMenu = -1;
        /// <summary>
        /// A 1x1 bitmap shared by all instances, shown in image cells that hold nothing drawable.
        /// </summary>
        private static Bitmap semImagem = new Bitmap(1, 1);

        public event GridRowSelClickEventHandler onGridSelClick;
        public event GridDoubleClickEventHandler onGridDoubleClick;
        public event GridCheckedChangeEventHandler onCheckedChanged;
        public event GridCarregaRegistoSQLEventHandler onCarregaRegistoSQL;

        /// <summary>
        /// Used by every load and by UpdateRegisto; each call opens and closes its own connection.
        /// </summary>
        public string ConnectionString { get; set; } = "";
        /// <summary>
        /// Appended as " group by ..." only when TipoSQL means a text statement. SQLOrderBy is
        /// appended the same way after it.
        /// </summary>
        public string SQLGroupBy { get; set; } = "";
        public string SQLOrderBy { get; set; } = "";
        /// <summary>
        /// The table name UpdateRegisto reads from. It is placed directly in the statement text,
        /// while numregisto is sent as a parameter.
        /// </summary>
        public string TabelaNumRegisto { get; set; }
        /// <summary>"SQL": o texto é uma instrução; outro valor: o nome de um procedimento.</summary>
        public string TipoSQL { get; set; } = "SQL";
        /// <summary>Ordenação da vista (DataView.Sort), aplicada em Carrega.</summary>
        public string ViewOrderBy { get; set; } = "";
        /// <summary>true: as imagens encolhem para caber na célula; false: tamanho natural.</summary>
        public bool ImagensNoTamanhoMinimo { get; set; } = true;
        /// <summary>Quando definida, avança uma posição por registo carregado.</summary>
        public ProgressBar BarraProgresso { get; set; }
        public bool MostraMenuContextoChecks { get; set; } = true;
        public bool MostraMenuContextoImage { get; set; } = true;

        public bool MultiSelect
        {
            get { return ultraGrid1.View.MultiSelect; }
            set { ultraGrid1.View.MultiSelect = value; }
        }

        public UltraGrid UltraGrid
        {
            get { return ultraGrid1; }
        }

        /// <summary>
        /// Positions in this collection are view positions, the same indices Linha accepts.
        /// </summary>
        public RowsCollection Rows
        {
            get { return ultraGrid1.Rows; }
        }

        public WinGrid()
        {
            InitializeComponent();
            DataGridView v = ultraGrid1.View;
            // Without this the view would add its own column for every Tabela column, on top of
            // the ones CriaColuna adds.
            v.AutoGenerateColumns = false;
            v.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            v.RowHeadersVisible = false;
            v.AllowUserToDeleteRows = false;
            v.BackgroundColor = SystemColors.Window;
            // The menu is attached to the view, and View_CellMouseDown records the right-clicked
            // cell before the menu opens.
            v.ContextMenuStrip = menuContexto;
            // Binding happens before any columns exist. Each CriaColuna call then adds a table
            // column and a view column linked by DataPropertyName.
            v.DataSource = Tabela;
            v.CellClick += new DataGridViewCellEventHandler(View_CellClick);
            v.CellDoubleClick += new DataGridViewCellEventHandler(View_CellDoubleClick);
            v.CellMouseDown += new DataGridViewCellMouseEventHandler(View_CellMouseDown);
            v.CellFormatting += new DataGridViewCellFormattingEventHandler(View_CellFormatting);
            v.CellPainting += new DataGridViewCellPaintingEventHandler(View_CellPainting);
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
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.menuContexto = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuMarcar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDesmarcar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuVerImagem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuContexto.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(400, 200);
            this.ultraGrid1.TabIndex = 0;
            // 
            // menuContexto
            // 
            this.menuContexto.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMarcar,
            this.menuDesmarcar,
            this.menuVerImagem});
            this.menuContexto.Name = "menuContexto";
            this.menuContexto.Opening += new System.ComponentModel.CancelEventHandler(this.menuContexto_Opening);
            // 
            // menuMarcar
            // 
            this.menuMarcar.Name = "menuMarcar";
            this.menuMarcar.Text = "Marcar Todos";
            this.menuMarcar.Click += new System.EventHandler(this.menuMarcar_Click);
            // 
            // menuDesmarcar
            // 
            this.menuDesmarcar.Name = "menuDesmarcar";
            this.menuDesmarcar.Text = "Desmarcar Todos";
            this.menuDesmarcar.Click += new System.EventHandler(this.menuDesmarcar_Click);
            // 
            // menuVerImagem
            // 
            this.menuVerImagem.Name = "menuVerImagem";
            this.menuVerImagem.Text = "Ver Imagem";
            this.menuVerImagem.Click += new System.EventHandler(this.menuVerImagem_Click);
            // 
            // WinGrid
            // 
            this.Controls.Add(this.ultraGrid1);
            this.Name = "WinGrid";
            this.Size = new System.Drawing.Size(400, 200);
            this.menuContexto.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// alinhamento "L", "C" ou "R"; formato é o Format da célula (ex. "N2"); mascara não é usada
        /// na apresentação.
        /// </summary>
        public void CriaColuna(string key, string caption, Type tipo, int largura, string alinhamento, string formato, string mascara, bool escondida, bool editavel)
        {
            DataGridViewColumn c;
            // t is the DataTable column type, which can differ from the requested display type.
            Type t = tipo;
            if (tipo == typeof(CheckBox))
            {
                DataGridViewCheckBoxColumn cc = new DataGridViewCheckBoxColumn();
                // The checked state is stored as the int 1 or 0, not as bool, which is why drint
                // is used to read it everywhere.
                cc.TrueValue = 1;
                cc.FalseValue = 0;
                c = cc;
                t = typeof(int);
                // Read-only checkbox columns are left out of colsCheck, so clicks and the context
                // menu never change them.
                if (editavel)
                {
                    colsCheck.Add(key);
                }
            }
            else if (tipo == typeof(Icon))
            {
                DataGridViewImageColumn ci = new DataGridViewImageColumn();
                // The layout is read once, when the column is created; changing
                // ImagensNoTamanhoMinimo later does not affect existing columns.
                ci.ImageLayout = ImagensNoTamanhoMinimo ? DataGridViewImageCellLayout.Zoom : DataGridViewImageCellLayout.Normal;
                // A null NullValue stops the view from drawing its own placeholder for empty
                // cells; View_CellFormatting supplies semImagem instead.
                ci.DefaultCellStyle.NullValue = null;
                c = ci;
                // object lets a cell hold a byte[], Icon or Image exactly as loaded;
                // View_CellFormatting turns each into something drawable.
                t = typeof(object);
            }
            else
            {
                c = new DataGridViewTextBoxColumn();
            }
            c.Name = key;
            // Links the view column to the Tabela column with the same key, which is also how
            // Preenche finds it by field name.
            c.DataPropertyName = key;
            c.HeaderText = caption;
            c.Width = largura;
            c.Visible = !escondida;
            // As marcas mudam-se por clique (View_CellClick), não pela edição da célula.
            c.ReadOnly = !editavel || tipo == typeof(CheckBox);
            c.DefaultCellStyle.Format = formato;
            // Any value other than "C" or "R", null included, aligns left.
            c.DefaultCellStyle.Alignment = alinhamento == "C" ? DataGridViewContentAlignment.MiddleCenter : alinhamento == "R" ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
            // Adding a key that already exists throws DuplicateNameException here, before the view
            // column is added.
            Tabela.Columns.Add(key, t);
            ultraGrid1.View.Columns.Add(c);
        }

        /// <summary>Substitui as linhas pelas de sql (+ group by SQLGroupBy + order by SQLOrderBy).</summary>
        public void Carrega(string sql)
        {
            // The old rows are cleared before the query runs, so if the query throws, the grid is
            // left empty.
            Tabela.Rows.Clear();
            // The sort is set before loading so new rows take their place in that order. A null
            // ViewOrderBy means no sort.
            Tabela.DefaultView.Sort = ViewOrderBy ?? "";
            LeRegistos(sql);
        }

        /// <summary>Acrescenta as linhas de sql às que já estão; a última fica activa.</summary>
        public void AdicionaUmRegisto(string sql)
        {
            // Rows are appended rather than replaced. When the query returns nothing, or the
            // handler cancels every row, no row is activated.
            DataRow r = LeRegistos(sql);
            if (r != null)
            {
                Activa(r);
            }
        }

        /// <summary>
        /// Runs sql, adds the resulting rows to Tabela and returns the last row added, or null if
        /// none was added.
        /// </summary>
        private DataRow LeRegistos(string sql)
        {
            string s = sql;
            // The comparison ignores case, so "Sql" also means a text statement. Any other value,
            // null included, runs sql as a procedure name.
            bool texto = (TipoSQL ?? "").ToLower() == "sql";
            // The clauses are added only to text statements. For example, "Select a from T" with
            // both properties set to "a" becomes "Select a from T group by a order by a".
            if (texto && !string.IsNullOrEmpty(SQLGroupBy))
            {
                s += " group by " + SQLGroupBy;
            }
            if (texto && !string.IsNullOrEmpty(SQLOrderBy))
            {
                s += " order by " + SQLOrderBy;
            }
            string[] nomes;
            // All records are read into memory and the connection closed before any row reaches
            // Tabela. So handlers run with no reader open, and the progress bar's maximum is known
            // in advance.
            List<object[]> lista = new List<object[]>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(s, conn))
            {
                cmd.CommandType = texto ? CommandType.Text : CommandType.StoredProcedure;
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    nomes = Nomes(dr);
                    while (dr.Read())
                    {
                        object[] v = new object[dr.FieldCount];
                        dr.GetValues(v);
                        lista.Add(v);
                    }
                }
            }
            if (BarraProgresso != null)
            {
                BarraProgresso.Value = 0;
                // With 200 records the maximum becomes 200. Every record adds 1, cancelled ones
                // included, so the bar ends full.
                BarraProgresso.Maximum = lista.Count;
            }
            DataRow ultima = null;
            foreach (object[] v in lista)
            {
                // NewRow gives a detached row with Tabela's columns; columns the query does not
                // return stay DBNull.
                DataRow row = Tabela.NewRow();
                Preenche(row, nomes, v);
                bool cancel = false;
                if (onCarregaRegistoSQL != null)
                {
                    // The handler may edit fields, swap the row through ref, or cancel; a
                    // cancelled row is never added to Tabela.
                    onCarregaRegistoSQL(this, ref row, ref cancel);
                }
                if (!cancel)
                {
                    Tabela.Rows.Add(row);
                    ultima = row;
                }
                if (BarraProgresso != null)
                {
                    BarraProgresso.Value++;
                }
            }
            return ultima;
        }

        private static string[] Nomes(SqlDataReader dr)
        {
            // Field names in reader order, matching position by position the value arrays filled
            // by GetValues.
            string[] nomes = new string[dr.FieldCount];
            for (int i = 0; i < nomes.Length; i++)
            {
                nomes[i] = dr.GetName(i);
            }
            return nomes;
        }

        private static void Preenche(DataRow row, string[] nomes, object[] v)
        {
            for (int i = 0; i < nomes.Length; i++)
            {
                // DataColumnCollection.IndexOf falls back to a case-insensitive match, so field
                // "NOME" fills column "nome". Fields without a column are skipped.
                int c = row.Table.Columns.IndexOf(nomes[i]);
                if (c >= 0)
                {
                    row[c] = v[i];
                }
            }
        }

        /// <summary>
        /// Volta a ler de TabelaNumRegisto o registo com esse numregisto e actualiza a linha da
        /// grelha com o mesmo numregisto; onCarregaRegistoSQL só corre quando evento.
        /// </summary>
        public void UpdateRegisto(int numregisto, bool evento)
        {
            DataRow row = null;
            // Tabela needs a numregisto column or the indexer throws. The loop does not stop at a
            // match, so with duplicates the last matching row is refreshed.
            foreach (DataRow r in Tabela.Rows)
            {
                if (Efun.drint(r["numregisto"]) == numregisto)
                {
                    row = r;
                }
            }
            if (row == null)
            {
                // A number not present in the grid does nothing and sends no query.
                return;
            }
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand("Select * from " + TabelaNumRegisto + " where numregisto=@numregisto", conn))
            {
                cmd.Parameters.Add("@numregisto", SqlDbType.Int).Value = numregisto;
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                    {
                        // If the record no longer exists in the database, the grid row is left as
                        // it was.
                        return;
                    }
                    object[] v = new object[dr.FieldCount];
                    dr.GetValues(v);
                    Preenche(row, Nomes(dr), v);
                }
            }
            bool cancel = false;
            if (evento && onCarregaRegistoSQL != null)
            {
                // Unlike the load path, the row is already in Tabela here, so the handler's edits
                // change it in place.
                onCarregaRegistoSQL(this, ref row, ref cancel);
            }
            if (cancel)
            {
                // Cancelling removes the row from the grid only; the database record is untouched.
                Tabela.Rows.Remove(row);
            }
        }

        /// <summary>A linha i da grelha (pela ordem mostrada).</summary>
        private DataRow Linha(int i)
        {
            // DataBoundItem is needed because view positions follow the view's sort, set by
            // ViewOrderBy or a header click, so view row i need not be Tabela.Rows[i].
            return ((DataRowView)ultraGrid1.View.Rows[i].DataBoundItem).Row;
        }

        /// <summary>A linha activa; sem linha activa, a primeira.</summary>
        private DataRow LinhaActiva()
        {
            DataGridViewRow r = ultraGrid1.View.CurrentRow;
            // With no current row this falls back to position 0, which still needs at least one
            // row in the grid.
            return Linha(r == null ? 0 : r.Index);
        }

        private void Activa(DataRow row)
        {
            // Scans the view for the row's display position. A row not found leaves the active row
            // unchanged.
            for (int i = 0; i < ultraGrid1.View.Rows.Count; i++)
            {
                if (Linha(i) == row)
                {
                    ultraGrid1.ActiveRow = ultraGrid1.Rows[i];
                }
            }
        }

        /// <summary>O valor da coluna na linha activa (DBNull quando vazio).</summary>
        public object LeConteudo(string coluna)
        {
            return LinhaActiva()[coluna];
        }

        public object LeConteudo(int linha, string coluna)
        {
            return Linha(linha)[coluna];
        }

        public void AlteraConteudo(string coluna, object valor)
        {
            // Null is stored as DBNull.Value, the same value LeConteudo returns for empty cells.
            LinhaActiva()[coluna] = valor ?? DBNull.Value;
        }

        public void AlteraConteudo(int linha, string coluna, object valor)
        {
            Linha(linha)[coluna] = valor ?? DBNull.Value;
        }

        /// <summary>Acrescenta uma linha vazia, que fica activa, e devolve-a para ser preenchida.</summary>
        public DataRow AdicionaLinha()
        {
            // The new row has DBNull in every column. With ViewOrderBy set it can land anywhere in
            // the sorted view, and Activa finds it wherever it is.
            DataRow row = Tabela.NewRow();
            Tabela.Rows.Add(row);
            Activa(row);
            return row;
        }

        /// <summary>Índices das linhas seleccionadas, por ordem; sem selecção, a linha activa.</summary>
        private List<int> Seleccionadas()
        {
            List<int> l = new List<int>();
            foreach (DataGridViewRow r in ultraGrid1.View.SelectedRows)
            {
                // Index holds the view position, the form Linha expects.
                l.Add(r.Index);
            }
            if (l.Count == 0 && ultraGrid1.View.CurrentRow != null)
            {
                l.Add(ultraGrid1.View.CurrentRow.Index);
            }
            // Sorting puts the results in display order, not in the order the rows were selected.
            l.Sort();
            return l;
        }

        /// <summary>Os valores da coluna nas linhas seleccionadas.</summary>
        public object[] RegistosSeleccionados(string coluna)
        {
            List<object> l = new List<object>();
            foreach (int i in Seleccionadas())
            {
                l.Add(Linha(i)[coluna]);
            }
            return l.ToArray();
        }

        /// <summary>Retira da grelha (não da base de dados) as linhas seleccionadas.</summary>
        public void EliminaLinhasSeleccionadas()
        {
            // Rows are collected before any removal, because each removal shifts the view
            // positions of the rows after it and later indices would then point at the wrong rows.
            List<DataRow> l = new List<DataRow>();
            foreach (int i in Seleccionadas())
            {
                l.Add(Linha(i));
            }
            foreach (DataRow r in l)
            {
                Tabela.Rows.Remove(r);
            }
        }

        public void ReadColsWidths(string connstr, string chave)
        {
            using (SqlConnection conn = new SqlConnection(connstr))
            using (SqlCommand cmd = new SqlCommand("Select coluna,largura from GridColunas where chave=@chave", conn))
            {
                cmd.Parameters.Add("@chave", SqlDbType.VarChar, 100).Value = chave;
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        string coluna = dr["coluna"].ToString();
                        int largura = Efun.drint(dr["largura"]);
                        // Stored names not in the grid, and widths of 0 or less (NULL reads as 0),
                        // are ignored.
                        if (ultraGrid1.View.Columns.Contains(coluna) && largura > 0)
                        {
                            ultraGrid1.View.Columns[coluna].Width = largura;
                        }
                    }
                }
            }
        }

        public void SaveColsWidths(string connstr, string chave)
        {
            using (SqlConnection conn = new SqlConnection(connstr))
            using (SqlCommand cmd = new SqlCommand("Delete from GridColunas where chave=@chave", conn))
            {
                cmd.Parameters.Add("@chave", SqlDbType.VarChar, 100).Value = chave;
                conn.Open();
                // All widths for the key are deleted first and then one row is inserted per view
                // column, hidden ones included, so columns that no longer exist leave no stored
                // rows.
                cmd.ExecuteNonQuery();
                cmd.CommandText = "Insert into GridColunas (chave,coluna,largura) values (@chave,@coluna,@largura)";
                // The same command and connection are reused for every insert; only @coluna and
                // @largura change between them.
                cmd.Parameters.Add("@coluna", SqlDbType.VarChar, 100);
                cmd.Parameters.Add("@largura", SqlDbType.Int);
                foreach (DataGridViewColumn c in ultraGrid1.View.Columns)
                {
                    cmd.Parameters["@coluna"].Value = c.Name;
                    cmd.Parameters["@largura"].Value = c.Width;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Põe o valor na marca e avisa; o handler pode voltar a mudá-la.</summary>
        private void Marca(int linha, string coluna, int valor)
        {
            DataRow row = Linha(linha);
            // The value goes into Tabela rather than the cell, so it survives re-sorting and
            // View_CellPainting reads it from the bound value.
            row[coluna] = valor;
            if (onCheckedChanged != null)
            {
                onCheckedChanged(this, coluna, row);
            }
            // Repaints the row so the box shows whatever state is left after the handler runs.
            ultraGrid1.View.InvalidateRow(linha);
        }

        private void View_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row (index -1) do nothing.
            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.ColumnIndex >= 0 && colsCheck.Contains(ultraGrid1.View.Columns[e.ColumnIndex].Name))
            {
                string coluna = ultraGrid1.View.Columns[e.ColumnIndex].Name;
                // Toggles the value: 0 or empty becomes 1, and any other value becomes 0.
                Marca(e.RowIndex, coluna, Efun.drint(Linha(e.RowIndex)[coluna]) == 0 ? 1 : 0);
            }
            // The selection event fires for clicks on any column, after any toggle.
            if (onGridSelClick != null)
            {
                onGridSelClick(this, Linha(e.RowIndex));
            }
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The header row is ignored. The handler gets no row, but LeConteudo(coluna) reads the
            // active one.
            if (e.RowIndex >= 0 && onGridDoubleClick != null)
            {
                onGridDoubleClick(this);
            }
        }

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewColumn c = ultraGrid1.View.Columns[e.ColumnIndex];
            // For image columns, a byte[] goes through Funcoes.ByteArrayToImage and an Icon
            // becomes a bitmap. DBNull or any other non-Image value shows the blank semImagem.
            if (c is DataGridViewImageColumn)
            {
                if (e.Value is byte[])
                {
                    e.Value = Funcoes.ByteArrayToImage((byte[])e.Value);
                }
                else if (e.Value is Icon)
                {
                    e.Value = ((Icon)e.Value).ToBitmap();
                }
                else if (!(e.Value is Image))
                {
                    e.Value = semImagem;
                }
                // Tells the view the value is final, so it does not try to convert it again.
                e.FormattingApplied = true;
            }
        }

        /// <summary>A marca desenha-se a partir do valor 0/1 da linha.</summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && ultraGrid1.View.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // Paints the background, border and selection but not the content, then draws a
                // 13x13 flat box centred in the cell. For a 60x22 cell at (100, 40), the box
                // starts at (123, 44).
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
                Rectangle r = new Rectangle(e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - 13) / 2, 13, 13);
                // Any nonzero value draws as checked, which matches the toggle in View_CellClick.
                ControlPaint.DrawCheckBox(e.Graphics, r, ButtonState.Flat | (Efun.drint(e.Value) != 0 ? ButtonState.Checked : ButtonState.Normal));
                // Setting Handled stops the view from painting its own checkbox over this one.
                e.Handled = true;
            }
        }

        private void View_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Stored for menuContexto_Opening and menuVerImagem_Click. Only right-clicks on
                // cells reach this handler.
                linhaMenu = e.RowIndex;
                colunaMenu = e.ColumnIndex;
            }
        }

        private void menuContexto_Opening(object sender, CancelEventArgs e)
        {
            bool checks = MostraMenuContextoChecks && colsCheck.Count > 0 && Rows.Count > 0;
            bool imagem = MostraMenuContextoImage && linhaMenu >= 0 && colunaMenu >= 0
                && linhaMenu < Rows.Count && ultraGrid1.View.Rows[linhaMenu].Cells[colunaMenu].Value is byte[];
            menuMarcar.Visible = checks;
            menuDesmarcar.Visible = checks;
            menuVerImagem.Visible = imagem;
            // When neither group is visible the menu is cancelled instead of opening empty.
            e.Cancel = !checks && !imagem;
        }

        private void MarcaTodos(int valor)
        {
            // Every row and every editable checkbox column goes through Marca, so onCheckedChanged
            // fires once per cell: 10 rows and 2 columns give 20 calls.
            for (int i = 0; i < Rows.Count; i++)
            {
                foreach (string coluna in colsCheck)
                {
                    Marca(i, coluna, valor);
                }
            }
        }

        private void menuMarcar_Click(object sender, EventArgs e)
        {
            MarcaTodos(1);
        }

        private void menuDesmarcar_Click(object sender, EventArgs e)
        {
            MarcaTodos(0);
        }

        private void menuVerImagem_Click(object sender, EventArgs e)
        {
            // The clicked row becomes active first. WinGridViewImage is then shown modally with
            // the grid and the column, and disposed when it closes.
            ultraGrid1.ActiveRow = ultraGrid1.Rows[linhaMenu];
            using (WinGridViewImage f = new WinGridViewImage(ultraGrid1, colunaMenu))
            {
                f.ShowDialog();
            }
        }
    }
}
