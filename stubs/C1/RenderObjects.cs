// Stand-in for ComponentOne C1Preview (C1.C1Preview), written from its callers in this repo
// (Listagem.cs): the render objects, how they measure themselves (System.Drawing, mm) and draw.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.C1Preview
{
    public abstract class RenderObject
    {
        public Unit X { get; set; } = Unit.Auto;
        public Unit Y { get; set; } = Unit.Auto;
        public Unit Width { get; set; } = Unit.Auto;
        public Unit Height { get; set; } = Unit.Auto;
        public string Name { get; set; } = "";
        public Style Style { get; private set; } = new Style();
        public RenderObjectCollection Children { get; private set; } = new RenderObjectCollection();
        public SplitBehaviorEnum SplitVertBehavior { get; set; }
        public SplitBehaviorEnum SplitHorzBehavior { get; set; }
        /// <summary>One piece per page the object spans, set by Generate or when it is rendered.</summary>
        public List<RenderFragment> Fragments { get; private set; } = new List<RenderFragment>();
        public RenderFragment LastFragment => Fragments.Count > 0 ? Fragments[Fragments.Count - 1] : null;

        public RenderObject Clone()
        {
            RenderObject o = (RenderObject)MemberwiseClone();
            o.Style = Style.Clone();
            o.Children = new RenderObjectCollection();
            foreach (RenderObject c in Children)
            {
                o.Children.Add(c.Clone());
            }
            o.Fragments = new List<RenderFragment>();
            return o;
        }

        /// <summary>Size in mm for the given width and height (Auto: as measured, wrapped to the width).</summary>
        public SizeD CalcSize(Unit width, Unit height)
        {
            SizeD s = Measure(width, height);
            return new SizeD(width.IsAuto ? s.Width : width.Mm, height.IsAuto ? s.Height : height.Mm);
        }

        internal SizeD Size => CalcSize(Width, Height);
        internal double Border => Style.Borders.All.Width.Mm;
        internal virtual double LineHeight => 0;
        /// <summary>
        /// Objects without an override measure as 0 x 0, so a RenderArea with Auto size takes no
        /// room here, while C1 sizes an auto area to fit its children.
        /// </summary>
        protected virtual SizeD Measure(Unit width, Unit height) => new SizeD(0, 0);
        protected virtual void Paint(Graphics g, RectangleF r, float off) { }

        /// <summary>Cuts the object into pages: y..bottom on the first, top..bottom on the next ones, between lines of text.</summary>
        internal void Split(double x, double y, double top, double bottom)
        {
            SizeD s = Size;
            double rest = s.Height, off = 0;
            Fragments.Clear();
            do
            {
                double cap = bottom - y;
                double part = rest <= cap + 1e-6 || SplitVertBehavior == SplitBehaviorEnum.Never ? rest : Math.Max(0, LineHeight > 0 ? Math.Floor(cap / LineHeight + 1e-6) * LineHeight : cap);
                if (part <= 0 && Fragments.Count > 0)
                {
                    part = rest;
                }
                Fragments.Add(new RenderFragment(new RectangleD(x, y, s.Width, part), off));
                rest -= part;
                off += part;
                y = top;
            } while (rest > 1e-6);
        }

        internal void Draw(Graphics g, RenderFragment f)
        {
            Draw(g, f.Bounds.Left, f.Bounds.Top, f.Bounds.Width, f.Bounds.Height, f.Offset);
        }

        /// <summary>Draws the box x, y, w, h (mm) in 96 dpi pixels; off = mm of the object already drawn on earlier pages.</summary>
        internal void Draw(Graphics g, double x, double y, double w, double h, double off)
        {
            const float P = C1PrintDocument.P;
            RectangleF r = new RectangleF((float)x * P, (float)y * P, (float)w * P, (float)h * P);
            if (Style.BackColor.A > 0)
            {
                using (Brush b = new SolidBrush(Style.BackColor)) g.FillRectangle(b, r);
            }
            Paint(g, r, (float)off * P);
            using (Pen p = Style.Borders.All.Pen())
            {
                if (p != null) g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            }
            foreach (RenderObject c in Children)
            {
                SizeD s = c.Size;
                // Each child sits at the parent's corner plus its own X and Y, with Auto counted
                // as 0, so children are neither stacked one below another as in C1's default block
                // stacking nor split across pages.
                c.Draw(g, x + c.X.Mm, y + c.Y.Mm, s.Width, s.Height, 0);
            }
        }
    }

    public class RenderArea : RenderObject
    {
    }

    public class RenderText : RenderObject
    {
        (string, double, Font, float, bool, bool, double) key;
        SizeD size;
        List<string> lines;

        public string Text { get; set; } = "";
        internal Font Font => Style.Font ?? C1PrintDocument.DefaultFont;
        internal override double LineHeight => Font.GetHeight(C1PrintDocument.G) / C1PrintDocument.P * Style.LineSpacing / 100;

        internal StringFormat Format()
        {
            StringFormat f = new StringFormat(StringFormat.GenericTypographic);
            if (Style.MeasureTrailingSpaces) f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            if (!Style.WordWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            // Justify falls back to left alignment in this stub, whereas C1 justifies such text.
            f.Alignment = Style.TextAlignHorz == AlignHorzEnum.Justify ? StringAlignment.Near : (StringAlignment)(int)Style.TextAlignHorz;
            f.LineAlignment = (StringAlignment)(int)Style.TextAlignVert;
            return f;
        }

        // Breaks the text into lines (GDI+ word breaks at the width given, else only at line ends);
        // size = widest line (or the width given) x lines x line height
        protected override SizeD Measure(Unit width, Unit height)
        {
            var k = (Text, width.IsAuto ? -1 : width.Mm, Font, Style.LineSpacing, Style.WordWrap, Style.MeasureTrailingSpaces, Border);
            if (k.Equals(key)) return size;
            Graphics g = C1PrintDocument.G;
            double b = Border, w = 0;
            float lw = width.IsAuto || !Style.WordWrap ? 1e6f : Math.Max(1, (float)((width.Mm - 2 * b) * C1PrintDocument.P));
            SizeF box = new SizeF(lw, Font.GetHeight(g) * 1.5f);
            string t = Text;
            int pos = 0;
            lines = new List<string>();
            using (StringFormat f = Format())
            {
                f.FormatFlags |= StringFormatFlags.LineLimit;
                do
                {
                    g.MeasureString(t.Substring(pos), Font, box, f, out int n, out _);
                    if (n == 0 && pos < t.Length) n = 1;
                    string line = t.Substring(pos, n);
                    pos += n;
                    if (!line.EndsWith("\n"))
                    {
                        while (pos < t.Length && t[pos] == ' ') pos++;
                        if (pos < t.Length && t[pos] == '\r') pos++;
                        if (pos < t.Length && t[pos] == '\n') pos++;
                    }
                    line = line.TrimEnd('\r', '\n');
                    lines.Add(line);
                    if (width.IsAuto) w = Math.Max(w, g.MeasureString(line, Font, box, f).Width / C1PrintDocument.P);
                } while (pos < t.Length);
            }
            size = new SizeD(w + 2 * b, lines.Count * LineHeight + 2 * b);
            key = k;
            return size;
        }

        protected override void Paint(Graphics g, RectangleF r, float off)
        {
            const float P = C1PrintDocument.P;
            float b = (float)Border * P, lh = (float)LineHeight * P;
            float y = r.Y - off + b + ((float)Size.Height * P - 2 * b - lines.Count * lh) * (int)Style.TextAlignVert / 2;
            GraphicsState st = g.Save();
            g.IntersectClip(new RectangleF(r.X - 1000, r.Y, r.Width + 2000, r.Height));
            using (StringFormat f = Format())
            using (Brush br = new SolidBrush(Style.TextColor))
            {
                int al = (int)f.Alignment;
                f.Alignment = f.LineAlignment = StringAlignment.Near;
                f.FormatFlags |= StringFormatFlags.NoWrap;
                foreach (string line in lines)
                {
                    // As outlines, so text keeps the width it was measured with at any zoom (hinting changes glyph widths)
                    float want = C1PrintDocument.G.MeasureString(line, Font, PointF.Empty, f).Width;
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddString(line, Font.FontFamily, (int)Font.Style, Font.SizeInPoints * 96 / 72, new PointF(r.X + b + (r.Width - 2 * b - want) * al / 2, y), f);
                        g.FillPath(br, path);
                    }
                    y += lh;
                }
            }
            g.Restore(st);
        }
    }

    public class RenderParagraph : RenderText
    {
    }

    /// <summary>Rich text, measured and drawn as its plain text.</summary>
    public class RenderRichText : RenderText
    {
        string rtf;

        public string Rtf
        {
            get { return rtf; }
            set
            {
                rtf = value;
                if (value == null || !value.TrimStart().StartsWith(@"{\rtf"))
                {
                    Text = value ?? "";
                    return;
                }
                using (RichTextBox box = new RichTextBox())
                {
                    box.Rtf = value;
                    // Only the plain text is kept, so fonts, colours and other RTF formatting are
                    // dropped, unlike C1, which renders the rich text with its formatting.
                    Text = box.Text;
                }
            }
        }
    }

    public class RenderImage : RenderObject
    {
        public RenderImage(Image image) { Image = image; }
        public Image Image { get; set; }

        // Pixels at 96 dpi; one side given keeps the proportions
        protected override SizeD Measure(Unit width, Unit height)
        {
            double w = Image.Width / C1PrintDocument.P, h = Image.Height / C1PrintDocument.P;
            if (width.IsAuto && !height.IsAuto) return new SizeD(w * height.Mm / h, h);
            if (!width.IsAuto && height.IsAuto) return new SizeD(w, h * width.Mm / w);
            return new SizeD(w, h);
        }

        protected override void Paint(Graphics g, RectangleF r, float off)
        {
            ImageAlign a = Style.ImageAlign;
            float iw = Image.Width, ih = Image.Height;
            float w = a.StretchHorz ? r.Width : iw, h = a.StretchVert ? r.Height : ih;
            if (a.BestFit && !(a.StretchHorz && a.StretchVert))
            {
                float k = Math.Min(r.Width / iw, r.Height / ih);
                w = iw * k;
                h = ih * k;
            }
            GraphicsState st = g.Save();
            g.IntersectClip(r);
            g.DrawImage(Image, r.X + (r.Width - w) * (int)a.AlignHorz / 2, r.Y - off + (r.Height - h) * (int)a.AlignVert / 2, w, h);
            g.Restore(st);
        }
    }

    public class RenderRectangle : RenderObject
    {
        public RenderRectangle(Unit width, Unit height, LineDef line, Color fill)
        {
            Width = width;
            Height = height;
            Line = line;
            Fill = fill;
        }

        public LineDef Line { get; }
        public Color Fill { get; }
        internal virtual bool Round => false;

        protected override void Paint(Graphics g, RectangleF r, float off)
        {
            using (Brush b = new SolidBrush(Fill))
            {
                if (Fill.A > 0)
                {
                    if (Round) g.FillEllipse(b, r); else g.FillRectangle(b, r);
                }
            }
            using (Pen p = Line.Pen())
            {
                if (p != null)
                {
                    if (Round) g.DrawEllipse(p, r); else g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                }
            }
        }
    }

    public class RenderEllipse : RenderRectangle
    {
        public RenderEllipse(Unit width, Unit height, LineDef line, Color fill) : base(width, height, line, fill) { }
        internal override bool Round => true;
    }

    public class LineCoords
    {
        public Unit X1 { get; set; }
        public Unit Y1 { get; set; }
        public Unit X2 { get; set; }
        public Unit Y2 { get; set; }
    }

    /// <summary>A line between two points; drawn within its box, scaled when Width/Height are given.</summary>
    public class RenderLine : RenderObject
    {
        public RenderLine() : this(0, 0, 0, 0, new LineDef()) { }

        public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef line)
        {
            Line = new LineCoords { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };
            LineDef = line;
        }

        public LineCoords Line { get; private set; }
        public LineDef LineDef { get; set; }

        protected override SizeD Measure(Unit width, Unit height) => new SizeD(Math.Abs(Line.X2.Mm - Line.X1.Mm), Math.Abs(Line.Y2.Mm - Line.Y1.Mm));

        protected override void Paint(Graphics g, RectangleF r, float off)
        {
            SizeD s = Measure(Width, Height);
            double x0 = Math.Min(Line.X1.Mm, Line.X2.Mm), y0 = Math.Min(Line.Y1.Mm, Line.Y2.Mm);
            double kx = s.Width > 0 ? r.Width / s.Width : 0, ky = s.Height > 0 ? r.Height / s.Height : 0;
            using (Pen p = LineDef.Pen())
            {
                if (p != null) g.DrawLine(p, (float)(r.X + (Line.X1.Mm - x0) * kx), (float)(r.Y + (Line.Y1.Mm - y0) * ky), (float)(r.X + (Line.X2.Mm - x0) * kx), (float)(r.Y + (Line.Y2.Mm - y0) * ky));
            }
        }
    }
}
