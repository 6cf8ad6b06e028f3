/*
 * Drives the real main window and process forms end to end: menu rights, the process list,
 * creating, changing and viewing a process with its household members. Modal dialogs are answered
 * through Dialogos. The Quando wrapper runs each answer inside the dialog's own message loop, and
 * any exception it throws is saved in the static erro. Fim rethrows that exception and fails if
 * any queued answer was never used, so each test calls it after the modal sequence it started. A
 * timer closes modals left open past ten seconds, and shared seed codes are inserted once per run,
 * guarded by preparado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using WinJalridorLib;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>The main window's rights, the process list, a new process, its change with members and its view.</summary>
    public class Processos : IDisposable
    {
        /// <summary>
        /// Static so the seed codes are inserted once per test run; inserting them again would
        /// repeat the codes in each table.
        /// </summary>
        static bool preparado;
        /// <summary>
        /// Holds the first failure raised inside a dialog handler or by the watchdog; it is reset
        /// in every constructor.
        /// </summary>
        static Exception erro;
        readonly Timer guarda;

        public Processos()
        {
            BaseDados.Inicia();
            erro = null;
            // A window left without an answer is closed after a while, so the test fails instead of waiting for ever.
            DateTime limite = DateTime.Now.AddSeconds(10);
            // Checked four times a second, but it acts only after the limit has passed.
            guarda = new Timer { Interval = 250 };
            guarda.Tick += (s, e) =>
            {
                if (DateTime.Now < limite) return;
                // Newest modal first, so a nested dialog closes before its parent; ToList copies
                // the list because closing changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).Reverse().ToList())
                {
                    // Only the first failure is kept, so closing several windows reports the
                    // original cause.
                    if (erro == null) erro = new TimeoutException("Janela sem resposta: " + f.Text);
                    f.Close();
                }
            };
            guarda.Start();
            if (preparado) return;
            preparado = true;
            // Each entry is "Table:code", and each description is "Teste " plus the code, which
            // the label checks expect. Parentescos gets two codes: TPAR and TPA2 become the two
            // extra members in the change test.
            foreach (string t in new[] { "Classificacao:TCLA", "Situacoes:TSIT", "Localizacao:TLOC", "Freguesias:TFRE", "Capas:TCAP", "Parentescos:TPAR", "Parentescos:TPA2", "Profissoes:TPRO", "CodigosPostais:9999-001" })
            {
                string[] p = t.Split(':');
                BaseDados.Exec("insert into " + p[0] + " (codigo,descricao) values (@p0,@p1)", p[1], "Teste " + p[1]);
            }
        }

        public void Dispose()
        {
            guarda.Dispose();
        }

        internal static int Conta(string sql, params object[] valores)
        {
            // Convert handles whatever numeric type the count comes back as.
            return Convert.ToInt32(BaseDados.Valor(sql, valores));
        }

        static T C<T>(Control f, string nome) where T : Control
        {
            // Searches nested children by name; a missing name throws when indexing the empty
            // result.
            return (T)f.Controls.Find(nome, true)[0];
        }

        static void Clica(Control f, string nome)
        {
            C<Button>(f, nome).PerformClick();
        }

        /// <summary>
        /// Acts on the next modal T inside its own message loop once the answer is taken, so the
        /// dialogs that the action opens get the answers queued after it.
        /// </summary>
        static void Quando<T>(Action<T> accao) where T : Form
        {
            // Errors are caught here because they would otherwise be thrown inside the dialog's
            // loop. Closing the form lets ShowDialog return, and Fim reports the saved error.
            Dialogos.Quando<T>(f => f.BeginInvoke((Action)(() =>
            {
                try { accao(f); }
                catch (Exception e) { if (erro == null) erro = e; f.Close(); }
            })));
        }

        static void Fim()
        {
            // ExceptionDispatchInfo rethrows on the test thread and keeps the original stack
            // trace.
            if (erro != null) ExceptionDispatchInfo.Capture(erro).Throw();
            // An answer queued but never consumed means an expected dialog did not appear.
            Assert.Equal(0, Dialogos.Pendentes);
        }

        static bool Selecciona(WinGrid g, string coluna, string valor)
        {
            for (int i = 0; i < g.Rows.Count; i++)
            {
                // Compares the cell's text; the first match becomes the active row and the search
                // stops.
                if (g.LeConteudo(i, coluna).ToString() == valor)
                {
                    g.UltraGrid.ActiveRow = g.Rows[i];
                    return true;
                }
            }
            return false;
        }

        static void DuploClique(WinGrid g)
        {
            DataGridView v = g.UltraGrid.View;
            // Calls the protected OnCellDoubleClick on column 0 of the current row (row 0 when
            // none), so the grid's double-click handlers run as for a real click.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { new DataGridViewCellEventArgs(0, v.CurrentRow == null ? 0 : v.CurrentRow.Index) });
        }

        static void NovoProcesso(string id, string nome)
        {
            // Uses the codes seeded in the constructor so every lookup on the process resolves.
            BaseDados.Exec("insert into Processos (id,nome,classificacao,situacao,localizacao,freguesia,capa,codigopostal) values (@p0,@p1,'TCLA','TSIT','TLOC','TFRE','TCAP','9999-001')", id, nome);
            // Adds the requester as a member with kinship '0000' and id "<process>-req".
            BaseDados.Exec("insert into Agregado (processo,id,nome,grauparentesco) values (@p0,@p1,@p2,'0000')", id, id + "-req", nome);
        }

        [Fact]
        public void Principal_RegistaFormulariosEDireitosDoMenu()
        {
            // Gives user ana a form-level row for formProcessos with Enabled 0, so ana's first
            // submenu item is disabled while sa's stays enabled.
            BaseDados.Exec("insert into Acessos (Utilizador,FormName,FormCaption,ControlName,ControlCaption,TipoReg,Enabled,Visible) values ('ana','formProcessos','Processos','','',1,0,1)");
            foreach (string u in new[] { "sa", "ana" })
            {
                MainMod.SQLLogin = u;
                using (formPrincipal p = new formPrincipal())
                {
                    p.Show();
                    ToolStripMenuItem topo = (ToolStripMenuItem)p.MainMenuStrip.Items[0];
                    Assert.True(topo.Enabled);
                    Assert.Equal(u == "sa", topo.DropDownItems[0].Enabled);
                }
            }
            // Run twice: still one row per form and per button.
            foreach (string n in new[] { "formLocalizacao", "formLocalizacaoImprimir", "formClassificacao", "formClassificacaoImprimir", "formSituacoes", "formSituacoesImprimir", "formFreguesias", "formFreguesiasImprimir", "formParentescos", "formParentescosImprimir", "formDocumentos", "formDocumentosImprimir", "formPostais", "formPostaisImprimir", "formImprimeDocsFalta", "formImprimeDocsCompletos", "formImprimeProcessos", "formProfissoes", "formProfissoesImprimir", "formCapas", "formCapasImprimir", "formConfigura", "formUtilizadores", "formLogUtilizador", "formBackups", "formProcessos", "formProcessosDocumentos" })
                Assert.True(1 == Conta("select count(*) from Acessos where Utilizador='XXXX' and TipoReg=1 and ControlName='' and FormCaption<>'' and FormName=@p0", n), n);
            // User 'XXXX' holds the registered rights: the five process buttons are present, and
            // the next check shows formProcessos has no other button rows.
            Assert.Equal(5, Conta("select count(*) from Acessos where Utilizador='XXXX' and TipoReg=2 and FormName='formProcessos' and ControlName in ('butNovo','butAlterar','butVer','butDocumentos','butFicheiros')"));
            Assert.Equal(5, Conta("select count(*) from Acessos where Utilizador='XXXX' and TipoReg=2 and FormName='formProcessos'"));
        }

        [Fact]
        public void Processos_BotaoSemDireitoEDuploClique()
        {
            NovoProcesso("teste-direitos", "Processo Direitos");
            // joao has butAlterar disabled. Rights are read when the double-click happens: after
            // switching to sa, the same double-click opens formProcessosIns.
            BaseDados.Exec("insert into Acessos (Utilizador,FormName,ControlName,TipoReg,Enabled,Visible) values ('joao','formProcessos','butAlterar',2,0,1)");
            MainMod.SQLLogin = "joao";
            bool aberto = false;
            using (formProcessos f = new formProcessos(false))
            {
                f.Show();
                WinGrid g = C<WinGrid>(f, "gridProcessos");
                Assert.True(Selecciona(g, "id", "teste-direitos"));
                Assert.False(C<Button>(f, "butAlterar").Enabled);
                Assert.True(C<Button>(f, "butNovo").Enabled);
                Dialogos.Quando<formProcessosIns>(i => { aberto = true; i.Close(); });
                DuploClique(g);
                Assert.False(aberto);
                MainMod.SQLLogin = "sa";
                DuploClique(g);
                Assert.True(aberto);
            }
            Fim();
        }

        [Fact]
        public void Processos_NovoComValoresPorOmissaoVerificacoesEGravacao()
        {
            BaseDados.Exec("delete from Configuracao");
            // Defaults TCLA, TSIT and TLOC should prefill the first three fields of a new process,
            // which the dialog checks.
            BaseDados.Exec("insert into Configuracao values ('TCLA','TSIT','TLOC')");
            MainMod.LeConfiguracao();
            string[] campos = { "txtClassifica", "txtSituacao", "txtLocalizacao", "txtFreguesia", "txtCapa", "txtCodigoPostal", "txtNome" };
            string[] valores = { "TCLA", "TSIT", "TLOC", "TFRE", "TCAP", "9999-001", "Processo Novo Teste" };
            List<string> avisos = new List<string>();
            int logs = Conta("select count(*) from LogUtilizador where utilizador='sa' and accao in ('Criou novo registo','Criou agregados')");
            using (formProcessos f = new formProcessos(false))
            {
                f.Show();
                WinGrid g = C<WinGrid>(f, "gridProcessos");
                int linhas = g.Rows.Count;
                Quando<formProcessosIns>(i =>
                {
                    for (int k = 0; k < 3; k++)
                    {
                        Assert.Equal(valores[k], C<TextBox>(i, campos[k]).Text);
                        Assert.Equal("Teste " + valores[k], C<Label>(i, campos[k].Replace("txt", "label")).Text);
                    }
                    foreach (string c in campos) C<TextBox>(i, c).Text = "";
                    // Every field is cleared and then filled one at a time, with an OK queued
                    // before each save. Example: k=0 has all fields empty, so the save warns about
                    // classification, and then classification is filled. The warnings therefore
                    // come in the order of campos, as asserted below.
                    for (int k = 0; k < campos.Length; k++)
                    {
                        Dialogos.Botao("OK", avisos.Add);
                        Clica(i, "butGravar");
                        C<TextBox>(i, campos[k]).Text = valores[k];
                    }
                    // The date is given year-month-day and stored the same way, as the query below
                    // checks.
                    C<WinData>(i, "edatDataCriacao").ConteudoAMD = "2024-05-01";
                    Clica(i, "butGravar");
                });
                Clica(f, "butNovo");
                Fim();
                Assert.Equal(new[] { "A classificação não pode ser vazia!", "A situação não pode ser vazia!", "A localização não pode ser vazia!", "A freguesia não pode ser vazia!", "A capa não pode ser vazia!", "O Código Postal não pode ser vazio!", "O nome do requerente não pode ser vazio!" }, avisos);
                Assert.Equal(1, Conta("select count(*) from Processos where nome='Processo Novo Teste' and classificacao='TCLA' and situacao='TSIT' and localizacao='TLOC' and freguesia='TFRE' and capa='TCAP' and codigopostal='9999-001' and datacriacao='2024-05-01'"));
                string id = BaseDados.Valor("select id from Processos where nome='Processo Novo Teste'").ToString();
                Assert.Equal(1, Conta("select count(*) from Agregado where processo=@p0 and grauparentesco='0000' and nome='Processo Novo Teste' and observacoes like 'Inserido Automaticamente'", id));
                // Saving logs two entries: the process and its members.
                Assert.Equal(logs + 2, Conta("select count(*) from LogUtilizador where utilizador='sa' and accao in ('Criou novo registo','Criou agregados')"));
                Assert.Equal(linhas + 1, g.Rows.Count);
                // The new process is the current row of the list.
                Assert.Equal(id, g.LeConteudo("id"));

                // A process with an id already in use is refused and the window stays open.
                avisos.Clear();
                bool aberta = false;
                Quando<formProcessosIns>(i =>
                {
                    for (int k = 0; k < campos.Length; k++) C<TextBox>(i, campos[k]).Text = valores[k];
                    C<TextBox>(i, "txtNome").Text = "Processo Duplicado";
                    C<TextBox>(i, "txtID").Text = id;
                    Dialogos.Botao("OK", avisos.Add);
                    Clica(i, "butGravar");
                    // DialogResult still None means the refused save left the window open.
                    aberta = i.DialogResult == DialogResult.None;
                    Clica(i, "butCancelar");
                });
                Clica(f, "butNovo");
                Fim();
                Assert.Equal(new[] { "Código já existente!" }, avisos);
                Assert.True(aberta);
                Assert.Equal(0, Conta("select count(*) from Processos where nome='Processo Duplicado'"));
                // The refused duplicate added no member to the existing process.
                Assert.Equal(1, Conta("select count(*) from Agregado where processo=@p0", id));
                Assert.Equal(linhas + 1, g.Rows.Count);
            }
        }

        [Fact]
        public void Processos_AlterarComAgregado()
        {
            NovoProcesso("teste-alterar", "Processo Alterar");
            BaseDados.Exec("insert into Agregado (processo,id,nome,grauparentesco) values ('teste-alterar','ag-filho','Filho','TPAR')");
            BaseDados.Exec("insert into Agregado (processo,id,nome,grauparentesco) values ('teste-alterar','ag-avo','Avo','TPA2')");
            int logs = Conta("select count(*) from LogUtilizador where accao like 'Alterou%'");
            List<string> avisos = new List<string>();
            using (formProcessos f = new formProcessos(false))
            {
                f.Show();
                WinGrid lista = C<WinGrid>(f, "gridProcessos");
                Assert.True(Selecciona(lista, "id", "teste-alterar"));
                Quando<formProcessosIns>(i =>
                {
                    WinGrid g = C<WinGrid>(i, "gridAgregado");
                    // The requester plus the two seeded members.
                    Assert.Equal(3, g.Rows.Count);
                    Quando<formProcessosInsAgregadoIns>(a =>
                    {
                        // Three saves: an empty name warns, a missing kinship warns, and the third
                        // stores Neto.
                        Dialogos.Botao("OK", avisos.Add);
                        Clica(a, "butGravar");
                        a.txtNome.Text = "Neto";
                        Dialogos.Botao("OK", avisos.Add);
                        Clica(a, "butGravar");
                        a.txtParentesco.Text = "TPAR";
                        a.txtProfissao.Text = "TPRO";
                        a.valVencimento.Valor = 500.5;
                        Clica(a, "butGravar");
                    });
                    Clica(i, "butAdicionarAgregado");
                    Assert.Equal(4, g.Rows.Count);
                    // Leaving with unsaved member changes asks first; answering Cancelar keeps the
                    // window open.
                    Dialogos.Botao("Cancelar", avisos.Add);
                    Clica(i, "butCancelar");
                    Assert.Equal(DialogResult.None, i.DialogResult);
                    Assert.True(Selecciona(g, "nome", "Filho"));
                    Quando<formProcessosInsAgregadoIns>(a =>
                    {
                        Assert.Equal("Teste TPAR", a.labelParentesco.Text);
                        a.txtNome.Text = "Filho Mais Velho";
                        Clica(a, "butGravar");
                    });
                    Clica(i, "butAlterarAgredado");
                    // The requester row ('0000') cannot be deleted; OK answers the warning.
                    Selecciona(g, "grauparentesco", "0000");
                    Dialogos.Botao("OK", avisos.Add);
                    Clica(i, "butEliminarAgregado");
                    Selecciona(g, "nome", "Avo");
                    // Answering Não keeps Avo, so the count stays at 4; Sim then removes it.
                    Dialogos.Botao("Não");
                    Clica(i, "butEliminarAgregado");
                    Assert.Equal(4, g.Rows.Count);
                    Dialogos.Botao("Sim", avisos.Add);
                    Clica(i, "butEliminarAgregado");
                    Assert.Equal(3, g.Rows.Count);
                    C<TextBox>(i, "txtNome").Text = "Processo Alterado";
                    Clica(i, "butGravar");
                });
                Clica(f, "butAlterar");
                Fim();
                Assert.Equal(new[] { "O nome não pode ser vazio!", "O parentesco não pode ser vazio!", "Alterou o agregado deste processo!" + Environment.NewLine + "Se continuar, perde as alterações efectuadas!", "Não pode eliminar o registo do requerente!", "Confirma a Eliminação do(s) Registo(s) Seleccionado(s)?" }, avisos);
                Assert.Equal("Processo Alterado", lista.LeConteudo("nome"));
                Assert.Equal(1, Conta("select count(*) from Processos where id='teste-alterar' and nome='Processo Alterado'"));
                Assert.Equal(3, Conta("select count(*) from Agregado where processo='teste-alterar'"));
                // The requester's name follows the new process name.
                Assert.Equal(1, Conta("select count(*) from Agregado where processo='teste-alterar' and grauparentesco='0000' and nome='Processo Alterado'"));
                Assert.Equal(1, Conta("select count(*) from Agregado where processo='teste-alterar' and id='ag-filho' and nome='Filho Mais Velho' and grauparentesco='TPAR'"));
                // Guid.Parse throws unless the new member was given a GUID id.
                Guid.Parse(BaseDados.Valor("select id from Agregado where processo='teste-alterar' and nome='Neto' and grauparentesco='TPAR' and profissao='TPRO' and vencimento=500.5").ToString());
                Assert.Equal(logs + 2, Conta("select count(*) from LogUtilizador where accao like 'Alterou%'"));

                // A member changed or deleted, each alone, makes leaving ask; "Continuar" keeps the database as it was.
                for (int k = 0; k < 2; k++)
                {
                    // k is captured, but Clica blocks until the modal closes and Fim runs within
                    // the same iteration, so the handler sees that iteration's value.
                    Quando<formProcessosIns>(i =>
                    {
                        Selecciona(C<WinGrid>(i, "gridAgregado"), "nome", "Neto");
                        if (k == 0)
                        {
                            Quando<formProcessosInsAgregadoIns>(a => Clica(a, "butGravar"));
                            Clica(i, "butAlterarAgredado");
                        }
                        else
                        {
                            Dialogos.Botao("Sim");
                            Clica(i, "butEliminarAgregado");
                        }
                        // Continuar leaves without saving, which the count of 3 below confirms.
                        Dialogos.Botao("Continuar");
                        Clica(i, "butCancelar");
                    });
                    Clica(f, "butAlterar");
                    Fim();
                }
                Assert.Equal(3, Conta("select count(*) from Agregado where processo='teste-alterar'"));
            }
        }

        [Fact]
        public void Processos_VerTudoDesactivado()
        {
            NovoProcesso("teste-ver", "Processo Ver");
            using (formProcessos f = new formProcessos(false))
            {
                f.Show();
                Assert.True(Selecciona(C<WinGrid>(f, "gridProcessos"), "id", "teste-ver"));
                bool membro = false;
                Quando<formProcessosIns>(i =>
                {
                    Assert.Equal("Processo Ver", C<TextBox>(i, "txtNome").Text);
                    Assert.Equal("Teste TCLA", C<Label>(i, "labelClassifica").Text);
                    // In view mode every edit field and editing button is disabled; only Cancel
                    // and the grid respond.
                    foreach (string n in new[] { "txtNome", "txtClassifica", "butClassifica", "txtMorada1", "txtCodigoPostal", "edatDataCriacao", "txtObservacoes", "butGravar", "butAdicionarAgregado", "butAlterarAgredado", "butEliminarAgregado" })
                        Assert.False(C<Control>(i, n).Enabled, n);
                    WinGrid g = C<WinGrid>(i, "gridAgregado");
                    Assert.True(C<Button>(i, "butCancelar").Enabled && g.Enabled);
                    Assert.Equal(1, g.Rows.Count);
                    // This answer must stay unused: Limpa drops it so Fim's pending check passes,
                    // and membro stays false because a double-click in view mode opens no member
                    // window.
                    Dialogos.Quando<formProcessosInsAgregadoIns>(a => { membro = true; a.Close(); });
                    DuploClique(g);
                    Dialogos.Limpa();
                    Clica(i, "butCancelar");
                });
                Clica(f, "butVer");
                Assert.False(membro);
                Fim();
            }
        }
    }
}
