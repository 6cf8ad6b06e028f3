// Stand-in for ComponentOne C1Preview (C1.C1Preview), written from its callers in this repo
// (Listagem.cs): the print document. Not a renderer rebuilt: page settings in mm, header and
// footer areas, pages holding objects placed by RenderDirect (page-absolute mm) or flowed by
// RenderBlock, Generate cutting Body objects into per-page fragments, printing and drawing pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace C1.C1Preview
{
    public class C1PageSettings
    {
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public bool Landscape { get; set; }
        public Unit TopMargin { get; set; }
        public Unit BottomMargin { get; set; }
        public Unit LeftMargin { get; set; }
        public Unit RightMargin { get; set; }
        // A4 210 x 297 mm, A3 297 x 420 mm; landscape swaps them
        public Unit Width => Landscape ? Long : Short;
        public Unit Height => Landscape ? Short : Long;
        double Short => PaperKind == PaperKind.A3 ? 297 : 210;
        double Long => PaperKind == PaperKind.A3 ? 420 : 297;
        internal C1PageSettings Clone() => (C1PageSettings)MemberwiseClone();
    }

    public class PageLayout
    {
        public C1PageSettings PageSettings { get; } = new C1PageSettings();
        public RenderObject PageHeader { get; set; }
        public RenderObject PageFooter { get; set; }
    }

    public class PageLayouts
    {
        public PageLayout Default { get; } = new PageLayout();
    }

    public class C1Page
    {
        internal List<RenderObject> Objects = new List<RenderObject>();
        internal bool Closed;
        internal RenderObject Header, Footer;
        internal C1Page(PageLayout layout) { PageSettings = layout.PageSettings.Clone(); }
        public C1PageSettings PageSettings { get; }
    }

    public class C1PrintDocument : IDisposable
    {
        internal const float P = 96 / 25.4f; // pixels (96 dpi) per mm
        internal static readonly Font DefaultFont = new Font("Arial", 10);
        [ThreadStatic] static Graphics g;
        internal readonly List<C1Page> Pages = new List<C1Page>();
        double fx, fy, fh; // flow position and height of the current line

        internal static Graphics G
        {
            get
            {
                if (g == null)
                {
                    Bitmap b = new Bitmap(1, 1);
                    b.SetResolution(96, 96);
                    g = Graphics.FromImage(b);
                }
                return g;
            }
        }

        public UnitTypeEnum DefaultUnit { get; set; }
        public UnitTypeEnum ResolvedUnit { get; set; }
        public PageLayouts PageLayouts { get; } = new PageLayouts();
        public PageLayout PageLayout => PageLayouts.Default;
        public string TagOpenParen { get; set; } = "[";
        public string TagCloseParen { get; set; } = "]";
        public StackingRulesEnum Stacking { get; set; }
        public bool AllowNonReflowableDocs { get; set; }
        public RenderArea Body { get; } = new RenderArea();
        public C1Page CurrentPage => Pages.Count > 0 ? Pages[Pages.Count - 1] : new C1Page(PageLayout);
        C1Page Cur
        {
            get
            {
                if (Pages.Count == 0) AddPage();
                return CurrentPage;
            }
        }

        // Body area of a page: left, top (under the header), right, bottom (over the footer)
        void Area(C1Page pg, out double l, out double t, out double r, out double b)
        {
            C1PageSettings s = pg.PageSettings;
            l = s.LeftMargin.Mm;
            r = s.Width.Mm - s.RightMargin.Mm;
            t = s.TopMargin.Mm + (PageLayout.PageHeader?.Height.Mm ?? 0);
            b = s.Height.Mm - s.BottomMargin.Mm - (PageLayout.PageFooter?.Height.Mm ?? 0);
        }

        /// <summary>Lays out Body: each child gets its Fragments from its X/Y (page-absolute) and size.</summary>
        public void Generate()
        {
            Area(new C1Page(PageLayout), out double l, out double t, out _, out double b);
            foreach (RenderObject o in Body.Children)
            {
                o.Split(o.X.IsAuto ? l : o.X.Mm, o.Y.IsAuto ? t : o.Y.Mm, t, b);
            }
        }

        public void StartDoc()
        {
            Pages.Clear();
            AddPage();
        }

        public void EndDoc() => Close();

        public void NewPage()
        {
            Close();
            AddPage();
        }

        void AddPage()
        {
            Pages.Add(new C1Page(PageLayout));
            Area(CurrentPage, out fx, out fy, out _, out _);
            fh = 0;
        }

        // A page keeps the header and footer (with their texts) in force when it is finished
        void Close()
        {
            C1Page p = CurrentPage;
            p.Closed = true;
            p.Header = PageLayout.PageHeader?.Clone();
            p.Footer = PageLayout.PageFooter?.Clone();
        }

        public void NewLine()
        {
            Area(Cur, out fx, out _, out _, out _);
            fy += fh > 0 ? fh : DefaultFont.GetHeight(G) / P;
            fh = 0;
        }

        /// <summary>Height (mm) left on the current page under what has been flowed.</summary>
        public double AvailableBlockFlowHeight
        {
            get
            {
                Area(Cur, out _, out _, out _, out double b);
                return b - fy - fh;
            }
        }

        public void RenderDirect(Unit x, Unit y, RenderObject ro) => RenderDirect(x, y, ro, ro.Width, ro.Height);

        public void RenderDirect(Unit x, Unit y, RenderObject ro, Unit width, Unit height)
        {
            ro.Width = width;
            ro.Height = height;
            Place(ro, x.Mm, y.Mm);
        }

        void Place(RenderObject ro, double x, double y)
        {
            C1Page pg = Cur;
            Area(pg, out _, out double t, out _, out double b);
            ro.X = x;
            ro.Y = y;
            ro.Split(x, y, t, b);
            pg.Objects.Add(ro);
        }

        /// <summary>Flows the object: left to right in lines (InlineLeftToRight) or one under the other.</summary>
        public void RenderBlock(RenderObject ro)
        {
            Area(Cur, out double l, out double t, out double r, out double b);
            SizeD s = ro.Size;
            bool inl = Stacking == StackingRulesEnum.InlineLeftToRight;
            if (inl && fx > l + 1e-6 && fx + s.Width > r + 1e-6) NewLine();
            double need = ro.SplitVertBehavior == SplitBehaviorEnum.Never || ro.LineHeight <= 0 ? s.Height : Math.Min(s.Height, ro.LineHeight);
            if (fy > t + 1e-6 && fy + need > b + 1e-6) NewPage();
            Place(ro, fx, fy);
            for (int i = 1; i < ro.Fragments.Count; i++) NewPage();
            if (ro.Fragments.Count > 1)
            {
                // the flow goes on from the last piece, on its page
                fy = ro.LastFragment.Bounds.Top;
                s.Height = ro.LastFragment.Bounds.Height;
            }
            if (inl)
            {
                fx += s.Width;
                fh = Math.Max(fh, s.Height);
            }
            else
            {
                fy += s.Height;
            }
        }

        public double ConvertUnit(Unit value, UnitTypeEnum to) => to == UnitTypeEnum.Pixel ? value.Mm * 96 / 25.4 : value.Mm;

        public void Print(PrinterSettings printerSettings)
        {
            if (!printerSettings.IsValid || Pages.Count == 0) return;
            int i = 0;
            using (PrintDocument pd = new PrintDocument { PrinterSettings = printerSettings })
            {
                pd.PrintPage += (s, e) =>
                {
                    e.Graphics.PageUnit = GraphicsUnit.Inch;
                    e.Graphics.PageScale = 1 / 96f;
                    DrawPage(e.Graphics, i++);
                    e.HasMorePages = i < Pages.Count;
                };
                pd.Print();
            }
        }

        /// <summary>Draws page i in 96 dpi pixels: header, footer, then the pieces of objects that fall on it.</summary>
        internal void DrawPage(Graphics gr, int i)
        {
            C1Page pg = Pages[i];
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            C1PageSettings s = pg.PageSettings;
            RenderObject h = pg.Closed ? pg.Header : PageLayout.PageHeader, f = pg.Closed ? pg.Footer : PageLayout.PageFooter;
            double w = s.Width.Mm - s.LeftMargin.Mm - s.RightMargin.Mm;
            h?.Draw(gr, s.LeftMargin.Mm, s.TopMargin.Mm, w, h.Height.Mm, 0);
            f?.Draw(gr, s.LeftMargin.Mm, s.Height.Mm - s.BottomMargin.Mm - f.Height.Mm, w, f.Height.Mm, 0);
            for (int p = 0; p <= i; p++)
            {
                foreach (RenderObject o in Pages[p].Objects)
                {
                    if (i - p < o.Fragments.Count) o.Draw(gr, o.Fragments[i - p]);
                }
            }
        }

        public void Dispose()
        {
            Pages.Clear();
            Body.Children.Clear();
        }
    }
}
