/*
 * Lists the files stored as binary records in the DocsBin table for one ID and lets the user add,
 * change, open, extract and delete them. The constructor builds the base query filtered by that
 * ID, and Load defines the grid columns and runs it, while onCarregaRegistoSQL fills each loaded
 * row's icon. Each button handler opens its own SqlConnection, runs a parameterized command on the
 * record picked in the grid, then updates the matching grid rows or writes the blob to a file.
 * Closing saves column widths and form size under the keys read when the form opens.
 */
#pragma warning disable 1591
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.IO;

using System.Data.SqlClient;
using WProcDocs;

namespace WinJalridorLib
{
    public partial class formDocsBin : Form
    {
        /// <summary>
        /// Connection string used by every handler and handed to the grid.
        /// </summary>
        string m_connstr = "";
        string m_id = "";
        /// <summary>
        /// Base select for this ID; the insert handler appends an "and numregisto=" condition to
        /// it.
        /// </summary>
        string m_sqlBase = "";

        public formDocsBin(bool acessos, string connectionstring, string id, string Caption)
        {
            InitializeComponent();
            m_connstr = connectionstring;
            m_id = id;
            // The ID is embedded in the SQL text with single quotes doubled, so O'Neil becomes
            // 'O''Neil', and null becomes an empty string. "null as icon" gives the grid an icon
            // column that onCarregaRegistoSQL fills per row.
            m_sqlBase = string.Format("Select null as icon,docsbin.* from docsbin where ID='{0}' ", (id ?? "").Replace("'", "''"));
            labelTitulo.Text = Caption;
            // Saved form settings are read only when acessos is false, while FormClosing writes
            // them back in every case.
            if (!acessos)
            {
                Efun.ReadFormSetings("formDocsBinSize", this, connectionstring);
            }

        }


        private void formDocsBin_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Entrou nesta opção", "", 0);

            // Column names match the fields returned by m_sqlBase, including the icon column the
            // select leaves null.
            gridDocumentos.CriaColuna("NumRegisto", "NR", typeof(int), 100, "L", "", "", true, false);
            gridDocumentos.CriaColuna("icon", "", typeof(System.Drawing.Icon), 50, "C", "", "", false, false);
            gridDocumentos.CriaColuna("Descricao", "Descrição", typeof(string), 300, "L", "", "", false, false);
            gridDocumentos.CriaColuna("filename", "Ficheiro", typeof(string), 300, "L", "", "", false, false);
            gridDocumentos.CriaColuna("Observacoes", "Observações", typeof(string), 300, "L", "", "", false, false);
            gridDocumentos.CriaColuna("id", "", typeof(string), 300, "L", "", "", true, false);

            // Connection, table and ordering are assigned before Carrega runs m_sqlBase for the
            // first time.
            gridDocumentos.TipoSQL = "sql";
            gridDocumentos.ConnectionString = m_connstr;
            gridDocumentos.TabelaNumRegisto = "DocsBin";
            gridDocumentos.SQLOrderBy = "descricao";
            gridDocumentos.Carrega(m_sqlBase);
            // Multi-selection is switched on after loading; butEliminar deletes every selected
            // row.
            gridDocumentos.MultiSelect = true;
            gridDocumentos.MostraMenuContextoImage = false;
            // Widths come from the key "gridDocsBins", the same key SaveColsWidths uses in
            // FormClosing.
            gridDocumentos.ReadColsWidths(m_connstr, "gridDocsBins");


            Cursor.Current = Cursors.Default;

        }

