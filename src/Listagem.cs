using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

using C1.C1Preview;

using WinJalridorLib;
using ActiveUp.Utils;
using System.Web;
using ActualizaAplicacoesNET;
using System.Windows.Forms;

/// <summary>
/// Classe auxiliar para geração de listagens.
/// </summary>
public class Listagem : IDisposable {

    private Dictionary<string, Image> Imagens;
    private Dictionary<string, RenderArea> Cabecalhos;
    private Dictionary<string, RenderArea> Rodapes;

    // Passa a papel continuo
    private bool inlineprint = false;

    // Documento onde são registados os dados finais
    private C1PrintDocument doc;

    // Documento auxiliar util para ver coisas
    private C1PrintDocument tempdoc;

    // Fontes

    private string m_fontName = "arial";
    private float m_FontSize = 10f;

    private bool m_FontBold;
    private bool m_FontItalic;
    private bool m_FontUndeline;

    // Parameters colors

    private Color m_Forecolor = Color.Black;
    private Color m_Backcolor = Color.White;

    // Borders

    private bool m_border = false;
    private Color m_BorderColor = Color.Black;
    private double m_BorderWidth = 0.5;


    // Memo Parameters

    // Percentagem base para calculos do espaço entre linhas
    private double m_espacoentrelinhasMemo = 100;

    // jumps parameters

    private double m_jumpline = 0;

    private double m_alturatransporte = 0;

    private double m_nextmemo_y;

    // Cabecalhos
    private bool m_modocabecalho = false;
    private RenderArea m_cabecalhoactivo;
    private RenderArea m_cabecalhoactivotempdoc;

    // Rodapes
    private bool m_modorodape = false;
    private RenderArea m_rodapeactivo;
    private RenderArea m_rodapeactivotempdoc;

    #region OB_EVENTS
    public event SaltoHandler Saltou;
    #endregion

    /// <summary>
    /// Documento gerado pela listagem
    /// </summary>
    public C1PrintDocument Documento {
        get { return this.doc; }
    }

    /// <summary>
    /// Construtor da classe
    /// </summary>
    /// <param name="TipoPapel">Pode ser A4 ou A3. Todos os outros são ignorados</param>
    /// <param name="Landscape">Se a listagem é em modo horizontal ou vertical</param>
    /// <param name="margemtop">Margem de topo (mm)</param>
    /// <param name="margemleft">Margem de esquerda (mm)</param>
    /// <param name="margembottom">Margem de baixo (mm)</param>
    /// <param name="margemright">Margem de direita (mm)</param>
    public Listagem(string TipoPapel, bool Landscape, double margemtop, double margemleft, double margembottom, double margemright) {
        Listagem0(TipoPapel, Landscape, margemtop, margemleft, margembottom, margemright, false);
    }

    /// <summary>
    /// Construtor da classe
    /// </summary>
    /// <param name="TipoPapel">Pode ser A4 ou A3. Todos os outros são ignorados</param>
    /// <param name="Landscape">Se a listagem é em modo horizontal ou vertical</param>
    /// <param name="margemtop">Margem de topo (mm)</param>
    /// <param name="margemleft">Margem de esquerda (mm)</param>
    /// <param name="margembottom">Margem de baixo (mm)</param>
    /// <param name="margemright">Margem de direita (mm)</param>
    /// <param name="InLineDoc">Se o documento é gerado em papel continuo ou não</param>
    public Listagem(string TipoPapel, bool Landscape, double margemtop, double margemleft, double margembottom, double margemright, bool InLineDoc) {
        Listagem0(TipoPapel, Landscape, margemtop, margemleft, margembottom, margemright, InLineDoc);
    }

    /// <summary>
    /// Construtor da classe
    /// </summary>
    /// <param name="TipoPapel">Pode ser A4 ou A3. Todos os outros são ignorados</param>
    /// <param name="Landscape">Se a listagem é em modo horizontal ou vertical</param>
    public Listagem(string TipoPapel, bool Landscape) {
        Listagem0(TipoPapel, Landscape, 0, 0, 0, 0, false);
    }

    /// <summary>
    /// Construtor da classe
    /// </summary>
    /// <param name="TipoPapel">Pode ser A4 ou A3. Todos os outros são ignorados</param>
    /// <param name="Landscape">Se a listagem é em modo horizontal ou vertical</param>
    /// <param name="InLineDoc">Se o documento é gerado em papel continuo ou não</param>
    public Listagem(string TipoPapel, bool Landscape, bool InLineDoc) {
        Listagem0(TipoPapel, Landscape, 0, 0, 0, 0, InLineDoc);
    }

    /// <summary>
    /// Shared by every constructor. It builds the output document and the work document with the
    /// same paper, orientation, margins and units, so that measurements made in tempdoc match what
    /// is drawn in doc.
    /// </summary>
    private void Listagem0(string TipoPapel, bool Landscape, double margemtop, double margemleft, double margembottom, double margemright, bool inlinedoc) {

        doc = new C1PrintDocument();
        tempdoc = new C1PrintDocument();

        Imagens = new Dictionary<string, Image>();
        Cabecalhos = new Dictionary<string, RenderArea>();
        Rodapes = new Dictionary<string, RenderArea>();

        this.inlineprint = inlinedoc;

        // Escolher o tipo de papel certo

        PaperKind tp = PaperKind.A4;

        // Only A4 and A3 are recognised, in any case. Any other value keeps A4.
        if (TipoPapel.ToUpper() == "A4") {
            tp = System.Drawing.Printing.PaperKind.A4;
        }
        if (TipoPapel.ToUpper() == "A3") {
            tp = System.Drawing.Printing.PaperKind.A3;
        }

        // Valores default para as margens
        this.SetMargens(margemtop, margemleft, margembottom, margemright);

        // Papel de trabalho
        tempdoc.DefaultUnit = UnitTypeEnum.Mm;
        tempdoc.ResolvedUnit = UnitTypeEnum.Mm;
        tempdoc.PageLayout.PageSettings.PaperKind = tp;
        tempdoc.PageLayout.PageSettings.Landscape = Landscape;
        // No header or footer exists yet at construction, so these start out null.
        // BeginCabecalho/SetCabecalho and BeginRodape/SetRodape attach them later.
        tempdoc.PageLayouts.Default.PageHeader = this.m_cabecalhoactivotempdoc;
        tempdoc.PageLayouts.Default.PageFooter = this.m_rodapeactivotempdoc;
        // Tags are written between these delimiters, so any text that contains them is read as a
        // tag in both documents.
        tempdoc.TagOpenParen = "[{@";
        tempdoc.TagCloseParen = "@}]";

        // Define que o documento será gerado em papel continuo
        //-----------------------------------------------------
        if (inlinedoc) {
            // In continuous-paper mode objects flow left to right instead of being stacked, which
            // is what the IL_ methods rely on.
            tempdoc.Stacking = StackingRulesEnum.InlineLeftToRight;
        }

        // Documento atravês do qual é que são consumadas as operações no output

        doc.DefaultUnit = UnitTypeEnum.Mm;
        doc.ResolvedUnit = UnitTypeEnum.Mm;
        doc.PageLayout.PageSettings.PaperKind = tp;
        doc.PageLayout.PageSettings.Landscape = Landscape;
        doc.PageLayouts.Default.PageHeader = this.m_cabecalhoactivo;
        doc.PageLayouts.Default.PageFooter = this.m_rodapeactivo;
        // Needed because content is placed with RenderDirect at fixed positions rather than only
        // through a reflowable body.
        doc.AllowNonReflowableDocs = true;
        doc.TagOpenParen = "[{@";
        doc.TagCloseParen = "@}]";

        // Define que o documento será gerado em papel continuo
        //-----------------------------------------------------
        if (inlinedoc) {
            doc.Stacking = StackingRulesEnum.InlineLeftToRight;
        }

    }

    #region PRIVATE_PROPERTIES

    /// <summary>
    /// Percentagem de um espaço de uma linha de memo usado como base para o espaço entre linhas de todos os memos
    /// </summary>
    public double EspacoEntreLinhasMemo_Perc {
        set { this.m_espacoentrelinhasMemo = value; }
        get { return this.m_espacoentrelinhasMemo; }
    }

    /// <summary>
    /// Nome do tipo de letra a usar
    /// </summary>
    public string FontName {
        set { this.m_fontName = value; }
        get { return this.m_fontName; }
    }

    /// <summary>
    /// Tamanho do tipo de letra a usar.
    /// </summary>
    public float FontSize {
        set { this.m_FontSize = value; }
        get { return this.m_FontSize; }
    }

    /// <summary>
    /// Se o tipo de letra é a negrito
    /// </summary>
    public bool FontBold {
        set { this.m_FontBold = value; }
        get { return this.m_FontBold; }
    }

    /// <summary>
    /// Se o tipo de letra é a italico
    /// </summary>
    public bool FontItalic {
        set { this.m_FontItalic = value; }
        get { return this.m_FontItalic; }
    }

    /// <summary>
    /// Se o tipo de letra é a sublinhado
    /// </summary>
    public bool FontUnderline {
        set { this.m_FontUndeline = value; }
        get { return this.m_FontUndeline; }
    }
    #endregion

    #region POSITIONED_TEXT_IMAGES_LINES_ELLIPSE_RECTANGLE

    // Cria a font actual a partir das caracteristicas definidas

    private Font CreateCurFont() {

        FontStyle fontStyle = FontStyle.Regular;

        if (this.m_FontBold) {
            fontStyle |= FontStyle.Bold;
        }

        if (this.m_FontUndeline) {
            fontStyle |= FontStyle.Underline;
        }

        if (this.m_FontItalic) {
            fontStyle |= FontStyle.Italic;
        }

        return new Font(this.m_fontName, this.m_FontSize, fontStyle);
    }

