/*
 * Tests Listagem by reading back the render objects it placed on each page of its C1PrintDocument.
 * The document keeps its page list, and each page its objects, header and footer, in non-public
 * fields. Paginas and DaPagina reach them through reflection, and Caixa takes the bounds of an
 * object's first fragment. A4 measures 210 by 297 in these numbers. The constructor's second and
 * later numbers act as left, top and bottom margins in the traces below. Headers and footers are
 * defined between Begin and End and chosen with Set before Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using ActualizaAplicacoesNET;
using C1.C1Preview;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>Listagem, the report builder: what it places on the pages of its document.</summary>
    public class ListagemTestes
    {
        const BindingFlags Interno = BindingFlags.NonPublic | BindingFlags.Instance;

        static IList Paginas(Listagem l)
        {
            // Pages is a non-public field of C1PrintDocument, so it is read through reflection.
            return (IList)typeof(C1PrintDocument).GetField("Pages", Interno).GetValue(l.Documento);
        }

        /// <summary>The objects placed on page p, or the header/footer kept by that page ("Header"/"Footer").</summary>
        static T DaPagina<T>(Listagem l, int p, string campo = "Objects")
        {
            object pg = Paginas(l)[p];
            // Each page object holds its objects, header and footer in the non-public field named
            // by campo.
            return (T)pg.GetType().GetField(campo, Interno).GetValue(pg);
        }

        static List<RenderObject> Objectos(Listagem l, int p)
        {
            return DaPagina<List<RenderObject>>(l, p);
        }

        static RectangleD Caixa(RenderObject o)
        {
            // Only the first fragment is measured; objects that span pages are checked through
            // Fragments instead.
            return o.Fragments[0].Bounds;
        }

        static double Largura(string texto, Font f)
        {
            RenderText t = new RenderText { Text = texto };
            t.Style.Font = f;
            // CalcSize with Auto width and height gives the text's natural width in the given
            // font, the measure the truncation checks compare against.
            return t.CalcSize(Unit.Auto, Unit.Auto).Width;
        }

        static Listagem ComCabecalho(double altura, bool inline = false)
        {
            // All margins are 10. The empty header named "cab" pushes the body's first line to 10
            // plus altura, so 30 for a height of 20.
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10, inline);
            l.BeginCabecalho("cab", altura);
            l.EndCabecalho();
            l.SetCabecalho("cab");
            return l;
        }

        static string Comprido(int palavras)
        {
            return string.Join(" ", Enumerable.Range(1, palavras).Select(i => "palavra" + i));
        }

        [Fact]
        public void Texto_EsquerdaDireitaCentroOndePedido()
        {
            Listagem l = new Listagem("A4", false, 10, 20, 10, 10);
            l.Start();
            l.L(30, 5, "Esquerda");
            l.R(50, 100, "Direita", 40);
            l.C(70, 10, "Centro", 100);
            l.Fim();
            List<RenderText> t = Objectos(l, 0).Cast<RenderText>().ToList();
            Assert.Equal(new[] { "Esquerda", "Direita", "Centro" }, t.Select(x => x.Text));
            Assert.Equal(new[] { AlignHorzEnum.Left, AlignHorzEnum.Right, AlignHorzEnum.Center }, t.Select(x => x.Style.TextAlignHorz).ToArray());
            // L: left edge at column + left margin, as wide as the text
            Assert.Equal(25, Caixa(t[0]).Left, 3);
            // Column 5 plus the left margin 20 gives 25. The line number is used as the top
            // without adding a margin.
            Assert.Equal(30, Caixa(t[0]).Top, 3);
            Assert.Equal(Largura("Esquerda", t[0].Style.Font), Caixa(t[0]).Width, 3);
            // R: the column is the right edge
            Assert.Equal(60 + 20, Caixa(t[1]).Left, 3);
            // Column 100 plus margin 20 gives the right edge 120, and the width 40 puts the left
            // edge at 80.
            Assert.Equal(120, Caixa(t[1]).Right, 3);
            Assert.Equal(50, Caixa(t[1]).Top, 3);
            // C: box from the column, its width less the left margin
            Assert.Equal(30, Caixa(t[2]).Left, 3);
            // Column 10 plus margin 20 gives 30, and the width is 100 less the margin 20, which is
            // 80.
            Assert.Equal(80, Caixa(t[2]).Width, 3);
            Assert.Equal(1, Paginas(l).Count);
        }

        [Fact]
        public void Texto_CortadoComPontinhosAoComprimento()
        {
            Listagem l = new Listagem("A4", false);
            l.Start();
            string texto = "Requerimento de habitação social com documentos";
            l.L(10, 0, texto, 30);
            l.C(20, 0, texto, 40);
            l.L(30, 0, "Curto", 30);
            // narrower than "..." alone: nothing of the text is left
            l.L(40, 0, texto, 1);
            List<RenderText> t = Objectos(l, 0).Cast<RenderText>().ToList();
            // Each truncated text is paired with the width it was given.
            foreach (var (o, largura) in new[] { (t[0], 30.0), (t[1], 40.0) })
            {
                Assert.EndsWith("...", o.Text);
                string inicio = o.Text.Substring(0, o.Text.Length - 3);
                Assert.StartsWith(inicio, texto);
                // the longest start that fits: one more character would not
                Assert.True(Largura(o.Text, o.Style.Font) <= largura);
                // Adding one more character to the kept start would overflow, so the cut keeps the
                // longest start that fits.
                Assert.True(Largura(texto.Substring(0, inicio.Length + 1) + "...", o.Style.Font) > largura);
            }
            // Text that already fits is kept unchanged, with no dots added.
            Assert.Equal("Curto", t[2].Text);
            Assert.Equal("...", t[3].Text);
        }

        [Fact]
        public void Memo_PassaOExcessoParaAPaginaSeguinte()
        {
            Listagem l = ComCabecalho(20);
            l.Start();
            string texto = Comprido(250);
            double linha = 200;
            string resto = l.M(ref linha, 0, texto, 120, 0, "J");
            RenderText m = (RenderText)Objectos(l, 0).Single();
            Assert.NotEqual("", resto);
            // Nothing is lost or added at the split: the placed part and the rest join back into
            // the original text.
            Assert.Equal(texto, m.Text + resto);
            Assert.Single(m.Fragments);
            Assert.Equal(AlignHorzEnum.Justify, m.Style.TextAlignHorz);
            // goes on under the header of the next page
            Assert.Equal(30, linha);
            Assert.Equal(30, l.LinhaSeguiteMemo);
            l.PNP(false);
            resto = l.M(ref linha, 0, resto, 120, 0, "L");
            RenderText m2 = (RenderText)Objectos(l, 1).Single();
            Assert.Equal("", resto);
            Assert.Equal(30, Caixa(m2).Top, 3);
            // When everything fits, linha ends just under the placed text.
            Assert.Equal(30 + Caixa(m2).Height, linha, 3);
            Assert.Equal(linha, l.LinhaSeguiteMemo);
        }

        [Fact]
        public void Memo_CabeNaPaginaOuGuardaOTransporte()
        {
            Listagem l = ComCabecalho(20);
            l.Start();
            double linha = 50;
            Assert.Equal("", l.M(ref linha, 0, "Uma linha só", 120, 0, "L"));
            // Short text fits, so M returns "" and linha grows by the height of the text.
            Assert.Equal(50 + Caixa(Objectos(l, 0)[0]).Height, linha, 3);
            // the same text near the bottom, with and without a carry-over line under it
            string texto = Comprido(250);
            linha = 200;
            string semTransporte = l.M(ref linha, 0, texto, 120, 0, "L");
            // A carry-over height of 30 lowers the usable bottom to 297 - 10 - 30 = 257.
            l.AlturaTransporte = 30;
            linha = 200;
            string comTransporte = l.M(ref linha, 0, texto, 120, 0, "L");
            // Less fits above the carry-over line, so more text comes back.
            Assert.True(comTransporte.Length > semTransporte.Length);
            Assert.True(Caixa(Objectos(l, 0)[2]).Bottom <= 297 - 10 - 30);
            Assert.Equal(20 + 30 + 10, linha);
            Assert.Equal(linha, l.LinhaSeguiteMemo);
        }

        [Fact]
        public void MemoRTF_TextoComFormatacaoESaltos()
        {
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10);
            List<double> saltos = new List<double>();
            l.Saltou += x => saltos.Add(x);
            l.Start();
            double fim = l.M_RTF(40, 5, @"{\rtf1\ansi Linha {\b negrito}\par segunda}", 100, 0, "C", "");
            RenderRichText r = (RenderRichText)Objectos(l, 0).Single();
            Assert.Equal(new[] { "Linha negrito", "segunda" }, r.Text.Split('\n'));
            Assert.Equal(AlignHorzEnum.Center, r.Style.TextAlignHorz);
            // Column 5 plus the left margin 10 gives 15.
            Assert.Equal(15, Caixa(r).Left, 3);
            // M_RTF returns the line just under what it placed.
            Assert.Equal(40 + Caixa(r).Height, fim, 3);
            Assert.Empty(saltos);
            // 40 lines from 250 mm: the rest goes to a new page, whose end is returned
            string linhas = string.Concat(Enumerable.Range(1, 40).Select(i => "linha " + i + @"\par "));
            // Forty paragraphs started at 250 do not fit before the bottom margin.
            fim = l.M_RTF(250, 0, @"{\rtf1\ansi " + linhas + "}", 100, 0, "L", "");
            RenderRichText r2 = Objectos(l, 0).OfType<RenderRichText>().Last();
            // Saltou is raised once, with the argument 0.
            Assert.Equal(new double[] { 0 }, saltos);
            // The handler here only records the value, yet the document still has two pages and
            // the rich text has two fragments.
            Assert.Equal(2, Paginas(l).Count);
            Assert.Equal(2, r2.Fragments.Count);
            Assert.Equal(r2.LastFragment.Bounds.Bottom, fim, 3);
            // The returned end is the bottom of the last fragment on the new page, so it is above
            // 250.
            Assert.True(fim < 250);
        }

        [Fact]
        public void Desenhos_LinhasCaixasCirculosEImagens()
        {
            Listagem l = new Listagem("A4", false, 10, 20, 10, 10);
            l.Start();
            l.BackColor = Color.Yellow;
            // The arguments are line and column of both ends, then the pen width: (50, 100) to
            // (40, 20) gives top 40, left 20 + 20 = 40, width 80 and height 10.
            l.PLine(50, 100, 40, 20, 0.5);
            // PBox takes line, column, width and height; the left edge is 10 + 20 = 30.
            l.PBox(10, 10, 30, 20);
            l.PCircle(50, 60, 10);
            Bitmap bmp = new Bitmap(96, 48);
            Assert.True(l.PNewImage("logo", bmp));
            // Bytes that do not hold an image are refused with false, and the name is not kept, as
            // the KeyNotFoundException at the end shows.
            Assert.False(l.PNewImage("mau", (object)new byte[] { 1, 2, 3 }));
            MemoryStream png = new MemoryStream();
            new Bitmap(192, 96).Save(png, ImageFormat.Png);
            Assert.True(l.PNewImage("png", (object)png.ToArray()));
            // With a size given, PDrawImg returns the height it used, 15.
            Assert.Equal(15, l.PDrawImg("logo", 100, 10, 30, 15));
            // Without a size, the 96-pixel height is converted at 96 pixels per inch: 96 * 25.4 /
            // 96 = 25.4.
            Assert.Equal(96 * 25.4 / 96, l.PDrawImg("png", 150, 0), 3);
            List<RenderObject> o = Objectos(l, 0);
            // the line from its top-left corner, whichever way it was drawn
            RenderLine ln = (RenderLine)o[0];
            Assert.Equal(new[] { 40.0, 40, 80, 10 }, new[] { Caixa(ln).Left, Caixa(ln).Top, Caixa(ln).Width, Caixa(ln).Height });
            Assert.Equal(0.5, ln.LineDef.Width.Value);
            RenderRectangle bx = (RenderRectangle)o[1];
            Assert.Equal(new[] { 30.0, 10, 30, 20 }, new[] { Caixa(bx).Left, Caixa(bx).Top, Caixa(bx).Width, Caixa(bx).Height });
            // The box is filled with the BackColor set before it was drawn.
            Assert.Equal(Color.Yellow, bx.Fill);
            // a circle from its centre and radius
            RenderEllipse ci = (RenderEllipse)o[2];
            Assert.Equal(new[] { 70.0, 40, 20, 20 }, new[] { Caixa(ci).Left, Caixa(ci).Top, Caixa(ci).Width, Caixa(ci).Height });
            RenderImage im = (RenderImage)o[3];
            // The same Bitmap instance is the one placed, and it is scaled to fit its box.
            Assert.Same(bmp, im.Image);
            Assert.Equal(new[] { 30.0, 100, 30, 15 }, new[] { Caixa(im).Left, Caixa(im).Top, Caixa(im).Width, Caixa(im).Height });
            Assert.True(im.Style.ImageAlign.BestFit);
            Assert.Equal(192, ((RenderImage)o[4]).Image.Width);
            Assert.Throws<KeyNotFoundException>(() => l.PDrawImg("mau", 10, 10));
        }

        [Fact]
        public void Cabecalhos_VariaveisSubstituidasEmCadaPagina()
        {
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10);
            l.BeginCabecalho("cab", 20);
            // Between BeginCabecalho and EndCabecalho, MY gives the header's height.
            Assert.Equal(20, l.MY());
            l.L(5, 0, "Processos");
            l.R(5, 190, "Página 0", 40, "pag");
            l.PLine(15, 0, 15, 190);
            l.EndCabecalho();
            l.SetCabecalho("cab");
            l.BeginRodape("rod", 15);
            l.C(2, 0, "Rodapé", 0, "rod");
            l.EndRodape();
            l.SetRodape("rod");
            l.Start();
            // The space between MY and the 15-high footer, which ends at the bottom margin, is
            // between 3 and 6.
            double uma = 297 - 10 - l.MY() - 15;
            Assert.InRange(uma, 3, 6);
            // The first body line is the top margin 10 plus the header height 20.
            Assert.Equal(30, l.GetInicialLine(false));
            // SetVarsCabecalho changes the named header text for the current page only, so each
            // page keeps its own value.
            l.SetVarsCabecalho("cab", "pag", "Página 1");
            l.L(l.GetInicialLine(false), 0, "corpo 1");
            l.PNP(false);
            l.SetVarsCabecalho("cab", "pag", "Página 2");
            l.L(l.GetInicialLine(false), 0, "corpo 2");
            l.Fim();
            for (int p = 0; p < 2; p++)
            {
                RenderObject cab = DaPagina<RenderObject>(l, p, "Header");
                Assert.Equal(3, cab.Children.Count);
                Assert.Equal("Página " + (p + 1), ((RenderText)cab.Children["pag"]).Text);
                // X is 150: column 190 less the width 40, with no margin added inside the header.
                Assert.Equal(150, cab.Children["pag"].X.Value);
                Assert.Equal("Processos", ((RenderText)cab.Children[0]).Text);
                RenderText rod = (RenderText)DaPagina<RenderObject>(l, p, "Footer").Children["rod"];
                Assert.Equal("Rodapé", rod.Text);
                // Width 0 gives the full width between margins, 210 - 10 - 10 = 190.
                Assert.Equal(190, rod.Width.Value);
                Assert.Equal(30, Caixa(Objectos(l, p).Single()).Top);
            }
            // SetCabecalho with a name that was never defined throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => l.SetCabecalho("outro"));
        }

        [Fact]
        public void Saltos_MudaDePaginaQuandoNaoCabe()
        {
            Listagem l = ComCabecalho(20);
            List<double> saltos = new List<double>();
            l.Saltou += x => { saltos.Add(x); l.PNP(false); };
            l.Start();
            double my = l.MY();
            // When the block fits, Salto returns line plus height: 90 + 10 = 100.
            Assert.Equal(100, l.Salto(90, 10));
            Assert.False(l.TestaSalto(my - 10, 9.9));
            // A block that reaches exactly MY already needs a new page.
            Assert.True(l.TestaSalto(my - 10, 10));
            // a carry-over line needs its own room and moves the first line down
            l.AlturaTransporte = 8;
            // 5 plus the carry-over 8 is more than the 10 left.
            Assert.True(l.TestaSalto(my - 10, 5));
            // After a jump, Salto returns the new page's first line: header 20, carry-over 8 and
            // margin 10 give 38. Saltou received my - 5, the line the block would have reached.
            Assert.Equal(20 + 8 + 10, l.Salto(my - 10, 5));
            Assert.Equal(new[] { my - 5 }, saltos);
            Assert.Equal(2, Paginas(l).Count);
        }

        [Fact]
        public void Saltos_SemCabecalhoNemQuemTrateOSalto()
        {
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10);
            l.Start();
            // With no header, the first line is the top margin 10.
            Assert.Equal(10, l.GetInicialLine(false));
            // Salto returns the first line of the new page, not that line plus the height.
            Assert.Equal(10, l.Salto(l.MY(), 1));
            double linha = 200;
            Assert.NotEqual("", l.M(ref linha, 0, Comprido(250), 120, 0, "L"));
            Assert.Equal(10, linha);
            string linhas = string.Concat(Enumerable.Range(1, 40).Select(i => "linha " + i + @"\par "));
            // Even with no Saltou handler, M_RTF goes on onto a second page.
            l.M_RTF(250, 0, @"{\rtf1\ansi " + linhas + "}", 100, 0, "L", "");
            Assert.Equal(2, Paginas(l).Count);
        }

        [Fact]
        public void PapelContinuo_TextosSeguidosELinhas()
        {
            // The final true sets the continuous-paper mode that the IL_ methods write in.
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10, true);
            l.Start();
            l.PNewImage("img", new Bitmap(48, 24));
            l.IL_L("Nome", 40, "");
            l.IL_R("12,50", 30, "");
            l.IL_C("X", 20, "");
            l.IL_PNL();
            l.IL_AvancaCol(15);
            l.IL_L("Processo com nome muito comprido", 30, "");
            l.IL_PNL();
            // The 24-pixel height at 96 pixels per inch gives 24 * 25.4 / 96 = 6.35.
            Assert.Equal(6.35, l.IL_PDrawImg("img"), 3);
            l.IL_PNL();
            l.IL_AvancaLin(15);
            l.IL_PNL();
            l.IL_PLine(0, 190, 0.3, "");
            List<RenderObject> o = Objectos(l, 0);
            RenderText[] t = o.OfType<RenderText>().ToArray();
            double h = Caixa(t[0]).Height;
            // side by side on the first line, then under it after IL_PNL
            Assert.Equal(new[] { 10.0, 50, 80, 10, 25 }, o.Take(5).Select(x => Caixa(x).Left));
            // IL_PNL moves down by the height of the line it ends, h.
            Assert.Equal(new[] { 10, 10, 10, 10 + h, 10 + h }, o.Take(5).Select(x => Caixa(x).Top));
            Assert.Equal(new[] { AlignHorzEnum.Left, AlignHorzEnum.Right, AlignHorzEnum.Center }, t.Take(3).Select(x => x.Style.TextAlignHorz).ToArray());
            Assert.EndsWith("...", t[4].Text);
            Assert.Equal(10 + 2 * h, Caixa(o[5]).Top, 3);
            // The image line adds 6.35 and IL_AvancaLin adds 15 to the third line at 10 + 2h.
            Assert.Equal(10 + 2 * h + 6.35 + 15, Caixa(o.Last()).Top, 3);
            Assert.Equal(190, Caixa(o.Last()).Width);
            // IL_RestoY is the room left from the current line down to the bottom margin.
            Assert.Equal(297 - 10 - Caixa(o.Last()).Top, l.IL_RestoY(), 3);
        }

        [Fact]
        public void PapelContinuo_MemoContinuaNaPaginaSeguinte()
        {
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10, true);
            l.Start();
            l.IL_AvancaLin(200);
            l.IL_PNL();
            l.IL_M(Comprido(400), 150, "J", "");
            l.IL_PNL();
            l.IL_M_RTF(@"{\rtf1\ansi Depois}", 150, "R", "");
            RenderParagraph m = (RenderParagraph)Objectos(l, 0)[1];
            Assert.Equal(AlignHorzEnum.Justify, m.Style.TextAlignHorz);
            // IL_AvancaLin(200) from the top margin 10 puts the memo at 210.
            Assert.Equal(210, Caixa(m).Top, 3);
            Assert.True(m.Fragments.Count > 1);
            // The paragraph has one fragment per page, so it spans every page in the document.
            Assert.Equal(m.Fragments.Count, Paginas(l).Count);
            RenderRichText r = (RenderRichText)Objectos(l, Paginas(l).Count - 1).Single();
            Assert.Equal("Depois", r.Text);
            // The rich text starts right under the memo's last fragment, on the last page.
            Assert.Equal(m.LastFragment.Bounds.Bottom, Caixa(r).Top, 3);
        }

        [Fact]
        public void Mostra_PreVisualizacaoEImpressoraSemImpressora()
        {
            Listagem l = new Listagem("A4", false, 10, 10, 10, 10);
            l.Start();
            l.L(20, 0, "Pré-visualizado");
            l.Fim();
            C1PrintDocument visto = null;
            string titulo = null;
            Dialogos.Quando<ListagemPreview>(f =>
            {
                visto = Dialogos.Todos(f).OfType<C1PrintPreviewControl>().Single().Document;
                titulo = f.Text;
                f.Close();
            });
            l.Show(false, "Processos em falta");
            Assert.Equal(0, Dialogos.Pendentes);
            // The preview shows the same document object rather than a rebuilt one.
            Assert.Same(l.Documento, visto);
            Assert.Equal("Processos em falta", titulo);
            // no printer here: it returns without printing and leaves the document as it was
            l.Show(true);
            Assert.Equal(1, Paginas(l).Count);
        }

        [Fact]
        public void HtmlToRTF_RecusaSemLicenca()
        {
            Listagem l = new Listagem("A4", false);
            // Without a license, HtmlToRTF refuses the conversion with LicenseException.
            Exception e = Assert.Throws<LicenseException>(() => l.HtmlToRTF("<b>x</b>"));
            Assert.Contains("license", e.Message);
        }
    }
}
