// Stand-in for ComponentOne C1Preview (C1.C1Preview), written from its callers in this repo
// (Listagem.cs): units, sizes, line definitions, styles and enums. Every length is in mm.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.C1Preview
{
    /// <summary>
    /// Only millimetres and pixels exist in this stub; C1's UnitTypeEnum also offers other units
    /// such as inches, points and centimetres.
    /// </summary>
    public enum UnitTypeEnum { Mm, Pixel }
    public enum AlignHorzEnum { Left, Center, Right, Justify }
    public enum AlignVertEnum { Top, Center, Bottom }
    public enum ImageAlignHorzEnum { Left, Center, Right }
    public enum ImageAlignVertEnum { Top, Center, Bottom }
    public enum SplitBehaviorEnum { Never, SplitIfNeeded }
    public enum StackingRulesEnum { BlockTopToBottom, InlineLeftToRight }
    public enum TextPositionEnum { Normal }

    /// <summary>A length; a plain number is in mm, Auto means "as measured".</summary>
    public struct Unit
    {
        bool auto;
        public Unit(double value, UnitTypeEnum units) { Value = value; Units = units; auto = false; }
        public double Value { get; }
        public UnitTypeEnum Units { get; }
        public bool IsAuto => auto;
        public static readonly Unit Auto = new Unit { auto = true };
        internal double Mm => auto ? 0 : Units == UnitTypeEnum.Pixel ? Value * 25.4 / 96 : Value;
        public static implicit operator Unit(double mm) => new Unit(mm, UnitTypeEnum.Mm);
        public static explicit operator double(Unit u) => u.Value;
    }

    public struct SizeD
    {
        public SizeD(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct RectangleD
    {
        public RectangleD(double x, double y, double width, double height) { Left = x; Top = y; Width = width; Height = height; }
        public double Left { get; }
        public double Top { get; }
        public double Width { get; }
        public double Height { get; }
        public double Right => Left + Width;
        public double Bottom => Top + Height;
    }

    /// <summary>The piece of a render object that falls on one page (page-absolute mm).</summary>
    public class RenderFragment
    {
        internal double Offset;
        internal RenderFragment(RectangleD bounds, double offset) { Bounds = bounds; Offset = offset; }
        public RectangleD Bounds { get; }
    }

    public class LineDef
    {
        public LineDef() : this(0.3, Color.Black) { }
        public LineDef(Unit width, Color color) { Width = width; Color = color; }
        public Unit Width { get; }
        public Color Color { get; }
        public static readonly LineDef Empty = new LineDef(0, Color.Transparent);
        internal Pen Pen() => Width.Mm > 0 && Color.A > 0 ? new Pen(Color, (float)(Width.Mm * C1PrintDocument.P)) : null;
    }

    public class Borders
    {
        /// <summary>
        /// One line for all four sides is all this stub keeps, whereas C1's Borders also set Left,
        /// Top, Right and Bottom separately.
        /// </summary>
        public LineDef All { get; set; } = LineDef.Empty;
    }

    public class ImageAlign
    {
        public bool BestFit { get; set; }
        public bool StretchHorz { get; set; }
        public bool StretchVert { get; set; }
        public ImageAlignHorzEnum AlignHorz { get; set; }
        public ImageAlignVertEnum AlignVert { get; set; }
        internal ImageAlign Clone() => (ImageAlign)MemberwiseClone();
    }

    public class Style
    {
        public Color TextColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Transparent;
        public AlignHorzEnum TextAlignHorz { get; set; }
        public AlignVertEnum TextAlignVert { get; set; }
        public Font Font { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool MeasureTrailingSpaces { get; set; } = true;
        public TextPositionEnum TextPosition { get; set; }
        /// <summary>Line spacing in percent of a normal line.</summary>
        public float LineSpacing { get; set; } = 100;
        public Borders Borders { get; private set; } = new Borders();
        public ImageAlign ImageAlign { get; set; } = new ImageAlign();

        internal Style Clone()
        {
            Style s = (Style)MemberwiseClone();
            s.Borders = new Borders { All = Borders.All };
            s.ImageAlign = ImageAlign.Clone();
            return s;
        }
    }

    public class RenderObjectCollection : List<RenderObject>
    {
        /// <summary>The object with that Name, or null.</summary>
        public RenderObject this[string name] => Find(o => o.Name == name);
    }
}