        private void butFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void butAdicionar_Click(object sender, EventArgs e)
        {


            // Mode "N" opens the dialog with empty fields; on OK it supplies the description,
            // notes and the chosen file path in labelFicheiro.
            using (formDocsBinsIns f = new formDocsBinsIns("N", "", "", ""))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    using (SqlConnection conn = new SqlConnection(m_connstr))
                    {
                        conn.Open();
                        try
                        {
                            SqlCommand sqlcmd = new SqlCommand();
                            sqlcmd.Connection = conn;

                            // The insert and the read of the new identity run as one batch, so the
                            // @newreg output parameter receives the NumRegisto just created.
                            sqlcmd.CommandText = "Insert into DocsBin (ID,Descricao,Observacoes,bin,filename) Values (@ID,@Descricao,@Observacoes,@bin,@filename);select @newreg=@@identity";

                            sqlcmd.Parameters.Add("@ID", SqlDbType.VarChar, 40).Value = m_id;
                            sqlcmd.Parameters.Add("@Descricao", SqlDbType.VarChar, 80).Value = f.txtDescricao.Text;
                            sqlcmd.Parameters.Add("@Observacoes", SqlDbType.Text).Value = f.txtObservacoes.Text;
                            // The whole file is read as a blob, and only its name without folder
                            // is stored, so C:\docs\a.pdf is saved as a.pdf.
                            var image = Efun.FileToBlob(f.labelFicheiro.Text);
                            sqlcmd.Parameters.Add("@bin", SqlDbType.Image).Value = image;
                            sqlcmd.Parameters.Add("@filename", SqlDbType.VarChar, 256).Value = Path.GetFileName(f.labelFicheiro.Text);
                            sqlcmd.Parameters.Add("@newreg", SqlDbType.Int);
                            sqlcmd.Parameters["@newreg"].Direction = ParameterDirection.Output;

                            sqlcmd.ExecuteNonQuery();
                            int novoreg = Efun.drint(sqlcmd.Parameters["@newreg"].Value);

                            // Only the new record is added to the grid, selected by the base query
                            // plus its numregisto, instead of reloading every row.
                            gridDocumentos.AdicionaUmRegisto(string.Format("{0} and numregisto={1}", m_sqlBase, novoreg));

                            MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Inseriu Ficheiro", Path.GetFileName(f.labelFicheiro.Text), 0);

                        }
                        catch (Exception er)
                        {
                            // Any failure, in reading the file or in SQL, shows the message and
                            // skips the later steps, so the grid and log stay unchanged.
                            Efun.AlertB(string.Format("Não foi possível abrir o ficheiro seleccionado!<br></br>{0}", er.Message), "Erro", "error", "Ok");
                        }
                        conn.Close();
                    }

                }
                f.Close();
            }

        }

        private void gridDocumentos_onCarregaRegistoSQL(object source, ref DataRow row, ref bool Cancel)
        {
            // Runs for each row the grid loads; the icon comes from Efun.GetAssociatedIcon for the
            // stored file name.
            row["icon"] = Efun.GetAssociatedIcon(row["filename"].ToString(), true).ToBitmap();
        }


        private void butAlterar_Click(object sender, EventArgs e)
        {
            // The record and its values are read from the grid's current row through LeConteudo.
            if (gridDocumentos.Rows.Count == 0) return;

            Int32 numregisto = Efun.drint(gridDocumentos.LeConteudo("numregisto"));
            string Descricao = gridDocumentos.LeConteudo("descricao").ToString();
            string Observacoes = gridDocumentos.LeConteudo("observacoes").ToString();
            string filename = gridDocumentos.LeConteudo("filename").ToString();

            // Mode "A" opens the dialog prefilled with the current values so a change can be
            // detected.
            using (formDocsBinsIns f = new formDocsBinsIns("A", Descricao, Observacoes, filename))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    using (SqlConnection conn = new SqlConnection(m_connstr))
                    {
                        conn.Open();
                        try
                        {
                            SqlCommand sqlcmd = new SqlCommand();
                            sqlcmd.Connection = conn;

                            // When labelFicheiro no longer equals the stored file name, the file
                            // is read again and both bin and filename are replaced; otherwise only
                            // description and notes are updated.
                            if (f.labelFicheiro.Text != filename)
                            {
                                sqlcmd.CommandText = "update DocsBin set Descricao=@descricao,Observacoes=@observacoes,filename=@filename,bin=@bin where numregisto=@numregisto";
                                sqlcmd.Parameters.Add("@ID", SqlDbType.VarChar, 40).Value = m_id;
                                sqlcmd.Parameters.Add("@Descricao", SqlDbType.VarChar, 80).Value = f.txtDescricao.Text;
                                sqlcmd.Parameters.Add("@Observacoes", SqlDbType.Text).Value = f.txtObservacoes.Text;
                                var image = Efun.FileToBlob(f.labelFicheiro.Text);
                                sqlcmd.Parameters.Add("@bin", SqlDbType.Image).Value = image;
                                sqlcmd.Parameters.Add("@filename", SqlDbType.VarChar, 256).Value =Path.GetFileName(f.labelFicheiro.Text);
                                sqlcmd.Parameters.Add("@numregisto", SqlDbType.Int).Value = numregisto;

                                sqlcmd.ExecuteNonQuery();

                                MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Alterou Ficheiro", f.labelFicheiro.Text, 0);

                            }
                            else
                            {
                                sqlcmd.CommandText = "update DocsBin set Descricao=@descricao,Observacoes=@observacoes where numregisto=@numregisto";
                                sqlcmd.Parameters.Add("@ID", SqlDbType.VarChar, 40).Value = m_id;
                                sqlcmd.Parameters.Add("@Descricao", SqlDbType.VarChar, 80).Value = f.txtDescricao.Text;
                                sqlcmd.Parameters.Add("@Observacoes", SqlDbType.Text).Value = f.txtObservacoes.Text;
                                sqlcmd.Parameters.Add("@numregisto", SqlDbType.Int).Value = numregisto;
                                sqlcmd.ExecuteNonQuery();
                                MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Alterou Ficheiro", "Alterou Descritivos", 0);

                            }
                            // Reloads the edited row from the table, then sets the icon of the file
                            // it now holds, which the reload does not fill.
                            gridDocumentos.UpdateRegisto(numregisto, false);
                            gridDocumentos.AlteraConteudo("icon", Efun.GetAssociatedIcon(f.labelFicheiro.Text, true).ToBitmap());
                        }
                        catch (Exception er)
                        {
                            Efun.AlertB(string.Format("Não foi possível abrir o ficheiro seleccionado!<br></br>{0}", er.Message), "Erro", "error", "Ok");
                        }
                        conn.Close();
                    }

                }
                f.Close();
            }

        }

        /// <summary>
        /// Runs the base query again, replacing the grid's rows with the table's current contents.
        /// </summary>
        private void butRefresh_Click(object sender, EventArgs e)
        {
            gridDocumentos.Carrega(m_sqlBase);
        }

        private void butEliminar_Click(object sender, EventArgs e)
        {
            if (gridDocumentos.Rows.Count == 0) return;

            // Deletion goes ahead only when AlertB returns 1; any other answer just returns focus
            // to the grid.
            int n = Efun.AlertB("Confirma a Eliminação do(s) Registo(s) Seleccionado(s)?",
                    "Eliminar", "warn", "Sim", "Não", SystemColors.ControlText, SystemColors.Control);

            if (n == 1)
            {
                Cursor.Current = Cursors.WaitCursor;

                // The numregisto of every selected row is collected before anything is deleted.
                object[] regs = gridDocumentos.RegistosSeleccionados("numregisto");
                Int32 numregisto = Efun.drint(gridDocumentos.LeConteudo("numregisto"));

                SqlConnection conn = new SqlConnection(m_connstr);
                SqlCommand Cmd = new SqlCommand();
                try
                {
                    conn.Open();

                    Cmd.Connection = conn;

                    // One command is reused for all selected records, with only the parameter
                    // value changed, and each deletion is logged.
                    Cmd.CommandText = "Delete from docsbin where numregisto=@numregisto";
                    Cmd.Parameters.Add("@numregisto", SqlDbType.Int);

                    // If a delete throws, records already removed stay deleted, the finally block
                    // closes the connection and the exception leaves the handler before the grid
                    // is touched.
                    foreach (object reg in regs)
                    {
                        numregisto = Efun.drint(reg);
                        Cmd.Parameters["@numregisto"].Value = reg;
                        Cmd.ExecuteNonQuery();
                        MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Eliminou Ficheiro", "", 0);
                    }
                }
                finally
                {
                    Cmd.Dispose();
                    conn.Close();
                    conn.Dispose();
                }

                // Grid rows are removed only after every delete has run without error.
                gridDocumentos.EliminaLinhasSeleccionadas();

                Cursor.Current = Cursors.Default;


            }
            gridDocumentos.Focus();
        }

        private void butVer_Click(object sender, EventArgs e)
        {
            if (gridDocumentos.Rows.Count == 0) return;

            // Opens the record on the grid's current row; only the first row returned is used.
            Int32 numregisto = Efun.drint(gridDocumentos.LeConteudo("numregisto"));

            using (SqlConnection conn = new SqlConnection(m_connstr))
            {
                conn.Open();

                SqlCommand sqlcmd = new SqlCommand();
                sqlcmd.Connection = conn;

                sqlcmd.CommandText = "Select filename,bin from docsbin where numregisto=@numregisto";
                sqlcmd.Parameters.Add("@numregisto", SqlDbType.BigInt).Value = numregisto;

                SqlDataReader dr = sqlcmd.ExecuteReader();
                string tempfile = "";
                if (dr.Read())
                {
                    // The file is written to the temp folder under its stored name, so a second
                    // open of the same name writes to the same path.
                    tempfile = string.Format(@"{0}\{1}", Path.GetTempPath(), Path.GetFileName(dr["filename"].ToString()));
                    try
                    {
                        Efun.BlobToFile(dr["bin"], tempfile);
                        MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Abriu Ficheiro", "", 0);
                    }
                    catch (Exception er)
                    {
                        // Clearing tempfile stops the launch below when the blob could not be
                        // written.
                        tempfile = "";
                        Efun.AlertB(string.Format("Não foi possível abrir o ficheiro seleccionado!<br></br>{0}", er.Message), "Erro", "error", "Ok");
                    };

                }
                dr.Close();
                dr.Dispose();
                conn.Close();

                // With no row, or a file that could not be written, there is nothing to open.
                if (tempfile == "") return;

                // The temp file is passed to Process.Start as FileName and is left in the temp
                // folder afterwards.
                Process p = new Process();
                p.StartInfo.FileName = tempfile;
                p.Start();


            }

        }

        private void gridDocumentos_onGridDoubleClick(object source)
        {
            // Double-clicking a row runs the same path as the Abrir button; the sender and
            // arguments are not used.
            butVer_Click(new object(), new EventArgs());
        }

        private void butExtrair_Click(object sender, EventArgs e)
        {
            if (gridDocumentos.Rows.Count == 0) return;

            Int32 numregisto = Efun.drint(gridDocumentos.LeConteudo("numregisto"));
            // Dialog defaults come from the stored name, so relatorio.pdf gives DefaultExt ".pdf"
            // and Filter "(*.pdf)|*.pdf"; a name without extension gives "()|*".
            string filename = Path.GetFileName(gridDocumentos.LeConteudo("filename").ToString());
            saveFileDialog1.DefaultExt = Path.GetExtension(filename);
            saveFileDialog1.FileName = filename;
            saveFileDialog1.Filter = string.Format("(*{0})|*{0}", Path.GetExtension(filename));
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                using (SqlConnection conn = new SqlConnection(m_connstr))
                {

                    conn.Open();

                    SqlCommand sqlcmd = new SqlCommand();
                    sqlcmd.Connection = conn;

                    sqlcmd.CommandText = "Select filename,bin from docsbin where numregisto=@numregisto";
                    sqlcmd.Parameters.Add("@numregisto", SqlDbType.BigInt).Value = numregisto;

                    SqlDataReader Reader = sqlcmd.ExecuteReader();
                    if (Reader.Read())
                    {
                        try
                        {
                            // The blob is written to the path chosen in the dialog; success and
                            // failure are both reported through AlertB.
                            Efun.BlobToFile(Reader["bin"], saveFileDialog1.FileName);
                            Efun.AlertB("Ficheiro Extraido com sucesso!", "Extrair", "info", "OK");
                            MainMod1.MovLog(DateTime.Now, "Inserir Ficheiros", "Extraiu Ficheiro", "", 0);
                        }
                        catch (Exception er)
                        {
                            Efun.AlertB(string.Format("Não foi possível extrair o ficheiro!<br></br>{0}", er.Message), "Extrair", "info", "OK");
                        }

                    }
                    Reader.Close();
                    Reader.Dispose();
                    conn.Close();

                }
            }
        }

        private void formDocsBin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves under the same keys read by ReadColsWidths in Load and ReadFormSetings in the
            // constructor.
            gridDocumentos.SaveColsWidths(m_connstr, "gridDocsBins");
            Efun.SaveFormSetings("formDocsBinSize", this, m_connstr);

        }

    }
}
#pragma warning restore 1591
