// Stand-in for ComponentOne C1Preview (C1.C1Preview), written from its callers in this repo:
// the preview control. Shows the Document's pages one under the other, fitted to the width.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.C1Preview
{
    /// <summary>
    /// In this stub the control is a plain scrolling Panel that only draws pages fitted to the
    /// width. The ComponentOne control is a composite with its own toolbar, navigation pane and
    /// zoom settings.
    /// </summary>
    public class C1PrintPreviewControl : Panel
    {
        C1PrintDocument doc;

        public C1PrintPreviewControl()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            BackColor = SystemColors.AppWorkspace;
            SetStyle(ControlStyles.Selectable, true);
        }

        public C1PrintDocument Document
        {
            get { return doc; }
            set
            {
                doc = value;
                Arrange();
            }
        }

        float Zoom
        {
            get
            {
                double w = 1;
                foreach (C1Page p in doc.Pages) w = Math.Max(w, p.PageSettings.Width.Mm);
                return (float)Math.Max(0.1, (ClientSize.Width - 40) / (w * C1PrintDocument.P));
            }
        }

        void Arrange()
        {
            float h = 10;
            if (doc != null)
            {
                foreach (C1Page p in doc.Pages) h += (float)p.PageSettings.Height.Mm * C1PrintDocument.P * Zoom + 10;
            }
            AutoScrollMinSize = new Size(0, (int)h);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Arrange();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (doc == null) return;
            Graphics g = e.Graphics;
            float z = Zoom, y = 10 + AutoScrollPosition.Y;
            for (int i = 0; i < doc.Pages.Count; i++)
            {
                C1PageSettings s = doc.Pages[i].PageSettings;
                float w = (float)s.Width.Mm * C1PrintDocument.P * z, h = (float)s.Height.Mm * C1PrintDocument.P * z;
                float x = (ClientSize.Width - w) / 2 + AutoScrollPosition.X;
                if (y < ClientSize.Height && y + h > 0)
                {
                    GraphicsState st = g.Save();
                    g.FillRectangle(Brushes.White, x, y, w, h);
                    g.DrawRectangle(Pens.Black, x, y, w, h);
                    g.IntersectClip(new RectangleF(x, y, w, h));
                    g.TranslateTransform(x, y);
                    g.ScaleTransform(z, z);
                    doc.DrawPage(g, i);
                    g.Restore(st);
                }
                y += h + 10;
            }
        }
    }
}