    /// <summary>
    /// Cor de letra
    /// </summary>
    public Color ForeColor {
        set { m_Forecolor = value; }
        get { return m_Forecolor; }
    }

    /// <summary>
    /// Cor atraz do texto
    /// </summary>
    public Color BackColor {
        set { this.m_Backcolor = value; }
        get { return this.m_Backcolor; }
    }

    /// <summary>
    /// Se é apresentada borda
    /// </summary>
    public bool Border {
        set { this.m_border = value; }
        get { return this.m_border; }
    }

    /// <summary>
    /// Cor da borda
    /// </summary>
    public Color BorderColor {
        set { this.m_BorderColor = value; }
        get { return this.m_BorderColor; }
    }

    /// <summary>
    /// Largura da borda
    /// </summary>
    public double BorderWidth {
        set { this.m_BorderWidth = value; }
        get { return this.m_BorderWidth; }
    }

    /// <summary>
    /// Largura para desenhar o cabecalho de uma pagina
    /// </summary>
    public double JumpLine {
        set { this.m_jumpline = value; }
        get { return this.m_jumpline; }
    }

    /// <summary>
    /// Altura do cabecalho de transporte
    /// </summary>
    public double AlturaTransporte {
        set { this.m_alturatransporte = value; }
        get { return this.m_alturatransporte; }
    }

    /// <summary>
    /// Retorna a linha seguinte à ultima linha escrita num objecto memo
    /// </summary>
    public double LinhaSeguiteMemo {
        get { return this.m_nextmemo_y; }
    }

    #endregion

    #region HEADER_FOOTER_MANAGEMENT

    /// <summary>
    /// From here until EndCabecalho, every drawing call adds its object to this header, at
    /// header-relative coordinates, instead of to the page. Reusing an existing name keeps its
    /// objects, and altura is then ignored. While active it takes priority over footer mode.
    /// </summary>
    public void BeginCabecalho(string name, double altura) {
        this.m_modocabecalho = true;
        if (Cabecalhos.ContainsKey(name)) {
            this.m_cabecalhoactivo = Cabecalhos[name];
        }
        else {
            RenderArea rd = new RenderArea();
            rd.Height = new Unit(altura, UnitTypeEnum.Mm);
            Cabecalhos.Add(name, rd);
            this.m_cabecalhoactivo = Cabecalhos[name];
        }
        // tempdoc gets its own copy, because one render object cannot sit in two documents. The
        // copy is refreshed after every addition so tempdoc's layout stays in step.
        this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
    }

    public void EndCabecalho() {
        this.m_modocabecalho = false;
    }

    /// <summary>
    /// Makes a header already built with BeginCabecalho the current one in both documents. An
    /// unknown name throws KeyNotFoundException. The change takes effect for pages laid out after
    /// this call.
    /// </summary>
    public void SetCabecalho(string name) {
        this.m_cabecalhoactivo = Cabecalhos[name];
        this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        doc.PageLayouts.Default.PageHeader = this.m_cabecalhoactivo;
        tempdoc.PageLayouts.Default.PageHeader = this.m_cabecalhoactivotempdoc;
    }

    /// <summary>
    /// Changes the height of the active header, not of the one named.
    /// </summary>
    public void SetCabecalhoAltura(string name, double altura) {
        this.m_cabecalhoactivo.Height = new Unit(altura, UnitTypeEnum.Mm);
    }

    /// <summary>
    /// Replaces the text of an object added with that cabkey as its name. The object must be a text
    /// object, or the cast fails. The tempdoc copy is taken before the change, so it keeps the old
    /// text.
    /// </summary>
    public void SetVarsCabecalho(string cabname, string varname, string value) {
        this.m_cabecalhoactivo = Cabecalhos[cabname];
        this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        RenderText rt = (RenderText)this.m_cabecalhoactivo.Children[varname];
        rt.Text = value;
    }

    /// <summary>
    /// Footer counterpart of BeginCabecalho. Its height is taken off MY() once it is set.
    /// </summary>
    public void BeginRodape(string name, double altura) {
        this.m_modorodape = true;
        if (Rodapes.ContainsKey(name)) {
            this.m_rodapeactivo = Rodapes[name];
        }
        else {
            RenderArea rd = new RenderArea();
            rd.Height = new Unit(altura, UnitTypeEnum.Mm);
            Rodapes.Add(name, rd);
            this.m_rodapeactivo = Rodapes[name];
        }
        this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
    }

    public void EndRodape() {
        this.m_modorodape = false;
    }

    public void SetRodape(string name) {
        this.m_rodapeactivo = Rodapes[name];
        this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        doc.PageLayouts.Default.PageFooter = this.m_rodapeactivo;
        tempdoc.PageLayouts.Default.PageFooter = this.m_rodapeactivotempdoc;
    }

    /// <summary>
    /// Same rule as SetVarsCabecalho: the tempdoc copy is taken before the text changes.
    /// </summary>
    public void SetVarsRodape(string cabname, string varname, string value) {
        this.m_rodapeactivo = Rodapes[cabname];
        this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        RenderText rt = (RenderText)this.m_rodapeactivo.Children[varname];
        rt.Text = value;
    }

    #endregion

    #region PUBLIC_METHODS

    /// <summary>
    /// Abre uam nova geração gráfica.
    /// </summary>
    public void Start() {

        doc.StartDoc();

    }

    /// <summary>
    /// Termina uma geração gráfica.
    /// </summary>
    public void Fim() {

        doc.EndDoc();

    }

    /// <summary>
    /// Altera as margens do papel.
    /// </summary>
    /// <param name="top">Margem de topo (mm)</param>
    /// <param name="left">Margem de esquerda (mm)</param>
    /// <param name="bottom">Margem de baixo (mm)</param>
    /// <param name="right">Margem de direita (mm)</param>
    public void SetMargens(double top, double left, double bottom, double right) {

        doc.PageLayout.PageSettings.BottomMargin = bottom;
        doc.PageLayout.PageSettings.TopMargin = top;
        doc.PageLayout.PageSettings.LeftMargin = left;
        doc.PageLayout.PageSettings.RightMargin = right;

        tempdoc.PageLayout.PageSettings.BottomMargin = bottom;
        tempdoc.PageLayout.PageSettings.TopMargin = top;
        tempdoc.PageLayout.PageSettings.LeftMargin = left;
        tempdoc.PageLayout.PageSettings.RightMargin = right;

    }

    /// <summary>
    /// Altera caracteristicas do texto a usar nos proximos textos
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="Size"></param>
    /// <param name="Bold"></param>
    /// <param name="Italic"></param>
    /// <param name="Underline"></param>
    public void PFont(string Name, float Size, bool Bold, bool Italic, bool Underline) {
        this.m_fontName = Name;
        this.m_FontSize = Size;
        this.m_FontBold = Bold;
        this.m_FontUndeline = Underline;
        this.m_FontItalic = Italic;
    }

    /// <summary>
    /// Desenha texto na listagem alinhado à esquerda
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    public void L(double Linha, double Coluna, string Texto) {
        this.L0(Linha, Coluna, Texto, 0, "");
    }

    /// <summary>
    /// Desenha texto na listagem alinhado à esquerda
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    public void L(double Linha, double Coluna, string Texto, double Comprimento) {
        this.L0(Linha, Coluna, Texto, Comprimento, "");
    }

    /// <summary>
    /// Desenha texto na listagem alinhado à esquerda
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void L(double Linha, double Coluna, string Texto, double Comprimento, string cabkey) {
        this.L0(Linha, Coluna, Texto, Comprimento, cabkey);
    }

