/*
 * Drives formProcessosDocumentos against the database. The constructor rebuilds process DOCT-1
 * with members Ana and Bruno, documents D971 to D973 of classification D97 plus D981 of D98, and
 * one required document, D971 for Ana. Each test opens the form and sets up answers to its modal
 * dialogs through Dialogos before pressing the button that opens them. It then checks both the
 * grids and the DocumentosObrig table. Clica, Linha and Marcas click and read WinGrid cells, and
 * DataEntrega drives the delivery-date dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WinJalridorLib;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>formProcessosDocumentos: required documents per member and their delivery dates.</summary>
    public class DocumentosTestes
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test. The
        /// deletes come first so that rows left by an earlier run do not clash with the inserts.
        /// </summary>
        public DocumentosTestes()
        {
            BaseDados.Inicia();
            BaseDados.Exec("Delete from Processos where id='DOCT-1';Delete from Agregado where processo='DOCT-1';Delete from DocumentosObrig where idprocesso='DOCT-1';Delete from Documentos where codigo in ('D971','D972','D973','D981')");
            BaseDados.Exec("Insert into Processos (id,nome,classificacao,datalimite) values ('DOCT-1','Processo Docs','D97','2024-06-30')");
            BaseDados.Exec("Insert into Agregado (processo,id,nome) values ('DOCT-1','DOCT-1-A','Ana Docs');Insert into Agregado (processo,id,nome) values ('DOCT-1','DOCT-1-B','Bruno Docs')");
            // D981 has classification D98, so it must stay out of the D97 lists that Marcas
            // checks.
            BaseDados.Exec("Insert into Documentos (codigo,descricao,classificacao) values ('D971','Doc Um','D97');Insert into Documentos (codigo,descricao,classificacao) values ('D972','Doc Dois','D97');"
                + "Insert into Documentos (codigo,descricao,classificacao) values ('D973','Doc Tres','D97');Insert into Documentos (codigo,descricao,classificacao) values ('D981','Doc Outra','D98')");
            // Ana's single required document is why the form starts with one row and why her list
            // shows D971=1.
            BaseDados.Exec("Insert into DocumentosObrig (idprocesso,idagregado,documento) values ('DOCT-1','DOCT-1-A','D971')");
        }

        /// <summary>A left click on the cell, as the mouse gives it to the grid.</summary>
        internal static void Clica(WinGrid g, int linha, string coluna)
        {
            DataGridView v = g.UltraGrid.View;
            // GetCellDisplayRectangle returns Rectangle.Empty for a cell that is not displayed, so
            // the row must be visible for the click to land on it.
            Rectangle r = v.GetCellDisplayRectangle(v.Columns[coluna].Index, linha, false);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            // OnMouseDown and OnMouseUp are protected, so they are called through reflection; the
            // grid's own mouse handling then runs as it does for a real click.
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(DataGridView).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { e });
        }

        static int Linha(WinGrid g, string coluna, string valor)
        {
            // First throws InvalidOperationException when no row holds the value.
            return Enumerable.Range(0, g.Rows.Count).First(i => g.LeConteudo(i, coluna).ToString() == valor);
        }

        static string Marcas(WinGrid g)
        {
            // The pairs are sorted so that row order does not matter, giving strings such as
            // "D971=1 D972=0 D973=0".
            return string.Join(" ", Enumerable.Range(0, g.Rows.Count).Select(i => g.LeConteudo(i, "codigo") + "=" + g.LeConteudo(i, "c")).OrderBy(x => x));
        }

        static formProcessosDocumentos Abre()
        {
            formProcessosDocumentos f = new formProcessosDocumentos(false, "DOCT-1", "D97");
            f.Show();
            return f;
        }

        static void Prime(Control f, string botao)
        {
            ((Button)f.Controls.Find(botao, true)[0]).PerformClick();
        }

        static WinGrid Grelha(Form f)
        {
            return (WinGrid)f.Controls.Find("gridDocumentos", true)[0];
        }

        static object Entregue(string documento)
        {
            return BaseDados.Valor("Select dataentregue from DocumentosObrig where idprocesso='DOCT-1' and documento=@p0", documento);
        }

        [Fact]
        public void Inserir_MarcaDocumentosNovosDoElemento()
        {
            formProcessosDocumentos f = Abre();
            string deBruno = "", deAna = "", depois = "";
            // The handler is registered before the Prime call below that presses the button
            // opening the dialog.
            Dialogos.Quando<formProcessosDocumentosIns>(d =>
            {
                Clica(d.gridAgregado, Linha(d.gridAgregado, "Nome", "Bruno Docs"), "Nome");
                deBruno = Marcas(d.gridDocumentos);
                Clica(d.gridAgregado, Linha(d.gridAgregado, "Nome", "Ana Docs"), "Nome");
                deAna = Marcas(d.gridDocumentos);
                // The expected result shows that clicking the already required D971 leaves it
                // marked, while clicking D972 marks it.
                Clica(d.gridDocumentos, Linha(d.gridDocumentos, "codigo", "D971"), "c");
                Clica(d.gridDocumentos, Linha(d.gridDocumentos, "codigo", "D972"), "c");
                depois = Marcas(d.gridDocumentos);
                Prime(d, "butInserir");
            });
            Prime(f, "butInserir");
            // No pending handler means the insert dialog did open and was handled.
            Assert.Equal(0, Dialogos.Pendentes);
            Assert.Equal("D971=0 D972=0 D973=0", deBruno);
            Assert.Equal("D971=1 D972=0 D973=0", deAna);
            Assert.Equal("D971=1 D972=1 D973=0", depois);
            // These are Ana's counts per document, with "%" counting all of them. A total of 2
            // means D971 was not inserted a second time.
            Assert.Equal("1 1 0 2", string.Join(" ", new[] { "D971", "D972", "D973", "%" }.Select(d =>
                BaseDados.Valor("Select count(*) from DocumentosObrig where idprocesso='DOCT-1' and idagregado='DOCT-1-A' and documento like @p0", d))));
            WinGrid g = Grelha(f);
            // The grid shows the seeded row plus the new one, and row 1 is Ana's Doc Dois.
            Assert.Equal(2, g.Rows.Count);
            Assert.Equal("Ana Docs Doc Dois", g.LeConteudo(1, "nome") + " " + g.LeConteudo(1, "descricao"));
            f.Close();
        }

        [Fact]
        public void Eliminar_SoDepoisDeConfirmar()
        {
            formProcessosDocumentos f = Abre();
            // Answering "Não" must leave both the grid and the table with the one seeded row.
            Dialogos.Botao("Não");
            Prime(f, "butEliminar");
            Assert.Equal(1, Grelha(f).Rows.Count);
            Assert.Equal(1, BaseDados.Valor("Select count(*) from DocumentosObrig where idprocesso='DOCT-1'"));
            string pergunta = "";
            Dialogos.Botao("Sim", m => pergunta = m);
            Prime(f, "butEliminar");
            Assert.Equal(0, Dialogos.Pendentes);
            Assert.Contains("Confirma a Eliminação", pergunta);
            Assert.Equal(0, Grelha(f).Rows.Count);
            Assert.Equal(0, BaseDados.Valor("Select count(*) from DocumentosObrig where idprocesso='DOCT-1'"));
            f.Close();
        }

        /// <summary>
        /// Data de Entrega with data written and saved; gives the date the dialog opened with and
        /// the text of the warning that came up (null when none).
        /// </summary>
        static string DataEntrega(formProcessosDocumentos f, string data, out string aviso)
        {
            string inicial = null, a = null;
            Dialogos.Quando<formProcessosDocumentosDataEnt>(d =>
            {
                // This is read before it is overwritten, so it is the date the dialog opened with.
                inicial = d.edatDataEntregue.ConteudoAMD;
                d.edatDataEntregue.ConteudoAMD = data;
                // Later, so that this answer is done before the warning needs the next one.
                d.BeginInvoke(new Action(() => Prime(d, "butGravar")));
            });
            // If no warning comes up, this answer is never used and a stays null; Limpa runs after
            // the press so the answer does not carry into the next call.
            Dialogos.Botao("OK", m => a = m);
            Prime(f, "butDataEntrega");
            Dialogos.Limpa();
            aviso = a;
            return inicial;
        }

        [Fact]
        public void DataEntrega_AvisaDepoisDaDataLimiteEGrava()
        {
            formProcessosDocumentos f = Abre();
            string aviso;
            // Nothing has been delivered yet, so the dialog opens on today. 2024-07-01 is one day
            // after the datalimite 2024-06-30 seeded above, so the warning appears.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), DataEntrega(f, "2024-07-01", out aviso));
            Assert.Contains("Data superior à data limite de entrega!", aviso);
            Assert.Equal("2024-07-01", Entregue("D971"));
            Assert.Equal("2024-07-01", Grelha(f).LeConteudo("dataentregue"));

            // The second opening shows the date saved the first time. 2024-06-30 equals the limit,
            // and it brings no warning.
            Assert.Equal("2024-07-01", DataEntrega(f, "2024-06-30", out aviso));
            Assert.Null(aviso);
            Assert.Equal("2024-06-30", Entregue("D971"));
            f.Close();
        }
    }
}
