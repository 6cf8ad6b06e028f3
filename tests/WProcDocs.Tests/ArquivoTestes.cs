/*
 * UI tests that drive formDocsBin by pressing its buttons and answering the dialogs those buttons
 * open, then check the grid, the DocsBin table and the files on disk; one more test steps an image
 * viewer through a grid. Answers are queued with Dialogos before the click that opens the dialog,
 * and each test then expects Dialogos.Pendentes to be 0. The constructor clears the rows of the
 * IDs used here so that row counts start from zero.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WinJalridorLib;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>formDocsBin, the file archive of a record, and WinGridViewImage.</summary>
    public class ArquivoTestes
    {
        public ArquivoTestes()
        {
            BaseDados.Inicia();
            BaseDados.Exec("Delete from DocsBin where ID in ('ARQ-1','ARQ-2','ARQ-3')");
        }

        /// <summary>Writes the path in the file name box of Mono's file dialog and presses its button.</summary>
        static void EscolheFicheiro(string caminho)
        {
            Dialogos.Quando<Form>(d =>
            {
                // The file name box is taken as the single ComboBox of exactly that type with
                // DropDown style, and the button is found by its text Open or Save, so the same
                // helper serves both opening and saving; Single throws if the dialog has none or
                // several.
                Dialogos.Todos(d).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = caminho;
                Dialogos.Todos(d).OfType<Button>().Single(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            });
        }

        /// <summary>
        /// Searches nested controls and clicks the first control with that name; the cast fails if
        /// that control is not a Button.
        /// </summary>
        static void Prime(Control f, string botao)
        {
            ((Button)f.Controls.Find(botao, true)[0]).PerformClick();
        }

        static WinGrid Grelha(Form f)
        {
            return (WinGrid)f.Controls.Find("gridDocumentos", true)[0];
        }

        static formDocsBin Abre(string id)
        {
            formDocsBin f = new formDocsBin(false, MainMod.connWProcDocs, id, "Processo " + id);
            f.Show();
            return f;
        }

        [Fact]
        public void Ficheiros_AdicionarAlterarAbrirExtrairEliminar()
        {
            // Random names keep the file, the folder and the stored filename apart from other
            // runs, since the queries below find the row by filename.
            string nome = "arquivo-teste-" + Guid.NewGuid().ToString("N") + ".txt";
            string pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "arquivo-teste-" + Guid.NewGuid().ToString("N"))).FullName;
            string original = Path.Combine(pasta, nome);
            // Bytes 0 and 255 check that the content is stored and written back unchanged as
            // binary.
            byte[] bytes = { 1, 2, 3, 0, 255, 65 };
            File.WriteAllBytes(original, bytes);
            formDocsBin f = Abre("ARQ-1");
            WinGrid g = Grelha(f);

            Dialogos.Quando<formDocsBinsIns>(d =>
            {
                d.txtDescricao.Text = "Relatório";
                d.txtObservacoes.Text = "notas";
                // Posted with BeginInvoke so that the clicks run from the dialog's own message
                // loop once it is shown. butFicheiro opens the file dialog, which the handler
                // queued next answers, and then butGravar saves.
                d.BeginInvoke(new Action(() => { Prime(d, "butFicheiro"); Prime(d, "butGravar"); }));
            });
            EscolheFicheiro(original);
            Prime(f, "butAdicionar");
            Assert.Equal(0, Dialogos.Pendentes);
            Assert.Equal(1, g.Rows.Count);
            Assert.Equal("Relatório " + nome, g.LeConteudo("descricao") + " " + g.LeConteudo("filename"));
            Assert.IsAssignableFrom<Image>(g.LeConteudo("icon"));
            Assert.Equal(bytes, (byte[])BaseDados.Valor("Select bin from DocsBin where ID='ARQ-1' and filename=@p0 and observacoes like 'notas'", nome));

            string antes = null;
            Dialogos.Quando<formDocsBinsIns>(d =>
            {
                // The edit dialog must open already filled with the row's description, notes and
                // file name.
                antes = d.txtDescricao.Text + "/" + d.txtObservacoes.Text + "/" + d.labelFicheiro.Text;
                d.txtDescricao.Text = "Relatório final";
                Prime(d, "butGravar");
            });
            // No file is chosen here, so the stored bytes must stay as they were.
            Prime(f, "butAlterar");
            Assert.Equal("Relatório/notas/" + nome, antes);
            Assert.Equal("Relatório final", g.LeConteudo("descricao"));
            Assert.IsAssignableFrom<Image>(g.LeConteudo("icon"));
            Assert.Equal(bytes, (byte[])BaseDados.Valor("Select bin from DocsBin where ID='ARQ-1' and Descricao='Relatório final'"));

            // Abrir writes the file to the temporary folder; opening it is the desktop's part
            // (Process.Start throws under Mono).
            string temporario = Path.Combine(Path.GetTempPath(), nome);
            // Deleted first, so the file read below can only have been written by butVer.
            File.Delete(temporario);
            try { Prime(f, "butVer"); } catch (System.ComponentModel.Win32Exception) { }
            Assert.Equal(bytes, File.ReadAllBytes(temporario));
            File.Delete(temporario);

            string extraido = Path.Combine(pasta, "extraido.txt");
            string aviso = "";
            EscolheFicheiro(extraido);
            // The success message box is answered with OK, and its text is kept for the check.
            Dialogos.Botao("OK", m => aviso = m);
            Prime(f, "butExtrair");
            Assert.Equal(0, Dialogos.Pendentes);
            Assert.Contains("Ficheiro Extraido com sucesso!", aviso);
            Assert.Equal(bytes, File.ReadAllBytes(extraido));

            // Confirms the delete question.
            Dialogos.Botao("Sim");
            Prime(f, "butEliminar");
            Assert.Equal(0, Dialogos.Pendentes);
            Assert.Equal(0, g.Rows.Count);
            Assert.Equal(0, BaseDados.Valor("Select count(*) from DocsBin where ID='ARQ-1'"));

            // A row added outside the form shows up only after butRefresh, and its .pdf name still
            // gets an icon.
            BaseDados.Exec("Insert into DocsBin (ID,Descricao,filename,bin) values ('ARQ-1','De fora','fora.pdf',@p0)", bytes);
            Prime(f, "butRefresh");
            Assert.Equal(1, g.Rows.Count);
            Assert.Equal("De fora", g.LeConteudo("descricao"));
            Assert.IsAssignableFrom<Image>(g.LeConteudo("icon"));
            // Abrir on a row that another user has deleted meanwhile writes and starts nothing
            BaseDados.Exec("Delete from DocsBin where ID='ARQ-1'");
            // No assertion: the step passes as long as the click throws nothing.
            Prime(f, "butVer");
            f.Close();
            Directory.Delete(pasta, true);
        }

        [Fact]
        public void Ficheiros_SemFicheiroAvisaECancelarNaoGrava()
        {
            formDocsBin f = Abre("ARQ-2");
            string aviso = "";
            bool aberta = false;
            Dialogos.Quando<formDocsBinsIns>(d =>
            {
                d.txtDescricao.Text = "Sem ficheiro";
                // Gravar with no file shows the warning, answered by the OK queued below. The
                // dialog must still be open afterwards, and Cancelar then closes it without
                // saving.
                d.BeginInvoke(new Action(() => { Prime(d, "butGravar"); aberta = d.Visible; Prime(d, "butCancelar"); }));
            });
            Dialogos.Botao("OK", m => aviso = m);
            Prime(f, "butAdicionar");
            Assert.Equal(0, Dialogos.Pendentes);
            Assert.Contains("Tem de seleccionar o ficheiro!", aviso);
            Assert.True(aberta);
            Assert.Equal(0, Grelha(f).Rows.Count);
            Assert.Equal(0, BaseDados.Valor("Select count(*) from DocsBin where ID='ARQ-2'"));
            f.Close();
        }

        [Fact]
        public void Ficheiros_LargurasETamanhoFicamAoReabrir()
        {
            formDocsBin f = Abre("ARQ-3");
            // Odd values are used so that they cannot match the defaults; closing the form saves
            // them.
            Grelha(f).UltraGrid.View.Columns["Descricao"].Width = 181;
            f.Size = new Size(701, 433);
            f.Close();
            f = new formDocsBin(false, MainMod.connWProcDocs, "ARQ-3", "");
            // The size is restored right after the constructor, before Show, while the column
            // width is only checked once the form is shown.
            Assert.Equal(new Size(701, 433), f.Size);
            f.Show();
            Assert.Equal(181, Grelha(f).UltraGrid.View.Columns["Descricao"].Width);
            f.Close();
            // With acessos the saved size is not applied.
            using (formDocsBin a = new formDocsBin(true, MainMod.connWProcDocs, "ARQ-3", ""))
                Assert.NotEqual(new Size(701, 433), a.Size);
        }

        static byte[] Png(Color cor)
        {
            using (Bitmap b = new Bitmap(4, 4))
            using (MemoryStream m = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(cor);
                b.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                return m.ToArray();
            }
        }

        [Fact]
        public void WinGridViewImage_AvancaERecuaComAGrelha()
        {
            Form janela = new Form();
            WinGrid g = new WinGrid { Dock = DockStyle.Fill };
            janela.Controls.Add(g);
            g.CriaColuna("n", "n", typeof(string), 50, "L", "", "", false, false);
            g.CriaColuna("imagem", "", typeof(Icon), 50, "C", "", "", false, false);
            foreach (Color c in new[] { Color.Red, Color.Lime, Color.Blue, Color.Empty })
                g.AdicionaLinha()["imagem"] = c.IsEmpty ? (object)DBNull.Value : Png(c);
            janela.Show();
            // Right click on the second row's picture and "Ver Imagem" in the grid's menu.
            DataGridView v = g.UltraGrid.View;
            // This is the cell in column 1 (imagem) of row 1. OnMouseDown is protected, so it is
            // called by reflection to send a right click there, which makes row 1 active before
            // the menu opens.
            Rectangle r = v.GetCellDisplayRectangle(1, 1, false);
            typeof(DataGridView).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(v, new object[] { new MouseEventArgs(MouseButtons.Right, 1, r.X + 5, r.Y + 5, 0) });
            string passos = "";
            Dialogos.Quando<WinGridViewImage>(f =>
            {
                PictureBox p = (PictureBox)f.Controls["picImagem"];
                Action marca = () =>
                {
                    Color c = p.Image == null ? Color.Empty : ((Bitmap)p.Image).GetPixel(0, 0);
                    // Each step records the grid's active row and the colour of the top-left
                    // pixel: R, G or B for red, lime or blue, and '-' for no image.
                    passos += g.UltraGrid.ActiveRow.Index + (c.IsEmpty ? "-" : c.R > 200 ? "R" : c.G > 200 ? "G" : "B") + " ";
                };
                marca();
                foreach (string b in new[] { "Next", "Next", "Next", "Prev", "Prev", "Prev", "Prev" })
                {
                    Prime(f, "button" + b);
                    marca();
                }
                f.Close();
            });
            v.ContextMenuStrip.Items["menuVerImagem"].PerformClick();
            Assert.Equal(0, Dialogos.Pendentes);
            // Starting on row 1 (lime), three Next go to rows 2 and 3 and then stay on 3, the last
            // row; four Prev go back to 2, 1 and 0 and then stay on 0.
            Assert.Equal("1G 2B 3- 3- 2B 1G 0R 0R ", passos);
            janela.Close();
        }
    }
}
