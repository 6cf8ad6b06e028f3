/*
 * Tests of per-user rights kept in the Acessos table. Each test either inserts its rows directly
 * through Direito or lets WinJalridorLib.Acessos register a form, then checks what modAcessos does
 * to forms, controls and menu items. The constructor calls BaseDados.Inicia before every test.
 * Each test uses its own form names so that rows left by other tests do not count.
 * MainMod.SQLLogin and MainMod.connWProcDocs are shared static settings, so a change made in one
 * test holds for every call after it.
 */
using System.Windows.Forms;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>Per-user rights (WinJalridorLib.Acessos through modAcessos): register, apply, TemAcesso, menu.</summary>
    public class Acessos
    {
        public Acessos()
        {
            BaseDados.Inicia();
        }

        static int Conta(string sql, params object[] valores)
        {
            return Processos.Conta(sql, valores);
        }

        /// <summary>
        /// Visible is always stored as 0; enabled is an object so that a test can pass null for a
        /// right with no value.
        /// </summary>
        static void Direito(string utilizador, string form, string controlo, int tiporeg, object enabled)
        {
            BaseDados.Exec("insert into Acessos (Utilizador,FormName,ControlName,TipoReg,Enabled,Visible) values (@p0,@p1,@p2,@p3,@p4,0)", utilizador, form, controlo, tiporeg, enabled);
        }

        /// <summary>A form with a button inside a panel, the excluded captions and a text box.</summary>
        static Form Janela(string nome)
        {
            Form f = new Form { Name = nome, Text = "Janela de Teste" };
            Panel p = new Panel();
            p.Controls.Add(new Button { Name = "butDentro", Text = "&Imprimir" });
            f.Controls.Add(p);
            f.Controls.Add(new Button { Name = "butGravar", Text = "&Gravar" });
            f.Controls.Add(new Button { Name = "butFechar", Text = "&Fechar" });
            f.Controls.Add(new Button { Name = "butCancelar", Text = "CANCELAR" });
            f.Controls.Add(new Button { Name = "butVazio", Text = "" });
            f.Controls.Add(new Button { Name = "butPontos", Text = "..." });
            f.Controls.Add(new TextBox { Name = "txtCaixa" });
            return f;
        }

        [Fact]
        public void Acessos_RegistoGuardaDireitosEExcluiFecharCancelar()
        {
            WinJalridorLib.Acessos a = new WinJalridorLib.Acessos();
            a.SetConnectionString(MainMod.connWProcDocs);
            using (Form f = Janela("formTesteRegisto"))
            {
                // The form is registered twice. The counts below expect no duplicate rows, the new
                // captions, and the Enabled and Visible values set by hand in between to be kept.
                a.GetControlosForm(f);
                BaseDados.Exec("update Acessos set Enabled=0,Visible=1 where FormName='formTesteRegisto'");
                f.Text = "Outro Titulo";
                f.Controls["butGravar"].Text = "Guardar";
                a.GetControlosForm(f);
            }
            // Three rows are expected: the form itself (TipoReg 1, empty ControlName, user XXXX)
            // plus butGravar and butDentro. The close, cancel, empty-caption and '...' buttons and
            // the text box are not registered.
            Assert.Equal(3, Conta("select count(*) from Acessos where FormName='formTesteRegisto'"));
            Assert.Equal(1, Conta("select count(*) from Acessos where FormName='formTesteRegisto' and Utilizador='XXXX' and TipoReg=1 and ControlName='' and FormCaption='Outro Titulo' and Enabled=0"));
            Assert.Equal(1, Conta("select count(*) from Acessos where FormName='formTesteRegisto' and Utilizador='XXXX' and TipoReg=2 and ControlName='butGravar' and ControlCaption='Guardar' and Enabled=0 and Visible=1"));
            // The button inside the panel is found too, and its caption is stored without the '&'.
            Assert.Equal(1, Conta("select count(*) from Acessos where FormName='formTesteRegisto' and Utilizador='XXXX' and TipoReg=2 and ControlName='butDentro' and ControlCaption='Imprimir'"));
        }

        [Fact]
        public void Acessos_AplicaEnabledSoABotoes()
        {
            Direito("maria", "formTesteAplica", "butGravar", 2, 0);
            Direito("maria", "formTesteAplica", "butDentro", 2, 1);
            Direito("maria", "formTesteAplica", "txtCaixa", 2, 0);
            Direito("sa", "formTesteAplica", "butGravar", 2, 0);
            using (Form f = Janela("formTesteAplica"))
            {
                // The form is shown so that Visible reports the control's own state; a control on
                // a hidden form reads as not visible.
                f.Show();
                Control gravar = f.Controls["butGravar"], dentro = f.Controls.Find("butDentro", true)[0];
                // Disabled first, so the assertion below shows that maria's Enabled=1 row turns it
                // back on.
                dentro.Enabled = false;
                // This first call runs before SQLLogin is set to maria, and butGravar must stay
                // enabled.
                modAcessos.ProcessaAcessos(f);
                Assert.True(gravar.Enabled);
                MainMod.SQLLogin = "maria";
                modAcessos.ProcessaAcessos(f);
                Assert.False(gravar.Enabled);
                // The rows hold Visible=0, yet the button stays visible and the text box stays
                // enabled: only Enabled is applied, and only to buttons.
                Assert.True(gravar.Visible);
                Assert.True(dentro.Enabled);
                Assert.True(f.Controls["txtCaixa"].Enabled);
            }
        }

        [Fact]
        public void Acessos_TemAcessoSemRegistoOuNuloNega()
        {
            Direito("pedro", "formTesteTem", "butSim", 2, 1);
            Direito("pedro", "formTesteTem", "butNulo", 2, null);
            Direito("pedro", "formTesteTem", "", 1, 1);
            using (Form f = new Form { Name = "formTesteTem", Text = "Outro" })
            {
                Assert.True(modAcessos.TemAcesso(f, "butSim", "pedro"));
                Assert.True(modAcessos.TemAcesso(f, "", "pedro"));
                // A row whose Enabled is null denies access, just as a missing row does.
                Assert.False(modAcessos.TemAcesso(f, "butNulo", "pedro"));
                Assert.False(modAcessos.TemAcesso(f, "butOutro", "pedro"));
                // Rights are per user: paulo has no rows.
                Assert.False(modAcessos.TemAcesso(f, "butSim", "paulo"));
                // sa needs no database: a connection string that cannot connect is never used.
                string conn = MainMod.connWProcDocs;
                MainMod.connWProcDocs = "Data Source=127.0.0.1,1;Connect Timeout=1";
                try
                {
                    // The login is matched with surrounding spaces and case ignored.
                    Assert.True(modAcessos.TemAcesso(f, "butOutro", " SA "));
                }
                finally
                {
                    // Restored in finally because the connection string is static and the other
                    // tests need the real one.
                    MainMod.connWProcDocs = conn;
                }
            }
        }

        [Fact]
        public void Acessos_MenuSoNasEntradasDasListas()
        {
            Direito("rita", "formTesteMenuA", "", 1, 0);
            Direito("rita", "formTesteMenuB", "", 1, 1);
            using (Form f = new Form())
            {
                MenuStrip m = new MenuStrip();
                ToolStripMenuItem topo = new ToolStripMenuItem("Topo") { Tag = "formTesteMenuA" };
                ToolStripMenuItem a = new ToolStripMenuItem("A") { Tag = "formTesteMenuA" };
                ToolStripMenuItem sub = new ToolStripMenuItem("Sub");
                ToolStripMenuItem b = new ToolStripMenuItem("B") { Tag = "formTesteMenuB" };
                ToolStripMenuItem c = new ToolStripMenuItem("C") { Tag = "formSemRegisto" };
                sub.DropDownItems.AddRange(new ToolStripItem[] { b, c });
                topo.DropDownItems.AddRange(new ToolStripItem[] { a, new ToolStripSeparator(), sub });
                m.Items.Add(topo);
                f.Controls.Add(m);
                MainMod.SQLLogin = "rita";
                // The top item keeps Enabled although its tag's row denies it, since only entries
                // inside drop-down lists are set. The untagged Sub stays enabled, B is enabled by
                // its row, and C, which has no row, is disabled.
                modAcessos.ProcessaAcessosMenu(f);
                Assert.True(topo.Enabled);
                Assert.False(a.Enabled);
                Assert.True(sub.Enabled);
                Assert.True(b.Enabled);
                Assert.False(c.Enabled);
            }
        }
    }
}
