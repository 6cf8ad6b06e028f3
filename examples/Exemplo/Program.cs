/*
 * Builds a demo window with a time control, a text box, an image grid and a button that opens a
 * printed listing in preview. Imagem supplies the PNG bytes shown both in the grid rows and in the
 * listing, whose memo overflows from the first page onto a second.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using CytaZo.GALLETIA;
using WinJalridorLib;

namespace Exemplo
{
    /// <summary>
    /// Exemplo das partes da biblioteca que o WProcDocs não usa: WinHora, WinTextBox, uma WinGrid
    /// com uma coluna de imagens (menu de contexto "ver imagem") e uma Listagem com pré-visualização.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms controls need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form f = new Form { Text = "Exemplo", ClientSize = new Size(520, 330), Font = new Font("Verdana", 9F) };
            WinHora hora = new WinHora { Location = new Point(10, 10) };
            hora.Hora = "0930";
            WinTextBox texto = new WinTextBox { Location = new Point(200, 10) };
            texto.Text = "Texto de exemplo";
            WinGrid grelha = new WinGrid { Location = new Point(10, 45), Size = new Size(500, 230) };
            Button listagem = new Button { Text = "Listagem", Location = new Point(10, 285), Size = new Size(99, 35) };
            listagem.Click += (s, e) => MostraListagem();
            f.Controls.AddRange(new Control[] { hora, texto, grelha, listagem });
            grelha.CriaColuna("descricao", "Descrição", typeof(string), 250, "L", "", "", false, false);
            // Each cell of this Icon-typed column is given the PNG byte array returned by Imagem.
            grelha.CriaColuna("imagem", "Imagem", typeof(Icon), 100, "C", "", "", false, false);
            foreach (Color c in new[] { Color.SteelBlue, Color.IndianRed, Color.SeaGreen })
            {
                // Columns must exist before rows: each pass adds a row and then sets both columns
                // by name, so the three colours give three rows.
                grelha.AdicionaLinha();
                grelha.AlteraConteudo("descricao", c.Name);
                grelha.AlteraConteudo("imagem", Imagem(c));
            }
            Application.Run(f);
        }

        static byte[] Imagem(Color cor)
        {
            using (Bitmap b = new Bitmap(200, 120))
            using (Graphics g = Graphics.FromImage(b))
            using (MemoryStream m = new MemoryStream())
            {
                g.Clear(Color.White);
                // The ellipse leaves a 10-pixel margin on every side: 10 + 180 = 190 of 200 wide,
                // and 10 + 100 = 110 of 120 high.
                g.FillEllipse(new SolidBrush(cor), 10, 10, 180, 100);
                b.Save(m, ImageFormat.Png);
                // ToArray runs inside the using block, before the stream and the bitmap are
                // disposed.
                return m.ToArray();
            }
        }

        static void MostraListagem()
        {
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10);
            l.BeginCabecalho("cab", 20);
            l.L(5, 0, "Listagem de exemplo");
            l.R(5, 190, "Página 1", 40, "pagina");
            l.EndCabecalho();
            l.SetCabecalho("cab");
            l.Start();
            double linha = l.GetInicialLine(false);
            l.L(linha, 0, "Um memo que passa para a página seguinte:");
            linha += 8;
            // The text is 34 characters repeated 300 times, about 10,200 characters and more than
            // a page; linha is advanced by reference, and the returned string is written again
            // after the page break.
            string resto = l.M(ref linha, 0, string.Concat(System.Linq.Enumerable.Repeat("Texto do memo que enche a página. ", 300)), 190, 0, "J");
            l.PNP(false);
            l.SetVarsCabecalho("cab", "pagina", "Página 2");
            linha = l.LinhaSeguiteMemo;
            resto = l.M(ref linha, 0, resto, 190, 0, "J");
            linha = l.LinhaSeguiteMemo + 5;
            l.PBox(linha, 0, 80, 40);
            l.PNewImage("img", (object)Imagem(Color.SteelBlue));
            // The image has to be registered under its name before it is drawn; 60 by 36 keeps the
            // 5:3 ratio of the 200 by 120 bitmap.
            l.PDrawImg("img", linha, 100, 60, 36);
            l.Fim();
            l.Show(false, "Exemplo de listagem");
        }
    }
}
