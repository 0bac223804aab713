// Stand-in for the mxGraph .NET library: only the members this project calls.
using System;

namespace com.mxgraph
{
    /// <summary>Style keys.</summary>
    public static class mxConstants
    {
        public const string STYLE_SHAPE = "shape";
        public const string STYLE_PERIMETER = "perimeter";
        public const string STYLE_IMAGE = "image";
        public const string STYLE_ALIGN = "align";
        public const string STYLE_VERTICAL_ALIGN = "verticalAlign";
        public const string STYLE_VERTICAL_LABEL_POSITION = "verticalLabelPosition";
        public const string STYLE_FILLCOLOR = "fillColor";
        public const string STYLE_STROKECOLOR = "strokeColor";
        public const string STYLE_STROKEWIDTH = "strokeWidth";
        public const string STYLE_FONTCOLOR = "fontColor";
        public const string STYLE_DASHED = "dashed";
        public const string STYLE_OPACITY = "opacity";
        public const string STYLE_NOLABEL = "noLabel";
    }

    /// <summary>Perimeter names, the values of STYLE_PERIMETER.</summary>
    public static class mxPerimeter
    {
        public const string RectanglePerimeter = "rectanglePerimeter";
        public const string EllipsePerimeter = "ellipsePerimeter";
    }

    public class mxPoint
    {
        public mxPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
