/*
 * Tests the Pesquisas lookups against eight code tables, each seeded with the codes '0097' and
 * 'A97'. One test opens the formPesca picker and answers it through Dialogos.Quando: it reads the
 * grid, filters it by typing, presses OK, and then checks the code and description written back.
 * The other tests call the lookups with a typed code and no picker. They check that a numeric code
 * is zero-padded to four digits, that letters are upper-cased, that an unknown code clears the
 * description, and that an empty code shows the caption passed in.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using WinJalridorLib;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>The eight lookups of Pesquisas through WinPesca.</summary>
    public class PesquisasTestes
    {
        /// <summary>
        /// The order matters: index i pairs each table with the lookup at the same index in the
        /// delegate array of the second test.
        /// </summary>
        static readonly string[] tabelas = { "Classificacao", "Situacoes", "Localizacao", "Freguesias", "Profissoes", "Capas", "CodigosPostais", "Parentescos" };

        /// <summary>
        /// xUnit builds a new instance for each test, so the seed rows are reset before every test.
        /// </summary>
        public PesquisasTestes()
        {
            BaseDados.Inicia();
            foreach (string t in tabelas)
            {
                // Deleting first keeps reruns from inserting the same codes twice.
                BaseDados.Exec("Delete from " + t + " where codigo in ('0097','A97')");
                BaseDados.Exec("Insert into " + t + " (codigo,descricao) values ('0097',@p0)", "Pesquisa 97 " + t);
                BaseDados.Exec("Insert into " + t + " (codigo,descricao) values ('A97',@p0)", "Pesquisa A97 " + t);
            }
        }

        [Fact]
        public void Pesquisa_EscolherNaListaPreencheCodigoEDescricao()
        {
            TextBox codigo = new TextBox();
            Label descricao = new Label();
            int linhas = 0, filtradas = 0;
            Dialogos.Quando<formPesca>(f =>
            {
                WinGrid g = Dialogos.Todos(f).OfType<WinGrid>().First();
                linhas = g.Rows.Count;
                // The filter keeps only rows matching the typed text, and the test expects exactly
                // one match.
                Dialogos.Todos(f).OfType<TextBox>().First().Text = "Pesquisa A97";
                filtradas = g.Rows.Count;
                ((Button)f.Controls.Find("butOK", true)[0]).PerformClick();
            });
            // With the third argument true the picker opens, and the handler queued above answers
            // it.
            Pesquisas.PesquisaClassifica(codigo, descricao, true, "");
            // Zero pending means the queued picker answer was used.
            Assert.Equal(0, Dialogos.Pendentes);
            // Before filtering, the grid listed every row of the table.
            Assert.Equal((int)BaseDados.Valor("Select count(*) from Classificacao"), linhas);
            Assert.Equal(1, filtradas);
            Assert.Equal("A97", codigo.Text);
            Assert.Equal("Pesquisa A97 Classificacao", descricao.Text);
        }

        [Fact]
        public void Pesquisas_OitoTabelas_CodigoComZerosEDescricao()
        {
            Action<object, object, bool, string>[] pesquisas =
            {
                Pesquisas.PesquisaClassifica, Pesquisas.PesquisaSituacoes, Pesquisas.PesquisaLocalizacao, Pesquisas.PesquisaFreguesias,
                Pesquisas.PesquisaProfissoes, Pesquisas.PesquisaCapas, Pesquisas.PesquisaCodigosPostais, Pesquisas.PesquisaParentescos
            };
            for (int i = 0; i < tabelas.Length; i++)
            {
                TextBox codigo = new TextBox { Text = "97" };
                Label descricao = new Label();
                // "97" becomes "0097": the code is left-padded with zeros to four characters
                // before the lookup.
                pesquisas[i](codigo, descricao, false, "Todas");
                Assert.Equal("0097", codigo.Text);
                Assert.Equal("Pesquisa 97 " + tabelas[i], descricao.Text);
            }
        }

        [Fact]
        public void Pesquisa_CodigoDesconhecidoVazioELetras()
        {
            TextBox codigo = new TextBox { Text = "96" };
            Label descricao = new Label { Text = "antiga" };
            // "96" is padded to "0096", but no row has that code, so the old description "antiga"
            // is cleared.
            Pesquisas.PesquisaSituacoes(codigo, descricao, false, "");
            Assert.Equal("0096", codigo.Text);
            Assert.Equal("", descricao.Text);

            codigo.Text = "a97";
            Pesquisas.PesquisaSituacoes(codigo, descricao, false, "");
            Assert.Equal("A97", codigo.Text);
            Assert.Equal("Pesquisa A97 Situacoes", descricao.Text);

            codigo.Text = "";
            Pesquisas.PesquisaSituacoes(codigo, descricao, false, "");
            Assert.Equal("", descricao.Text);
            descricao.Text = "antiga";
            // With an empty code the fourth argument becomes the description.
            Pesquisas.PesquisaSituacoes(codigo, descricao, false, "Todas as Situações");
            Assert.Equal("Todas as Situações", descricao.Text);
        }
    }
}