    /// <summary>
    /// Left-aligned text whose top-left corner is at Coluna/Linha, in mm from the left margin and
    /// the page top. With no length it is as wide as the measured text. With a length, longer text
    /// is cut and ends in "...".
    /// </summary>
    private void L0(double Linha, double Coluna, string Texto, double Comprimento, string cabkey) {

        Unit Coluna2 = new Unit(Coluna, UnitTypeEnum.Mm);
        Unit Linha2 = new Unit(Linha, UnitTypeEnum.Mm);
        Unit Comprimento2 = new Unit(Comprimento, UnitTypeEnum.Mm);

        RenderText rt = new RenderText();

        rt.SplitVertBehavior = SplitBehaviorEnum.Never;
        rt.SplitHorzBehavior = SplitBehaviorEnum.Never;

        rt.Height = new Unit(this.MedeString(Texto).Height, UnitTypeEnum.Mm);

        if (Comprimento2.Value > 0) {
            rt.Width = Comprimento2;
        }
        else {
            rt.Width = new Unit(this.MedeString(Texto).Width, UnitTypeEnum.Mm);
        }

        rt.Text = this.CortaPontinhos(Texto, Comprimento);

        rt.Style.TextColor = this.m_Forecolor;
        rt.Style.BackColor = this.m_Backcolor;
        rt.Style.Font = CreateCurFont();
        rt.Style.TextAlignHorz = AlignHorzEnum.Left;
        rt.Style.TextAlignVert = AlignVertEnum.Bottom;
        rt.Style.WordWrap = true;

        if (this.m_border) {
            rt.Height = new Unit(rt.Height.Value, UnitTypeEnum.Mm);
            rt.Width = new Unit(rt.Width.Value, UnitTypeEnum.Mm);
            rt.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        if (this.m_modocabecalho) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rt);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rt);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            // RenderDirect positions are page-absolute horizontally, so the left margin is added
            // here. Header and footer objects use relative X and skip this.
            Unit toRender = new Unit(Coluna2.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            this.doc.RenderDirect(toRender, Linha2, rt, rt.Width.Value, rt.Height.Value);
        }

    }

    /// <summary>
    /// Desenha texto na listagem alinhado à direita
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    public void R(double Linha, double Coluna, string Texto) {
        this.R0(Linha, Coluna, Texto, 0, "");
    }

    /// <summary>
    /// Desenha texto na listagem alinhado à direita
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    public void R(double Linha, double Coluna, string Texto, double Comprimento) {
        this.R0(Linha, Coluna, Texto, Comprimento, "");
    }

    /// <summary>
    /// Desenha texto na listagem alinhado à direita
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void R(double Linha, double Coluna, string Texto, double Comprimento, string cabkey) {
        this.R0(Linha, Coluna, Texto, Comprimento, cabkey);
    }

    /// <summary>
    /// Right-aligned text: Coluna is the right edge, not the left.
    /// </summary>
    private void R0(double Linha, double Coluna, string Texto, double Comprimento, string cabkey) {

        Unit Coluna2 = new Unit(Coluna, UnitTypeEnum.Mm);
        Unit Linha2 = new Unit(Linha, UnitTypeEnum.Mm);
        Unit Comprimento2 = new Unit(Comprimento, UnitTypeEnum.Mm);

        RenderText rt = new RenderText();

        rt.SplitVertBehavior = SplitBehaviorEnum.Never;
        rt.SplitHorzBehavior = SplitBehaviorEnum.Never;

        SizeD tam = this.MedeString(Texto);

        if (Comprimento2.Value > 0) {
            rt.Width = Comprimento2;
        }
        else {
            rt.Width = new Unit(tam.Width, UnitTypeEnum.Mm);
        }

        rt.Height = new Unit(tam.Height, UnitTypeEnum.Mm);

        rt.Text = this.CortaPontinhos(Texto, Comprimento);

        rt.Style.TextColor = m_Forecolor;
        rt.Style.BackColor = m_Backcolor;
        rt.Style.Font = CreateCurFont();
        rt.Style.TextAlignHorz = AlignHorzEnum.Right;
        rt.Style.TextAlignVert = AlignVertEnum.Bottom;

        if (this.m_border) {
            rt.Height = new Unit(rt.Height.Value, UnitTypeEnum.Mm);
            rt.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        // Example: Coluna 190 and a width of 40 places the box from 150 to 190.
        Coluna2 = new Unit(Coluna2.Value - rt.Width.Value, UnitTypeEnum.Mm);

        if (this.m_modocabecalho) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rt);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rt);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            // Para corrigir o bug do c1 ter somado a margi duas vezes
            Unit toRender = new Unit(Coluna2.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            this.doc.RenderDirect(toRender, Linha2, rt, rt.Width.Value, rt.Height.Value);
        }

    }

    /// <summary>
    /// Desenha texto na listagem alinhado ao centro
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    public void C(double Linha, double Coluna, string Texto) {
        this.C0(Linha, Coluna, Texto, 0, "");
    }

    /// <summary>
    /// Desenha texto na listagem alinhado ao centro
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    public void C(double Linha, double Coluna, string Texto, double Comprimento) {
        this.C0(Linha, Coluna, Texto, Comprimento, "");
    }

    /// <summary>
    /// Desenha texto na listagem alinhado ao centro
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void C(double Linha, double Coluna, string Texto, double Comprimento, string cabkey) {
        this.C0(Linha, Coluna, Texto, Comprimento, cabkey);
    }

    /// <summary>
    /// Centred text in a box starting at Coluna. With no length, the box runs to the right margin:
    /// MX() 190 and Coluna 20 give a width of 170.
    /// </summary>
    private void C0(double Linha, double Coluna, string Texto, double Comprimento, string cabkey) {

        Unit Coluna2 = new Unit(Coluna, UnitTypeEnum.Mm);
        Unit Linha2 = new Unit(Linha, UnitTypeEnum.Mm);

        Unit Comprimento2;

        if (Comprimento <= 0) {
            Comprimento2 = new Unit(this.MX() - Coluna, UnitTypeEnum.Mm);
        }
        else {
            Comprimento2 = new Unit(Comprimento, UnitTypeEnum.Mm);
        }

        RenderText rt = new RenderText();

        rt.SplitVertBehavior = SplitBehaviorEnum.Never;
        rt.SplitHorzBehavior = SplitBehaviorEnum.Never;

        rt.Width = Comprimento2;
        rt.Height = new Unit(this.MedeString(Texto).Height, UnitTypeEnum.Mm);

        rt.Text = this.CortaPontinhos(Texto, Comprimento2.Value);

        rt.Style.TextColor = m_Forecolor;
        rt.Style.BackColor = m_Backcolor;
        rt.Style.Font = CreateCurFont();
        rt.Style.TextAlignHorz = AlignHorzEnum.Center;

        if (this.m_border) {
            // With a border, the height grows by one border width so the lines do not cover the
            // text.
            rt.Height = new Unit(rt.Height.Value + this.m_BorderWidth, UnitTypeEnum.Mm);
            rt.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        if (this.m_modocabecalho) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rt);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rt);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit toRender = new Unit(Coluna2.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            // The drawn width is the box width minus the left margin, so the centre shifts when
            // margins change.
            this.doc.RenderDirect(toRender, Linha2, rt, rt.Width.Value - this.doc.PageLayout.PageSettings.LeftMargin.Value, rt.Height.Value);
        }

    }

    /// <summary>
    /// Desenha texto na listagem alinhado ao centro
    /// </summary>
    /// <param name="Linha">Posição vertical no documento (mm)</param>
    /// <param name="Coluna">Posição horizontal no documento (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void CC(double Linha, double Coluna, string Texto, string cabkey) {

        Unit Coluna2 = new Unit(Coluna, UnitTypeEnum.Mm);
        Unit Linha2 = new Unit(Linha, UnitTypeEnum.Mm);

        Unit Comprimento2;

        SizeD s = this.MedeString(Texto);
        Comprimento2 = new Unit(s.Width, UnitTypeEnum.Mm);

        RenderText rt = new RenderText();

        rt.SplitVertBehavior = SplitBehaviorEnum.Never;
        rt.SplitHorzBehavior = SplitBehaviorEnum.Never;

        rt.Width = Comprimento2;
        // No wrapping and no trailing-space width, so the measured width is the one drawn.
        rt.Style.MeasureTrailingSpaces = false;
        rt.Style.WordWrap = false;
        rt.Style.TextPosition = TextPositionEnum.Normal;
        rt.Height = new Unit(s.Height, UnitTypeEnum.Mm);

        rt.Text = this.CortaPontinhos(Texto, Comprimento2.Value);

        rt.Style.TextColor = m_Forecolor;
        rt.Style.BackColor = m_Backcolor;
        rt.Style.Font = CreateCurFont();
        rt.Style.TextAlignHorz = AlignHorzEnum.Left;

        if (this.m_border) {
            rt.Width = new Unit(rt.Width.Value + this.m_BorderWidth, UnitTypeEnum.Mm);
            rt.Height = new Unit(rt.Height.Value, UnitTypeEnum.Mm);
            rt.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        Coluna2 = new Unit(Coluna - (rt.Width.Value / 2), UnitTypeEnum.Mm);

        if (this.m_modocabecalho) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rt);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rt.X = Coluna2;
            rt.Y = Linha2;
            rt.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rt);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            // Unlike L, R and C, no left margin is added here, so Coluna is taken from the page's
            // own edge.
            this.doc.RenderDirect(Coluna2, Linha2, rt, rt.Width.Value, rt.Height.Value);
        }

    }
    /// <summary>
    /// Desenha um memo na listagem
    /// </summary>
    /// <param name="linha">Posição vertical no documento onde começa o memo (mm)</param>
    /// <param name="coluna">Posição horizontal no documento onde começa o memo (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    /// <param name="altura">Altura (máxima) para onde pode ser desenhado o memo (mm). Se for maior que 0 desenha dentro dessa área ou então começa a laçar excepção em caso de ser superior.</param>
    /// <param name="align">Alinhamento do texto (L = Esquerda, C = Centro, R = Direita, J = Justificado)</param>
    /// <returns>Retorna parte do texto que não couber na área escolhida</returns>
    public string M(ref double linha, double coluna, string Texto, double comprimento, double altura, string align) {
        return this.M0(ref linha, coluna, Texto, comprimento, altura, align, "");
    }

    /// <summary>
    /// Desenha um memo na listagem
    /// </summary>
    /// <param name="linha">Posição vertical no documento onde começa o memo (mm)</param>
    /// <param name="coluna">Posição horizontal no documento onde começa o memo (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    /// <param name="altura">Altura (máxima) para onde pode ser desenhado o memo (mm). Se for maior que 0 desenha dentro dessa área ou então começa a laçar excepção em caso de ser superior.</param>
    /// <param name="align">Alinhamento do texto (L = Esquerda, C = Centro, R = Direita, J = Justificado)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    /// <returns>Retorna parte do texto que não couber na área escolhida</returns>
    public string M(ref double linha, double coluna, string Texto, double comprimento, double altura, string align, string cabkey) {
        return this.M0(ref linha, coluna, Texto, comprimento, altura, align, cabkey);
    }

    /// <summary>
    /// Draws a plain-text memo at linha/coluna. If it does not fit between linha and the usable
    /// bottom from MY(), only the part that fits is drawn and the rest is returned. linha is always
    /// updated to where the next content should start.
    /// </summary>
    private string M0(ref double linha, double coluna, string Texto, double comprimento, double altura, string align, string cabkey) {

        AlignHorzEnum alinhamento = AlignHorzEnum.Left;
        string rt = "";

        // Any code other than L, R, C or J, in either case, leaves the text left aligned.
        if (align.ToUpper() == "L") {
            alinhamento = AlignHorzEnum.Left;
        }
        else if (align.ToUpper() == "R") {
            alinhamento = AlignHorzEnum.Right;
        }
        else if (align.ToUpper() == "C") {
            alinhamento = AlignHorzEnum.Center;
        }
        else if (align.ToUpper() == "J") {
            alinhamento = AlignHorzEnum.Justify;
        }

        Unit coluna2 = new Unit(coluna, UnitTypeEnum.Mm);
        Unit linha2 = new Unit(linha, UnitTypeEnum.Mm);
        Unit comprimento2 = new Unit(comprimento, UnitTypeEnum.Mm);
        Unit altura2 = new Unit(altura, UnitTypeEnum.Mm);

        RenderText memo = new RenderText();

        memo.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
        memo.SplitHorzBehavior = SplitBehaviorEnum.Never;

        memo.X = coluna2;
        memo.Y = linha2;
        memo.Width = comprimento2;

        // A height of 0 or less leaves the memo's height unset, so it grows with its text.
        if (altura2.Value > 0) {
            memo.Height = altura2;
        }

        memo.Text = Texto;
        memo.Style.TextColor = this.m_Forecolor;
        memo.Style.BackColor = this.m_Backcolor;
        memo.Style.TextAlignHorz = alinhamento;
        memo.Style.Font = CreateCurFont();
        // Line spacing is the percentage kept in EspacoEntreLinhasMemo_Perc, so 100 is normal
        // spacing and 150 is one and a half lines.
        memo.Style.LineSpacing = (float)m_espacoentrelinhasMemo;

        if (this.m_border) {
            memo.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        // The memo is generated in tempdoc first, so it can be measured with the current page and
        // header layout without touching the output document.
        tempdoc.Body.Children.Add(memo);
        tempdoc.Generate();

        SizeD tam;
        if (altura2.Value > 0) {
            tam = memo.CalcSize(comprimento2, altura2);
        }
        else {
            tam = memo.CalcSize(comprimento2, Unit.Auto);
        }

        // Space left on the page. Example: MY() = 270 and linha = 250 gives dif = 20 mm. Any memo
        // taller than that is cut by BlocoMemo.
        double dif = this.MY() - linha2.Value;

        if (tam.Height > dif) {
            // From here on memo holds only the part that fits, and rt holds the overflow
            // returned to the caller.
            memo.Text = this.BlocoMemo(coluna2, linha2, Texto, comprimento2, new Unit(dif, UnitTypeEnum.Mm), ref rt, align);
        }
        // Drawing a clone keeps the object placed in tempdoc apart from the one handed to the
        // output document.
        RenderText r2 = (RenderText)memo.Clone();

        if (this.m_modocabecalho) {
            r2.X = coluna2;
            r2.Y = linha2;
            r2.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(r2);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            r2.X = coluna2;
            r2.Y = linha2;
            r2.Name = cabkey;
            this.m_rodapeactivo.Children.Add(r2);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit toRender = new Unit(coluna2.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            this.doc.RenderDirect(toRender, linha2, r2);
            // Removal happens only in this branch. In header or footer mode memo stays in
            // tempdoc's body.
            tempdoc.Body.Children.Remove(memo);
        }

        // With overflow, the next line is the first usable line of a following page, because the
        // caller is expected to go on there. Without overflow, it is just below the memo. Example:
        // linha 100 and a measured height of 18 gives 118.
        if (rt.Length > 0) {
            // Neste caso o que estou a medir é a linha de transporte por isso não preciso de somar essa altura
            if (this.m_alturatransporte > 0) {
                this.m_nextmemo_y = this.GetInicialLine(true);
            }
            else {
                this.m_nextmemo_y = this.GetInicialLine(false);
            }
        }
        else {
            this.m_nextmemo_y = linha2.Value + tam.Height;
        }
        // The ref parameter and LinhaSeguiteMemo always end up with the same value.
        linha = this.m_nextmemo_y;
        return rt;

    }

    /// <summary>
    /// Desenha um memo com formatação em RTF na listagem
    /// </summary>
    /// <param name="linha">Posição vertical no documento onde começa o memo (mm)</param>
    /// <param name="coluna">Posição horizontal no documento onde começa o memo (mm)</param>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    /// <param name="altura">Altura (máxima) para onde pode ser desenhado o memo (mm). Se for maior que 0 desenha dentro dessa área ou então começa a laçar excepção em caso de ser superior.</param>
    /// <param name="align">Alinhamento do texto (L = Esquerda, C = Centro, R = Direita, J = Justificado)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    /// <returns>Retorna a parte de cima da página vertical onde termina o memo</returns>
    public double M_RTF(double linha, double coluna, string TextoRTF, double comprimento, double altura, string align, string cabkey) {

        AlignHorzEnum alinhamento = AlignHorzEnum.Left;

        if (align.ToUpper() == "L") {
            alinhamento = AlignHorzEnum.Left;
        }
        else if (align.ToUpper() == "R") {
            alinhamento = AlignHorzEnum.Right;
        }
        else if (align.ToUpper() == "C") {
            alinhamento = AlignHorzEnum.Center;
        }
        else if (align.ToUpper() == "J") {
            alinhamento = AlignHorzEnum.Justify;
        }

        Unit coluna2 = new Unit(coluna, UnitTypeEnum.Mm);
        Unit linha2 = new Unit(linha, UnitTypeEnum.Mm);
        Unit comprimento2 = new Unit(comprimento, UnitTypeEnum.Mm);
        Unit altura2 = new Unit(altura, UnitTypeEnum.Mm);

        RenderRichText memo = new RenderRichText();

        memo.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
        memo.SplitHorzBehavior = SplitBehaviorEnum.Never;

        memo.X = coluna2;
        memo.Y = linha2;
        memo.Width = comprimento2;

        if (altura2.Value > 0) {
            memo.Height = altura2;
        }

        memo.Rtf = TextoRTF;
        memo.Style.TextColor = this.m_Forecolor;
        memo.Style.BackColor = this.m_Backcolor;
        memo.Style.TextAlignHorz = alinhamento;
        memo.Style.Font = CreateCurFont();

        if (this.m_border) {
            memo.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        // Generating in tempdoc tells how many pages the RTF spans (Fragments.Count) and where its
        // last piece ends.
        tempdoc.Body.Children.Add(memo);
        tempdoc.Generate();
        int n = memo.Fragments.Count;

        // Bottom of the last fragment, on its own page. This is returned when the text spanned
        // more than one page.
        double topatual = memo.LastFragment.Bounds.Bottom;

        SizeD tam;
        if (altura2.Value > 0) {
            tam = memo.CalcSize(comprimento2, altura2);
        }
        else {
            tam = memo.CalcSize(comprimento2, Unit.Auto);
        }

        RenderRichText r2 = (RenderRichText)memo.Clone();

        if (this.m_modocabecalho) {
            r2.X = coluna2;
            r2.Y = linha2;
            r2.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(r2);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            r2.X = coluna2;
            r2.Y = linha2;
            r2.Name = cabkey;
            this.m_rodapeactivo.Children.Add(r2);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit toRender = new Unit(coluna2.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            doc.RenderDirect(toRender, linha2, r2);
            tempdoc.Body.Children.Remove(memo);
        }

        // Se mudou de página
        if (n > 1) {
            // Gerar os saltos de página necessários
            for (int i = 1 ; i < n ; i++) {
                this.Saltou?.Invoke(0);
                this.doc.NewPage();
            }
            return topatual;
        }

        // Gerar para um fluxo linear de dados

        // devolve a linha onde acaba o memo
        return linha2.Value + tam.Height;

    }

    /// <summary>
    /// Desenha uma linha
    /// </summary>
    /// <param name="Linha0">Linha inicial</param>
    /// <param name="Coluna0">Coluna inicial</param>
    /// <param name="Linha1">Linha final</param>
    /// <param name="Coluna1">Coluna final</param>
    /// <param name="grosso">Grosso da linha (mm)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void PLine(double Linha0, double Coluna0, double Linha1, double Coluna1, double grosso, string cabkey) {
        this.PLine0(Linha0, Coluna0, Linha1, Coluna1, grosso, cabkey);
    }

    /// <summary>
    /// Desenha uma linha
    /// </summary>
    /// <param name="Linha0">Linha inicial</param>
    /// <param name="Coluna0">Coluna inicial</param>
    /// <param name="Linha1">Linha final</param>
    /// <param name="Coluna1">Coluna final</param>
    /// <param name="grosso">Grosso da linha (mm)</param>
    public void PLine(double Linha0, double Coluna0, double Linha1, double Coluna1, double grosso) {
        this.PLine0(Linha0, Coluna0, Linha1, Coluna1, grosso, "");
    }

    /// <summary>
    /// Desenha uma linha
    /// </summary>
    /// <param name="Linha0">Linha inicial</param>
    /// <param name="Coluna0">Coluna inicial</param>
    /// <param name="Linha1">Linha final</param>
    /// <param name="Coluna1">Coluna final</param>
    public void PLine(double Linha0, double Coluna0, double Linha1, double Coluna1) {
        this.PLine0(Linha0, Coluna0, Linha1, Coluna1, 0.3, "");
    }

    /// <summary>
    /// The line's endpoints are given in the document frame. The object is positioned at the
    /// top-left corner of their bounding box, taking the smaller column and the smaller line, so it
    /// works in either drawing direction.
    /// </summary>
    private void PLine0(double Linha0, double Coluna0, double Linha1, double Coluna1, double grosso, string cabkey) {

        Unit co = new Unit(Coluna0, UnitTypeEnum.Mm);
        Unit li = new Unit(Linha0, UnitTypeEnum.Mm);
        Unit cd = new Unit(Coluna1, UnitTypeEnum.Mm);
        Unit ld = new Unit(Linha1, UnitTypeEnum.Mm);

        Unit coluna;
        if (co.Value > cd.Value) {
            coluna = cd;
        }
        else {
            coluna = co;
        }

        Unit linha;
        if (li.Value > ld.Value) {
            linha = ld;
        }
        else {
            linha = li;
        }

        RenderLine rl = new RenderLine(co, li, cd, ld, new LineDef(new Unit(grosso, UnitTypeEnum.Mm), m_Forecolor));
        rl.Style.BackColor = Color.Transparent;

        if (this.m_modocabecalho) {
            rl.X = coluna;
            rl.Y = linha;
            rl.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rl);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rl.X = coluna;
            rl.Y = linha;
            rl.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rl);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit toRender = new Unit(coluna.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            this.doc.RenderDirect(toRender, linha, rl);
        }

    }

    /// <summary>
    /// Desenha uma caixa ou rectangulo (traço contorno)
    /// </summary>
    /// <param name="Linha">Linha inicial</param>
    /// <param name="Coluna">Coluna inicial</param>
    /// <param name="Comprimento">Largura da box</param>
    /// <param name="Altura">Altura da box</param>
    /// <param name="grosso">Grosso do traço da box</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void PBox(double Linha, double Coluna, double Comprimento, double Altura, double grosso, string cabkey) {
        this.PBox0(Linha, Coluna, Comprimento, Altura, grosso, cabkey);
    }

    /// <summary>
    /// Desenha uma caixa ou rectangulo (traço contorno)
    /// </summary>
    /// <param name="Linha">Linha inicial</param>
    /// <param name="Coluna">Coluna inicial</param>
    /// <param name="Comprimento">Largura da box</param>
    /// <param name="Altura">Altura da box</param>
    /// <param name="grosso">Grosso do traço da box</param>
    public void PBox(double Linha, double Coluna, double Comprimento, double Altura, double grosso) {
        this.PBox0(Linha, Coluna, Comprimento, Altura, grosso, "");
    }

    /// <summary>
    /// Desenha uma caixa ou rectangulo (traço contorno)
    /// </summary>
    /// <param name="Linha">Linha inicial</param>
    /// <param name="Coluna">Coluna inicial</param>
    /// <param name="Comprimento">Largura da box</param>
    /// <param name="Altura">Altura da box</param>
    public void PBox(double Linha, double Coluna, double Comprimento, double Altura) {
        this.PBox0(Linha, Coluna, Comprimento, Altura, 0.5, "");
    }

    /// <summary>
    /// Comprimento and Altura are width and height, not a second corner. The fill is the current
    /// BackColor.
    /// </summary>
    private void PBox0(double Linha, double Coluna, double Comprimento, double Altura, double grosso, string cabkey) {

        Unit c1 = new Unit(Coluna, UnitTypeEnum.Mm);
        Unit l1 = new Unit(Linha, UnitTypeEnum.Mm);
        Unit c2 = new Unit(Comprimento, UnitTypeEnum.Mm);
        Unit l2 = new Unit(Altura, UnitTypeEnum.Mm);

        RenderRectangle rr = new RenderRectangle(c2, l2, new LineDef(new Unit(grosso, UnitTypeEnum.Mm), this.m_Forecolor), m_Backcolor);

        if (this.m_modocabecalho) {
            rr.X = c1;
            rr.Y = l1;
            rr.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rr);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rr.X = c1;
            rr.Y = l1;
            rr.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rr);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit toRender = new Unit(c1.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            this.doc.RenderDirect(toRender, l1, rr);
        }

    }

    /// <summary>
    /// Desenha uma circunferencia (traço contorno)
    /// </summary>
    /// <param name="Linha">Linha inicial</param>
    /// <param name="Coluna">Coluna inicial</param>
    /// <param name="Raio">Raio da circunferencia</param>
    /// <param name="grosso">Grosso do traço da circunferencia</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void PCircle(double Linha, double Coluna, double Raio, double grosso, string cabkey) {
        this.PCircle0(Linha, Coluna, Raio, grosso, cabkey);
    }

    /// <summary>
    /// Desenha uma circunferencia (traço contorno)
    /// </summary>
    /// <param name="Linha">Linha inicial</param>
    /// <param name="Coluna">Coluna inicial</param>
    /// <param name="Raio">Raio da circunferencia</param>
    /// <param name="grosso">Grosso do traço da circunferencia</param>
    public void PCircle(double Linha, double Coluna, double Raio, double grosso) {
        this.PCircle0(Linha, Coluna, Raio, grosso, "");
    }

    /// <summary>
    /// Desenha uma circunferencia (traço contorno)
    /// </summary>
    /// <param name="Linha">Linha inicial</param>
    /// <param name="Coluna">Coluna inicial</param>
    /// <param name="Raio">Raio da circunferencia</param>
    public void PCircle(double Linha, double Coluna, double Raio) {
        this.PCircle0(Linha, Coluna, Raio, 0.5, "");
    }

    /// <summary>
    /// Takes a centre and a radius and turns them into the enclosing square. Centre (50, 60) with
    /// radius 10 gives a 20 x 20 box at column 40, line 50.
    /// </summary>
    private void PCircle0(double Linha, double Coluna, double Raio, double grosso, string cabkey) {

        Unit c1 = new Unit(Coluna - Raio, UnitTypeEnum.Mm);
        Unit l1 = new Unit(Linha - Raio, UnitTypeEnum.Mm);
        Unit d2 = new Unit(Raio * 2, UnitTypeEnum.Mm);

        RenderEllipse rr = new RenderEllipse(d2, d2, new LineDef(new Unit(grosso, UnitTypeEnum.Mm), this.m_Forecolor), m_Backcolor);

        if (this.m_modocabecalho) {
            rr.X = c1;
            rr.Y = l1;
            rr.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rr);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rr.X = c1;
            rr.Y = l1;
            rr.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rr);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit toRender = new Unit(c1.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            this.doc.RenderDirect(toRender, l1, rr);
        }

    }

    /// <summary>
    /// Cria e insere uma imagem para poder serusada pelo componente
    /// </summary>
    /// <param name="key">Chave da imagem</param>
    /// <param name="img">Imagem a inserir</param>
    /// <returns>Se a inserção foi bem feita ou não</returns>
    public bool PNewImage(string key, Image img) {
        // An existing key is overwritten, so the last image registered under a key is the one
        // drawn.
        try {
            if (!Imagens.ContainsKey(key)) {
                Imagens.Add(key, img);
            }
            else {
                Imagens[key] = img;
            }
            return true;
        }
        catch {
            return false;
        }
    }

    /// <summary>
    /// Cria e insere uma imagem para poder serusada pelo componente
    /// </summary>
    /// <param name="key">Chave da imagem</param>
    /// <param name="oImg">Imagem a inserir (array de bytes)</param>
    /// <returns>Se a inserção foi bem feita ou não</returns>
    public bool PNewImage(string key, object oImg) {
        try {
            // Only a byte array holding an encoded image is accepted. Anything else, or bytes the
            // image decoder rejects, returns false and leaves the dictionary unchanged.
            byte[] img = (byte[])oImg;
            MemoryStream lm = new MemoryStream(img);
            Image ImgIm = Image.FromStream(lm);

            if (!Imagens.ContainsKey(key)) {
                Imagens.Add(key, ImgIm);
            }
            else {
                Imagens[key] = ImgIm;
            }
            return true;
        }
        catch {
            return false;
        }
    }

    /// <summary>
    /// Desenha uma imagem a partir de uma imagem previamente inserida
    /// </summary>
    /// <param name="imagekey">Chave da imagem</param>
    /// <param name="Linha">linha onde o vmesmo será desenhado (mm)</param>
    /// <param name="Coluna">Coluna onde o mesmo será desenhado (mm)</param>
    /// <param name="Comprimento">Largura onde o mesmo será desenhado (mm)</param>
    /// <param name="Altura">Altura onde o mesmo será desenhado (mm)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    /// <returns>Retorna a altura que o mesmo ocupou em mm</returns>
    public double PDrawImg(string imagekey, double Linha, double Coluna, double Comprimento, double Altura, string cabkey) {
        return this.PDrawImg0(imagekey, Linha, Coluna, Comprimento, Altura, cabkey);
    }

    /// <summary>
    /// Desenha uma imagem a partir de uma imagem previamente inserida
    /// </summary>
    /// <param name="imagekey">Chave da imagem</param>
    /// <param name="Linha">linha onde o vmesmo será desenhado (mm)</param>
    /// <param name="Coluna">Coluna onde o mesmo será desenhado (mm)</param>
    /// <param name="Comprimento">Largura onde o mesmo será desenhado (mm)</param>
    /// <param name="Altura">Altura onde o mesmo será desenhado (mm)</param>
    /// <returns>Retorna a altura que o mesmo ocupou em mm</returns>
    public double PDrawImg(string imagekey, double Linha, double Coluna, double Comprimento, double Altura) {
        return this.PDrawImg0(imagekey, Linha, Coluna, Comprimento, Altura, "");
    }

    /// <summary>
    /// Desenha uma imagem a partir de uma imagem previamente inserida
    /// </summary>
    /// <param name="imagekey">Chave da imagem</param>
    /// <param name="Linha">linha onde o vmesmo será desenhado (mm)</param>
    /// <param name="Coluna">Coluna onde o mesmo será desenhado (mm)</param>
    /// <returns>Retorna a altura que o mesmo ocupou em mm</returns>
    public double PDrawImg(string imagekey, double Linha, double Coluna) {
        return this.PDrawImg0(imagekey, Linha, Coluna, 0, 0, "");
    }

    /// <summary>
    /// Draws a registered image centred and fitted inside its box. An unknown key throws
    /// KeyNotFoundException. The returned height is Altura when one is given, otherwise the image's
    /// pixel height converted to mm by doc.
    /// </summary>
    private double PDrawImg0(string imagekey, double Linha, double Coluna, double Comprimento, double Altura, string cabkey) {

        Unit Coluna2 = new Unit(Coluna, UnitTypeEnum.Mm);
        Unit Linha2 = new Unit(Linha, UnitTypeEnum.Mm);
        Unit Comprimento2 = new Unit(Comprimento, UnitTypeEnum.Mm);
        Unit Altura2 = new Unit(Altura, UnitTypeEnum.Mm);

        Image im = Imagens[imagekey];

        RenderImage ri = new RenderImage(im);
        ImageAlign alinhamentoimagem = new ImageAlign();
        alinhamentoimagem.BestFit = true;
        alinhamentoimagem.AlignHorz = ImageAlignHorzEnum.Center;
        alinhamentoimagem.AlignVert = ImageAlignVertEnum.Center;
        ri.Style.ImageAlign = alinhamentoimagem;

        if (this.m_border) {
            ri.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        if (this.m_modocabecalho) {
            ri.X = Coluna2;
            ri.Y = Linha2;
            // If only one of width and height is given, the other is set to 0 as given.
            if (Comprimento2.Value > 0 || Altura2.Value > 0) {
                ri.Height = Altura2;
                ri.Width = Comprimento2;
            }
            ri.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(ri);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            ri.X = Coluna2;
            ri.Y = Linha2;
            if (Comprimento2.Value > 0 || Altura2.Value > 0) {
                ri.Height = Altura2;
                ri.Width = Comprimento2;
            }
            ri.Name = cabkey;
            this.m_rodapeactivo.Children.Add(ri);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            Unit Coluna3 = new Unit(Coluna2.Value + (double)this.doc.PageLayout.PageSettings.LeftMargin, UnitTypeEnum.Mm);
            if (Comprimento2.Value > 0 || Altura > 0) {
                doc.RenderDirect(Coluna3, Linha2, ri, Comprimento2, Altura2);
            }
            else {
                doc.RenderDirect(Coluna3, Linha2, ri);
            }
        }

        if (Altura2.Value > 0) {
            return Altura2.Value;
        }

        Unit alturapixels = new Unit(im.Height, UnitTypeEnum.Pixel);

        return doc.ConvertUnit(alturapixels, UnitTypeEnum.Mm);
    }

    /// <summary>
    /// Força um página a seguir
    /// </summary>
    /// <param name="Landscape">Se o novo papel será horizontal ou vertical.</param>
    public void PNP(bool Landscape) {
        doc.PageLayouts.Default.PageHeader = this.m_cabecalhoactivo;
        doc.PageLayouts.Default.PageFooter = this.m_rodapeactivo;
        doc.PageLayout.PageSettings.Landscape = Landscape;
        doc.NewPage();
    }

    /// <summary>
    /// Faz um salto na página se não couber o encremento desejado na mesma4
    /// </summary>
    /// <param name="linha">Linha actual onde s egeria o material</param>
    /// <param name="encremento">Encremento a testar </param>
    /// <returns>Se mudou de página retorna a linha a partir de onde já se podese gerar o novo material, se não mudou de página retorna a linha actual. </returns>
    public double Salto(double linha, double encremento) {
        double rt = linha;
        if (linha + encremento + this.AlturaTransporte >= this.MY()) {

            // The value passed is where the content would have ended. The page break itself is
            // left to whoever handles Saltou, if anyone does.
            this.Saltou?.Invoke(linha + encremento);
            rt = this.GetInicialLine(true);
        }
        else {
            rt = linha + encremento;
        }
        return rt;
    }

    /// <summary>
    /// Testa se o encremento desejado na mesma não cabe numa nova página forçada.
    /// </summary>
    /// <param name="linha">Linha actual onde s egeria o material</param>
    /// <param name="encremento">Encremento a testar </param>
    /// <returns>true - se não couber, false se couber</returns>
    public bool TestaSalto(double linha, double encremento) {
        if (linha + encremento + this.AlturaTransporte >= this.MY()) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Quantos mms possui uma página na vertical (vale apena chamar apenas depois do método Start());
    /// </summary>
    /// <returns></returns>
    public double MY() {
        double rt;
        if (this.m_modocabecalho) {
            return this.m_cabecalhoactivo.Height.Value;
        }
        else if (this.m_modorodape) {
            return this.m_rodapeactivo.Height.Value;
        }
        rt = 0;
        rt += doc.CurrentPage.PageSettings.Height.Value;
        rt -= doc.PageLayout.PageSettings.BottomMargin.Value;
        if (this.m_rodapeactivo != null) {
            rt -= this.m_rodapeactivo.Height.Value;
        }
        // The fixed sample text only measures one line's height in the current font and border, so
        // the result changes with the font in use.
        rt -= this.MedeString("Teste").Height;
        return rt;
    }

    /// <summary>
    /// Quantos mms possui uma página na horizontal (vale apena chamar apenas depois do método Start());
    /// </summary>
    /// <returns></returns>
    public double MX() {
        double rt;
        if (this.m_modocabecalho || this.m_modorodape) {
            rt = doc.PageLayout.PageSettings.Width.Value - (doc.PageLayout.PageSettings.RightMargin.Value + doc.PageLayout.PageSettings.LeftMargin.Value);
            return rt;
        }
        rt = doc.PageLayout.PageSettings.Width.Value - (doc.PageLayout.PageSettings.RightMargin.Value + doc.PageLayout.PageSettings.LeftMargin.Value);
        return rt;
    }

    /// <summary>
    /// Devolve a posição de linha inicial
    /// </summary>
    public double GetInicialLine(bool comlinhatransporte) {
        double cabecalho = this.m_cabecalhoactivo == null ? 0 : this.m_cabecalhoactivo.Height.Value;
        if (comlinhatransporte) {
            return cabecalho + this.m_alturatransporte + doc.PageLayout.PageSettings.TopMargin.Value;
        }
        return cabecalho + doc.PageLayout.PageSettings.TopMargin.Value;
    }

    /// <summary>
    /// Mostra a listagem no ecran.
    /// </summary>
    /// <param name="toPrinter">Se deve imprimir directamente para a impressora.</param>
    public void Show(bool toPrinter) {
        this.Show0(toPrinter, "");
    }

    /// <summary>
    /// Mostra a listagem no ecran.
    /// </summary>
    /// <param name="toPrinter">Se deve imprimir directamente para a impressora.</param>
    /// <param name="titulo">Titulo da janela do preview</param>
    public void Show(bool toPrinter, string titulo) {
        this.Show0(toPrinter, titulo);
    }

    /// <summary>
    /// Printing uses the default printer settings and does nothing when they are not valid. The
    /// preview window is disposed once ShowForm returns.
    /// </summary>
    private void Show0(bool toPrinter, string titulo) {
        if (toPrinter) {
            PrinterSettings printerSettings1 = new System.Drawing.Printing.PrinterSettings();
            if (printerSettings1.IsValid) {
                doc.Print(printerSettings1);
            }
        }
        else {
            ListagemPreview listagemPreview1 = new ListagemPreview();
            if (titulo.Length > 0) {
                listagemPreview1.ShowForm(this.doc, titulo);
            }
            else {
                listagemPreview1.ShowForm(this.doc);
            }
            listagemPreview1.Dispose();
        }
    }

    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Measures the text with the current font, colours and border by generating it alone in
    /// tempdoc, then removes it so tempdoc's body is left as it was.
    /// </summary>
    private SizeD MedeString(string Texto) {

        RenderText ralt = new RenderText();
        ralt.SplitVertBehavior = SplitBehaviorEnum.Never;
        ralt.SplitHorzBehavior = SplitBehaviorEnum.Never;
        ralt.Text = Texto;
        ralt.Style.TextColor = this.m_Forecolor;
        ralt.Style.BackColor = this.m_Backcolor;
        ralt.Style.Font = this.CreateCurFont();

        if (this.m_border) {
            ralt.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        tempdoc.Body.Children.Add(ralt);
        tempdoc.Generate();

        SizeD altura = ralt.CalcSize(Unit.Auto, Unit.Auto);
        tempdoc.Body.Children.Remove(ralt);
        return altura;
    }

    /// <summary>
    /// Shortens Texto one character at a time, appending "...", until its measured width fits in
    /// comprimento or only "..." is left. A comprimento of 0 or less returns the text unchanged. The first shortened
    /// attempt is the whole text plus "...". Each attempt runs a full tempdoc generation, so long
    /// texts in narrow widths are slow.
    /// </summary>
    private string CortaPontinhos(string Texto, double comprimento) {
        string texto2 = Texto;
        if (comprimento > 0) {
            double x1 = this.MedeString(Texto).Width;
            int i2 = Texto.Length;
            while (x1 > comprimento && i2 >= 0) {
                texto2 = string.Format("{0}...", Texto.Substring(0, i2));
                x1 = this.MedeString(texto2).Width;
                i2--;
            }
        }
        return (texto2);
    }

    /// <summary>
    /// Finds the longest prefix of texto that still fits on a single page of tempdoc, starting at
    /// y, and returns it. The rest of the text goes back through restotexto. Fit is judged by
    /// Fragments.Count: one fragment means the prefix did not split onto a second page. i2 always
    /// holds the length of the last prefix seen that fitted, so texto.Substring(0, i2) plus
    /// restotexto rebuilds the whole text.
    /// </summary>
    private string BlocoMemo(Unit x, Unit y, string texto, Unit comprimento, Unit altura, ref string restotexto, string align) {

        AlignHorzEnum alinhamento = AlignHorzEnum.Left;
        if (align.ToUpper() == "L") {
            alinhamento = AlignHorzEnum.Left;
        }
        else if (align.ToUpper() == "R") {
            alinhamento = AlignHorzEnum.Right;
        }
        else if (align.ToUpper() == "C") {
            alinhamento = AlignHorzEnum.Center;
        }
        else if (align.ToUpper() == "J") {
            alinhamento = AlignHorzEnum.Justify;
        }

        RenderText r1 = new RenderText();

        int j = 0;
        int i2 = 0;
        // Reset first, so that every return path leaves a defined remainder, even when the whole
        // text fits.
        restotexto = "";
        int n = 0;
        j = 0;

        // se tiver transporte soma um tamanho antes das operações de descoberta hx de palavras que cabem na string

        if (this.m_alturatransporte > 0) {
            tempdoc.PageLayout.PageSettings.BottomMargin = new Unit(tempdoc.PageLayout.PageSettings.BottomMargin.Value + this.m_alturatransporte, UnitTypeEnum.Mm);
        }

        // The name lets the loops fetch this same object back from tempdoc.Body.Children.
        r1.Name = "mteste";
        r1.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
        r1.SplitHorzBehavior = SplitBehaviorEnum.Never;
        r1.Width = comprimento;
        r1.X = x;
        r1.Y = y;
        r1.Style.TextAlignHorz = alinhamento;
        r1.Style.Font = this.CreateCurFont();
        tempdoc.Body.Children.Add(r1);

        // Step sizes for the coarse search, from large to small. The division is integer division.
        // For a 2400-character text: pos1 = 1200, pos2 = 600, pos3 = 400, pos4 = 300, down to
        // pos20 = 4. For lengths under 510 the last steps become 0, which is why some loops test
        // pos <= 0 before going on.
        int pos1 = texto.Length / 2;
        int pos2 = texto.Length / 4;
        int pos3 = texto.Length / 6;
        int pos4 = texto.Length / 8;
        int pos5 = texto.Length / 10;
        int pos6 = texto.Length / 20;
        int pos7 = texto.Length / 40;
        int pos8 = texto.Length / 60;
        int pos9 = texto.Length / 80;
        int pos10 = texto.Length / 100;
        int pos11 = texto.Length / 200;
        int pos12 = texto.Length / 210;
        int pos13 = texto.Length / 220;
        int pos14 = texto.Length / 240;
        int pos15 = texto.Length / 260;
        int pos16 = texto.Length / 280;
        int pos17 = texto.Length / 400;
        int pos18 = texto.Length / 450;
        int pos19 = texto.Length / 500;
        int pos20 = texto.Length / 510;

        j = 0;
        // The coarse search runs only above 1000 characters. Shorter texts go straight to the
        // one-character scan below, costing one Generate per character.
        if (texto.Length > 1000) {
            // primeiro aumenta
            while (true) {
                // Jumps up in steps of half the length until the prefix splits across pages or
                // passes the end of the text.
                RenderText r2 = (RenderText)tempdoc.Body.Children["mteste"];
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r2.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos1;
                }
                else {
                    break;
                }
            }

            // depois reduz
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos2;
                }
                else {
                    break;
                }

                // para não deixar entrar num ciclo de completa
                if (pos2 <= 0) {
                    break;
                }
            }

            // depois volta a dar o pulo para cima
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos3;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }

                // para não deixar entrar num ciclo de completa
                if (pos3 <= 0) {
                    break;
                }

            }

            // depois volta a dar o pulo para baixo
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos4;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos5;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos6;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos7;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos8;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos9;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos10;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos11;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos12;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos13;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos14;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos15;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos16;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos17;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos18;
                }
                else {
                    break;
                }
            }

            // depois volta a subir
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n > 1) {
                        break;
                    }
                    i2 = j;
                    j += pos19;
                    if (j > texto.Length) {
                        j = texto.Length;
                    }
                }
                else {
                    break;
                }
            }

            // depois volta a descer
            while (true) {
                if (j <= texto.Length) {
                    r1.Text = texto.Substring(0, j);
                    tempdoc.Generate();
                    n = r1.Fragments.Count;
                    if (n == 1) {
                        break;
                    }
                    i2 = j;
                    j -= pos20;
                }
                else {
                    break;
                }
            }

        }

        // Clamped so that Substring below never reads past the end after the coarse steps.
        if (j > texto.Length) {
            j = texto.Length;
        }
        // Final scan one character at a time from j. It stops at the first length that splits, so
        // i2 ends at the longest length that fitted. Example: if 731 characters fit and 732 split,
        // i2 = 731.
        while (true) {
            if (j <= texto.Length) {
                r1.Text = texto.Substring(0, j);
                tempdoc.Generate();
                n = r1.Fragments.Count;
                if (n > 1) {
                    break;
                }
                i2 = j;
                j += 1;
            }
            else {
                break;
            }
        }

        // faz a limpeza
        tempdoc.Body.Children.Remove(r1);

        // Restores tempdoc's bottom margin by the same carry-over height added above. It must run
        // before the method returns, whichever way the loops ended.
        if (this.m_alturatransporte > 0) {
            tempdoc.PageLayout.PageSettings.BottomMargin = new Unit(tempdoc.PageLayout.PageSettings.BottomMargin.Value - this.m_alturatransporte, UnitTypeEnum.Mm);
        }

        restotexto = texto.Substring(i2);

        return texto.Substring(0, i2);
    }

    /// <summary>
    /// Percent-encodes only characters at or above 128 and keeps ASCII as it is. Example:
    /// "ação.pdf" becomes "a%c3%a7%c3%a3o.pdf" with UTF-8 URL encoding.
    /// </summary>
    private string ConverteFilenameDownload(HttpServerUtility Server, string str) {

        char[] chars = str.ToCharArray();
        StringBuilder sb = new StringBuilder();

        foreach (char c in chars) {
            if (c >= 128) {
                sb.Append(Server.UrlEncode(c.ToString()));
            }
            else {
                sb.Append(c);
            }
        }

        return sb.ToString();
    }

    #endregion

    #region EXTRA_METHODS
    /// <summary>
    /// Transforma código html em código RTF.
    /// </summary>
    /// <param name="html">Texto a converter</param>
    /// <returns>Texto convertido</returns>
    public string HtmlToRTF(string html) {
        ActiveUp.Utils.LicenseInfo.License = "YOUR_ACTIVEUP_LICENSE_KEY";
        ActiveUp.Utils.Html2Rtf h = new ActiveUp.Utils.Html2Rtf();
        return h.Parse(html);
    }

    #endregion

    #region IN_LINE_METHODS

    /// <summary>
    /// Muda o flow do documento para a proxima linha
    /// </summary>
    public void IL_PNL() {
        doc.NewLine();
    }

    /// <summary>
    /// Avança x milimetros na horizontal
    /// </summary>
    /// <param name="mm"></param>
    public void IL_AvancaCol(double mm) {
        this.IL_L("", mm, "");
    }

    /// <summary>
    /// Avança o material em mm
    /// </summary>
    /// <param name="mm"></param>
    public void IL_AvancaLin(double mm) {

        Unit p1 = new Unit(1, UnitTypeEnum.Mm);
        Unit p2 = new Unit(mm, UnitTypeEnum.Mm);

        RenderRectangle rr = new RenderRectangle(p1, p2, new LineDef(new Unit(0, UnitTypeEnum.Mm), this.m_Backcolor), this.m_Backcolor);
        rr.Style.Borders.All = LineDef.Empty;
        doc.RenderBlock(rr);
    }

    /// <summary>
    /// Devolve quanto espaço vertical (em mm) ainda resta na página actual
    /// </summary>
    /// <returns></returns>
    public double IL_RestoY() {
        // Height left on the current page in the flowing layout. It only makes sense for content
        // added through RenderBlock.
        return doc.AvailableBlockFlowHeight;
    }

    /// <summary>
    /// Desenha um memo com formatação em RTF na listagem em modo inline
    /// </summary>
    /// <param name="TextoRTF">Texto a imprimir</param>
    /// <param name="comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    /// <param name="align">Alinhamento do texto (L = Esquerda, C = Centro, R = Direita, J = Justificado)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void IL_M_RTF(string TextoRTF, double comprimento, string align, string cabkey) {

        AlignHorzEnum alinhamento = AlignHorzEnum.Left;
        if (align.ToUpper() == "L") {
            alinhamento = AlignHorzEnum.Left;
        }
        else if (align.ToUpper() == "R") {
            alinhamento = AlignHorzEnum.Right;
        }
        else if (align.ToUpper() == "C") {
            alinhamento = AlignHorzEnum.Center;
        }
        else if (align.ToUpper() == "J") {
            alinhamento = AlignHorzEnum.Justify;
        }

        Unit comprimento2 = new Unit(comprimento, UnitTypeEnum.Mm);

        RenderRichText memo = new RenderRichText();

        memo.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

        memo.SplitHorzBehavior = SplitBehaviorEnum.Never;

        memo.Width = comprimento2;
        memo.Rtf = TextoRTF;
        memo.Style.TextColor = this.m_Forecolor;
        memo.Style.BackColor = this.m_Backcolor;
        memo.Style.TextAlignHorz = alinhamento;
        memo.Style.Font = CreateCurFont();

        if (this.m_border) {
            memo.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        // The clone goes to the flow. In header or footer mode the original is added instead, with
        // no X or Y, so it sits at the area's origin.
        RenderRichText r2 = (RenderRichText)memo.Clone();

        if (this.m_modocabecalho) {
            memo.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(memo);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            memo.Name = cabkey;
            this.m_rodapeactivo.Children.Add(memo);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            doc.RenderBlock(r2);
        }

    }

    /// <summary>
    /// Desenha um memo na listagem em modo inline
    /// </summary>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm)</param>
    /// <param name="align">Alinhamento do texto (L = Esquerda, C = Centro, R = Direita, J = Justificado)</param>
    public void IL_M(string Texto, double comprimento, string align, string cabkey) {

        AlignHorzEnum alinhamento = AlignHorzEnum.Left;
        if (align.ToUpper() == "L") {
            alinhamento = AlignHorzEnum.Left;
        }
        else if (align.ToUpper() == "R") {
            alinhamento = AlignHorzEnum.Right;
        }
        else if (align.ToUpper() == "C") {
            alinhamento = AlignHorzEnum.Center;
        }
        else if (align.ToUpper() == "J") {
            alinhamento = AlignHorzEnum.Justify;
        }

        Unit comprimento2 = new Unit(comprimento, UnitTypeEnum.Mm);

        RenderParagraph memo = new RenderParagraph();

        memo.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

        memo.SplitHorzBehavior = SplitBehaviorEnum.Never;

        memo.Width = comprimento2;


        memo.Text = Texto;
        memo.Style.TextColor = this.m_Forecolor;
        memo.Style.BackColor = this.m_Backcolor;
        memo.Style.TextAlignHorz = alinhamento;
        memo.Style.Font = CreateCurFont();

        if (this.m_border) {
            memo.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        RenderParagraph r2 = (RenderParagraph)memo.Clone();

        if (this.m_modocabecalho) {
            memo.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(memo);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            memo.Name = cabkey;
            this.m_rodapeactivo.Children.Add(memo);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            doc.RenderBlock(r2);
        }

    }

    /// <summary>
    /// Desenha texto na listagem alinhado à esquerda
    /// </summary>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void IL_L(string Texto, double Comprimento, string cabkey) {
        this.L_IL0(Texto, "L", Comprimento, cabkey);
    }

    /// <summary>
    /// Desenha texto na listagem alinhado à direita
    /// </summary>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void IL_R(string Texto, double Comprimento, string cabkey) {
        this.L_IL0(Texto, "R", Comprimento, cabkey);
    }

    /// <summary>
    /// Desenha texto na listagem aligando ao centro
    /// </summary>
    /// <param name="Texto">Texto a imprimir</param>
    /// <param name="Comprimento">Comprimento (máximo) para onde pode ser desenhado o texto (mm).</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void IL_C(string Texto, double Comprimento, string cabkey) {
        this.L_IL0(Texto, "C", Comprimento, cabkey);
    }

    /// <summary>
    /// Inline text laid into the flow at the current position. It follows the same width and "..."
    /// rules as L. An alignment other than l, r, c or j keeps the default alignment.
    /// </summary>
    private void L_IL0(string Texto, string Align, double Comprimento, string cabkey) {

        Unit Comprimento2 = new Unit(Comprimento, UnitTypeEnum.Mm);

        RenderText rt = new RenderText();

        rt.SplitVertBehavior = SplitBehaviorEnum.Never;
        rt.SplitHorzBehavior = SplitBehaviorEnum.Never;

        if (Comprimento2.Value > 0) {
            rt.Width = Comprimento2;
        }
        else {
            rt.Width = new Unit(this.MedeString(Texto).Width, UnitTypeEnum.Mm);
        }

        rt.Text = this.CortaPontinhos(Texto, Comprimento);

        rt.Style.TextColor = this.m_Forecolor;
        rt.Style.BackColor = this.m_Backcolor;
        rt.Style.Font = CreateCurFont();
        if (Align.ToLower() == "l") {
            rt.Style.TextAlignHorz = AlignHorzEnum.Left;
        }
        else if (Align.ToLower() == "r") {
            rt.Style.TextAlignHorz = AlignHorzEnum.Right;
        }
        else if (Align.ToLower() == "c") {
            rt.Style.TextAlignHorz = AlignHorzEnum.Center;
        }
        else if (Align.ToLower() == "j") {
            rt.Style.TextAlignHorz = AlignHorzEnum.Justify;
        }
        rt.Style.TextAlignVert = AlignVertEnum.Bottom;
        rt.Style.WordWrap = true;

        if (this.m_border) {
            rt.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        RenderText r2 = (RenderText)rt.Clone();

        if (this.m_modocabecalho) {
            rt.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rt);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rt.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rt);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            this.doc.RenderBlock(r2);
        }

    }

    /// <summary>
    /// Desenha uma imagem na listagem em modo inline.
    /// </summary>
    /// <param name="imagekey"></param>
    /// <returns></returns>
    public double IL_PDrawImg(string imagekey) {
        return this.IL_PDrawImg0(imagekey, 0, 0, "L", true, "");
    }

    public double IL_PDrawImg(string imagekey, double Comprimento, double Altura, string Align, bool autosize, string cabkey) {
        return this.IL_PDrawImg0(imagekey, Comprimento, Altura, Align, autosize, cabkey);
    }

    /// <summary>
    /// Inline image. A width or height of 0 means automatic size. With autosize false the image is
    /// stretched to fill the box it is given. The return value follows the same rule as PDrawImg.
    /// </summary>
    private double IL_PDrawImg0(string imagekey, double Comprimento, double Altura, string Align, bool autosize, string cabkey) {

        Unit Comprimento2 = new Unit(Comprimento, UnitTypeEnum.Mm);
        Unit Altura2 = new Unit(Altura, UnitTypeEnum.Mm);

        Image im = Imagens[imagekey];

        RenderImage ri = new RenderImage(im);
        ImageAlign alinhamentoimagem = new ImageAlign();

        // Tamanho da imagem
        if (Comprimento == 0) {
            ri.Width = Unit.Auto;
        }
        else {
            ri.Width = Comprimento2;
        }

        if (Altura == 0) {
            ri.Height = Unit.Auto;
        }
        else {
            ri.Height = Altura2;
        }

        // Definir alinhamento e adoptar o tamanho do pedaço de listagem que tem disponivel
        if (!autosize) {
            alinhamentoimagem.BestFit = true;
            alinhamentoimagem.StretchHorz = true;
            alinhamentoimagem.StretchVert = true;
        }

        if (Align.ToLower() == "l") {
            alinhamentoimagem.AlignHorz = ImageAlignHorzEnum.Left;
            alinhamentoimagem.AlignVert = ImageAlignVertEnum.Top;
        }
        else if (Align.ToLower() == "r") {
            alinhamentoimagem.AlignHorz = ImageAlignHorzEnum.Right;
            alinhamentoimagem.AlignVert = ImageAlignVertEnum.Top;
        }
        else if (Align.ToLower() == "c") {
            alinhamentoimagem.AlignHorz = ImageAlignHorzEnum.Center;
            alinhamentoimagem.AlignVert = ImageAlignVertEnum.Top;
        }

        ri.Style.ImageAlign = alinhamentoimagem;

        if (this.m_border) {
            ri.Style.Borders.All = new LineDef(new Unit(this.m_BorderWidth, UnitTypeEnum.Mm), this.m_BorderColor);
        }

        RenderImage r2 = (RenderImage)ri.Clone();

        if (this.m_modocabecalho) {
            if (Comprimento2.Value > 0 || Altura2.Value > 0) {
                ri.Height = Altura2;
                ri.Width = Comprimento2;
            }
            ri.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(ri);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            if (Comprimento2.Value > 0 || Altura2.Value > 0) {
                ri.Height = Altura2;
                ri.Width = Comprimento2;
            }
            ri.Name = cabkey;
            this.m_rodapeactivo.Children.Add(ri);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            this.doc.RenderBlock(r2);
        }

        if (Altura2.Value > 0) {
            return Altura2.Value;
        }

        Unit alturapixels = new Unit(im.Height, UnitTypeEnum.Pixel);

        return doc.ConvertUnit(alturapixels, UnitTypeEnum.Mm);

    }

    /// <summary>
    /// Desenha uma linha em modo inline
    /// </summary>
    /// <param name="x">Coluna inicial</param>
    /// <param name="Comp">Comprimento da linha (mm)</param>
    /// <param name="grosso">Grosso da linha (mm)</param>
    /// <param name="cabkey">Chave do cabecalho onde é inserido o objecto.</param>
    public void IL_PLine(double x, double Comp, double grosso, string cabkey) {

        // Placed at X 0 within the flow, Comp mm wide.
        RenderLine rl = new RenderLine();
        rl.X = new Unit(0, UnitTypeEnum.Mm);
        rl.Width = new Unit(Comp, UnitTypeEnum.Mm);
        rl.Line.X1 = 0;
        rl.Line.X2 = 100;
        rl.Style.BackColor = Color.Transparent;

        if (this.m_modocabecalho) {
            rl.Name = cabkey;
            this.m_cabecalhoactivo.Children.Add(rl);
            this.m_cabecalhoactivotempdoc = (RenderArea)this.m_cabecalhoactivo.Clone();
        }
        else if (this.m_modorodape) {
            rl.Name = cabkey;
            this.m_rodapeactivo.Children.Add(rl);
            this.m_rodapeactivotempdoc = (RenderArea)this.m_rodapeactivo.Clone();
        }
        else {
            doc.RenderBlock(rl);
        }

    }
    #endregion

    /// <summary>
    /// Destroi o objecto e liberta memoria
    /// </summary>
    public void Dispose() {
        doc.Dispose();
        tempdoc.Dispose();
        Imagens.Clear();
        Cabecalhos.Clear();
        Rodapes.Clear();
        Imagens = null;
        Cabecalhos = null;
        Rodapes = null;
    }
}
