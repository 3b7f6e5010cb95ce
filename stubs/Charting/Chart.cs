// Stand-in for System.Windows.Forms.DataVisualization.Charting, whose Mono build throws
// NotImplementedException. Only the members DartFormulaAI uses are here; it draws chart areas,
// axes, strip lines, series (lines, columns, markers), titles and a legend with GDI+, and hit-tests
// data points and legend entries.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, FastPoint, Bubble, Line, StepLine, FastLine, Bar, Column, StackedArea, Range, Spline, RangeBar, RangeColumn, Radar, Polar, ErrorBar, Pie, Doughnut, Funnel, Pyramid, Candlestick }
    public enum MarkerStyle { None, Square, Circle }
    public enum ChartDashStyle { NotSet, Dash, Dot, Solid }
    public enum Docking { Top, Right, Bottom, Left }
    public enum LegendStyle { Column, Row, Table }
    public enum LabelMarkStyle { None, Box }
    public enum ChartColorPalette { None, SemiTransparent, BrightPastel }
    public enum ChartElementType { Nothing, PlotArea, DataPoint, LegendHeader, LegendItem }

    /// <summary>Position in percent of the chart; Auto until a value is set.</summary>
    public class ElementPosition
    {
        private float _x, _y, _width, _height;
        public ElementPosition() { }
        public ElementPosition(float x, float y, float width, float height) { _x = x; _y = y; _width = width; _height = height; Auto = false; }
        public bool Auto { get; set; } = true;
        public float X { get => _x; set { _x = value; Auto = false; } }
        public float Y { get => _y; set { _y = value; Auto = false; } }
        public float Width { get => _width; set { _width = value; Auto = false; } }
        public float Height { get => _height; set { _height = value; Auto = false; } }
    }

    /// <summary>A collection whose changes repaint the owning chart; items are found by name.</summary>
    public class ChartNamedCollection<T> : Collection<T> where T : class
    {
        private readonly Func<T, string> _name;
        internal Chart Owner;
        internal ChartNamedCollection(Chart owner, Func<T, string> name) { Owner = owner; _name = name; }
        public T this[string name] => this.FirstOrDefault(i => _name(i) == name) ?? throw new ArgumentException($"No element named '{name}'.");
        public T FindByName(string name) => this.FirstOrDefault(i => _name(i) == name);
        public int IndexOf(string name) => this.ToList().FindIndex(i => _name(i) == name);
        /// <summary>
        /// Duplicate names are accepted here; the library's named collections throw
        /// ArgumentException when an element with an existing name is added.
        /// </summary>
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Owner?.Invalidate(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Owner?.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Owner?.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); Owner?.Invalidate(); }
    }

    public class ChartAreaCollection : ChartNamedCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart owner) : base(owner, a => a.Name) { }
        public ChartArea Add(string name) { var area = new ChartArea(name); Add(area); return area; }
    }

    public class SeriesCollection : ChartNamedCollection<Series>
    {
        internal SeriesCollection(Chart owner) : base(owner, s => s.Name) { }
        protected override void InsertItem(int index, Series item) { item.Points.Owner = Owner; base.InsertItem(index, item); }
    }

    public class LegendCollection : ChartNamedCollection<Legend>
    {
        internal LegendCollection(Chart owner) : base(owner, l => l.Name) { }
    }

    public class TitleCollection : ChartNamedCollection<Title>
    {
        internal TitleCollection(Chart owner) : base(owner, t => t.Name) { }
    }

    public class Title
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8F);
    }

    public class Legend
    {
        public Legend() { }
        public Legend(string name) { Name = name; }
        public string Name { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public ElementPosition Position { get; set; } = new ElementPosition();
        public Docking Docking { get; set; } = Docking.Right;
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public LegendStyle LegendStyle { get; set; } = LegendStyle.Table;
    }

    public class StripLine
    {
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class LabelStyle { public bool Enabled { get; set; } = true; }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public Color LineColor { get; set; } = Color.Gainsboro;
    }

    public class CustomLabel
    {
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; } = "";
        public int RowIndex { get; set; }
        public LabelMarkStyle LabelMark { get; set; }
    }

    public class Axis
    {
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = new Font("Microsoft Sans Serif", 8F);
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public List<StripLine> StripLines { get; } = new List<StripLine>();
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public List<CustomLabel> CustomLabels { get; } = new List<CustomLabel>();
    }

    public class ChartArea
    {
        public ChartArea() { }
        public ChartArea(string name) { Name = name; }
        public string Name { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public ElementPosition Position { get; set; } = new ElementPosition();
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();

        /// <summary>Scales are worked out from the data each time the chart paints.</summary>
        public void RecalculateAxesScale() { }
    }

    public class DataPoint
    {
        public DataPoint() { }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
        public string Label { get; set; } = "";
        public string AxisLabel { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; } = Color.Empty;
        internal RectangleF Bounds;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Chart Owner;
        /// <summary>
        /// Returns the new point so callers can change it; the library's AddXY returns the point's
        /// index as an int instead.
        /// </summary>
        public DataPoint AddXY(object xValue, params object[] yValue)
        {
            var point = new DataPoint(0, Convert.ToDouble(yValue[0]));
            if (xValue is string text) { point.AxisLabel = text; point.XValue = Count + 1; }
            else point.XValue = Convert.ToDouble(xValue);
            Add(point);
            return point;
        }
        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); Owner?.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Owner?.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); Owner?.Invalidate(); }
    }

    public class Series
    {
        public Series() { }
        public Series(string name) { Name = name; }
        public string Name { get; set; } = "";
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; } = Color.Empty;
        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; } = Color.Empty;
        public bool IsValueShownAsLabel { get; set; }
        public bool IsXValueIndexed { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
        internal Color DrawColor;
        internal RectangleF LegendBounds;
    }

    /// <summary>
    /// Only the element type and series are filled here; the library's result also carries
    /// PointIndex, Object and ChartArea.
    /// </summary>
    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; } = ChartElementType.Nothing;
        public Series Series { get; internal set; }
    }

    public class Chart : Control, ISupportInitialize
    {
        private static readonly Color[] PaletteColors =
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10), Color.FromArgb(5, 100, 146),
            Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105), Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221),
            Color.FromArgb(202, 107, 75), Color.FromArgb(0, 92, 219), Color.FromArgb(243, 210, 136), Color.FromArgb(80, 99, 129)
        };
        private RectangleF _plotArea;

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Legends = new LegendCollection(this);
            Titles = new TitleCollection(this);
        }

        public ChartAreaCollection ChartAreas { get; }
        public SeriesCollection Series { get; }
        public LegendCollection Legends { get; }
        public TitleCollection Titles { get; }
        public ChartColorPalette Palette { get; set; } = ChartColorPalette.BrightPastel;

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Invalidate();
        }

        public HitTestResult HitTest(int x, int y)
        {
            var result = new HitTestResult();
            foreach (var series in Series)
            {
                if (series.LegendBounds.Contains(x, y))
                    return new HitTestResult { ChartElementType = ChartElementType.LegendItem, Series = series };
                for (int i = series.Points.Count - 1; i >= 0; i--)
                {
                    var bounds = series.Points[i].Bounds;
                    bounds.Inflate(3, 3);
                    if (bounds.Contains(x, y))
                        return new HitTestResult { ChartElementType = ChartElementType.DataPoint, Series = series };
                }
            }
            if (_plotArea.Contains(x, y)) result.ChartElementType = ChartElementType.PlotArea;
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(BackColor);
            var rest = new RectangleF(0, 0, Width, Height);

            for (int i = 0; i < Series.Count; i++)
            {
                var s = Series[i];
                s.DrawColor = !s.Color.IsEmpty ? s.Color
                    : Palette == ChartColorPalette.SemiTransparent ? Color.FromArgb(150, PaletteColors[i % PaletteColors.Length])
                    : PaletteColors[i % PaletteColors.Length];
                s.LegendBounds = RectangleF.Empty;
            }

            foreach (var title in Titles.Where(t => !string.IsNullOrEmpty(t.Text)))
            {
                var size = g.MeasureString(title.Text, title.Font);
                g.DrawString(title.Text, title.Font, Brushes.Black, (Width - size.Width) / 2, rest.Top + 2);
                rest = RectangleF.FromLTRB(rest.Left, rest.Top + size.Height + 4, rest.Right, rest.Bottom);
            }

            // Only the first legend is drawn, and Series.Legend and LegendStyle are ignored; the
            // library draws every legend in the collection.
            if (Legends.Count > 0 && Series.Count > 0)
                rest = DrawLegend(g, Legends[0], rest);

            var autoAreas = ChartAreas.Where(a => a.Position.Auto).ToList();
            for (int i = 0; i < ChartAreas.Count; i++)
            {
                var area = ChartAreas[i];
                RectangleF bounds;
                if (area.Position.Auto)
                {
                    int k = autoAreas.IndexOf(area);
                    float h = rest.Height / autoAreas.Count;
                    bounds = new RectangleF(rest.Left, rest.Top + k * h, rest.Width, h);
                }
                else
                {
                    bounds = new RectangleF(Width * area.Position.X / 100f, Height * area.Position.Y / 100f,
                        Width * area.Position.Width / 100f, Height * area.Position.Height / 100f);
                }
                var series = Series.Where(s => s.ChartArea == area.Name || (i == 0 && ChartAreas.FindByName(s.ChartArea) == null)).ToList();
                DrawArea(g, area, bounds, series);
            }
        }

        private RectangleF DrawLegend(Graphics g, Legend legend, RectangleF rest)
        {
            var items = Series.Select(s => (s, g.MeasureString(s.Name, Font))).ToList();
            float rowHeight = Math.Max(14, items.Max(i => i.Item2.Height)) + 2;
            bool row = legend.Docking == Docking.Bottom || legend.Docking == Docking.Top;
            float width = row ? items.Sum(i => i.Item2.Width + 24) : items.Max(i => i.Item2.Width) + 28;
            float height = row ? rowHeight + 4 : rowHeight * items.Count + 4;
            float x, y;
            if (!legend.Position.Auto)
            {
                x = Width * legend.Position.X / 100f;
                y = Height * legend.Position.Y / 100f;
            }
            else if (row)
            {
                x = legend.Alignment == StringAlignment.Center ? rest.Left + (rest.Width - width) / 2 : rest.Left;
                y = legend.Docking == Docking.Bottom ? rest.Bottom - height : rest.Top;
                rest = legend.Docking == Docking.Bottom
                    ? RectangleF.FromLTRB(rest.Left, rest.Top, rest.Right, rest.Bottom - height)
                    : RectangleF.FromLTRB(rest.Left, rest.Top + height, rest.Right, rest.Bottom);
            }
            else
            {
                x = rest.Right - width;
                y = rest.Top + 4;
                rest = RectangleF.FromLTRB(rest.Left, rest.Top, rest.Right - width, rest.Bottom);
            }
            if (!legend.BackColor.IsEmpty)
                using (var back = new SolidBrush(legend.BackColor)) g.FillRectangle(back, x, y, width, height);
            float cx = x + 2, cy = y + 2;
            foreach (var (s, size) in items)
            {
                using (var brush = new SolidBrush(s.DrawColor)) g.FillRectangle(brush, cx + 2, cy + 3, 14, rowHeight - 8);
                g.DrawString(s.Name, Font, Brushes.Black, cx + 20, cy);
                s.LegendBounds = new RectangleF(cx, cy, size.Width + 22, rowHeight);
                if (row) cx += size.Width + 24; else cy += rowHeight;
            }
            return rest;
        }

        private static double NiceInterval(double range)
        {
            if (range <= 0) return 1;
            double raw = range / 6, magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw))), n = raw / magnitude;
            return (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * magnitude;
        }

        private static (double min, double max, double interval) Scale(Axis axis, IEnumerable<double> values, bool isX)
        {
            var list = values.ToList();
            double min = !double.IsNaN(axis.Minimum) ? axis.Minimum : list.Count > 0 ? Math.Min(isX ? list.Min() - 1 : 0, list.Min()) : 0;
            double max = !double.IsNaN(axis.Maximum) ? axis.Maximum : list.Count > 0 ? list.Max() + (isX ? 1 : 0) : 10;
            if (axis.CustomLabels.Count > 0 && double.IsNaN(axis.Minimum))
                min = Math.Min(min, axis.CustomLabels.Min(l => l.FromPosition));
            if (axis.CustomLabels.Count > 0 && double.IsNaN(axis.Maximum))
                max = Math.Max(max, axis.CustomLabels.Max(l => l.ToPosition));
            if (max <= min) max = min + 1;
            double interval = axis.Interval > 0 ? axis.Interval : NiceInterval(max - min);
            if (double.IsNaN(axis.Maximum) && !isX) max = Math.Ceiling(max / interval) * interval;
            return (min, max, interval);
        }

        private void DrawArea(Graphics g, ChartArea area, RectangleF bounds, List<Series> series)
        {
            if (!area.BackColor.IsEmpty && area.BackColor != Color.Transparent)
                using (var back = new SolidBrush(area.BackColor)) g.FillRectangle(back, bounds);
            if (series.Count == 0 && area.AxisY.StripLines.Count == 0) return;

            int labelRows = area.AxisX.CustomLabels.Count > 0 ? area.AxisX.CustomLabels.Max(l => l.RowIndex) + 1 : 1;
            float bottomSpace = Font.Height * labelRows + 8 + (string.IsNullOrEmpty(area.AxisX.Title) ? 0 : area.AxisX.TitleFont.Height + 4);
            float leftSpace = 40 + (string.IsNullOrEmpty(area.AxisY.Title) ? 0 : area.AxisY.TitleFont.Height + 4);
            var plot = RectangleF.FromLTRB(bounds.Left + leftSpace, bounds.Top + 10, bounds.Right - 12, bounds.Bottom - bottomSpace);
            if (plot.Width < 10 || plot.Height < 10) return;
            _plotArea = plot;

            var xs = series.SelectMany(s => s.Points.Select(p => p.XValue));
            var ys = series.SelectMany(s => s.Points.Select(p => p.YValues[0]))
                .Concat(area.AxisY.StripLines.Where(l => l.Interval == 0).Select(l => l.IntervalOffset));
            var (xMin, xMax, xInterval) = Scale(area.AxisX, xs, true);
            var (yMin, yMax, yInterval) = Scale(area.AxisY, ys, false);
            float X(double v) => (float)(plot.Left + (v - xMin) / (xMax - xMin) * plot.Width);
            float Y(double v) => (float)(plot.Bottom - (v - yMin) / (yMax - yMin) * plot.Height);

            using (var gridPen = new Pen(area.AxisY.MajorGrid.LineColor))
            {
                for (double v = yMin; v <= yMax + 1e-9; v += yInterval)
                {
                    if (area.AxisY.MajorGrid.Enabled) g.DrawLine(gridPen, plot.Left, Y(v), plot.Right, Y(v));
                    if (area.AxisY.LabelStyle.Enabled)
                    {
                        var text = v.ToString("0.##");
                        var size = g.MeasureString(text, Font);
                        g.DrawString(text, Font, Brushes.Black, plot.Left - size.Width - 3, Y(v) - size.Height / 2);
                    }
                }
            }
            using (var gridPen = new Pen(area.AxisX.MajorGrid.LineColor))
            {
                if (area.AxisX.CustomLabels.Count > 0)
                {
                    foreach (var label in area.AxisX.CustomLabels)
                    {
                        float left = X(label.FromPosition), right = X(label.ToPosition), top = plot.Bottom + 2 + label.RowIndex * Font.Height;
                        var size = g.MeasureString(label.Text, Font);
                        g.DrawString(label.Text, Font, Brushes.Black, (left + right - size.Width) / 2, top);
                        if (label.LabelMark == LabelMarkStyle.Box) g.DrawRectangle(Pens.DarkGray, left, top, right - left, Font.Height);
                    }
                }
                else
                {
                    var named = series.SelectMany(s => s.Points).Where(p => p.AxisLabel.Length > 0).GroupBy(p => p.XValue).ToDictionary(p => p.Key, p => p.First().AxisLabel);
                    for (double v = xMin; v <= xMax + 1e-9; v += xInterval)
                    {
                        if (area.AxisX.MajorGrid.Enabled) g.DrawLine(gridPen, X(v), plot.Top, X(v), plot.Bottom);
                        if (!area.AxisX.LabelStyle.Enabled) continue;
                        var text = named.TryGetValue(v, out var name) ? name : v.ToString("0.##");
                        var size = g.MeasureString(text, Font);
                        g.DrawString(text, Font, Brushes.Black, X(v) - size.Width / 2, plot.Bottom + 2);
                    }
                }
            }
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            if (!string.IsNullOrEmpty(area.AxisX.Title))
            {
                var size = g.MeasureString(area.AxisX.Title, area.AxisX.TitleFont);
                g.DrawString(area.AxisX.Title, area.AxisX.TitleFont, Brushes.Black, plot.Left + (plot.Width - size.Width) / 2, bounds.Bottom - size.Height - 2);
            }
            if (!string.IsNullOrEmpty(area.AxisY.Title))
            {
                var state = g.Save();
                var size = g.MeasureString(area.AxisY.Title, area.AxisY.TitleFont);
                g.TranslateTransform(bounds.Left + 2, plot.Top + (plot.Height + size.Width) / 2);
                g.RotateTransform(-90);
                g.DrawString(area.AxisY.Title, area.AxisY.TitleFont, Brushes.Black, 0, 0);
                g.Restore(state);
            }

            foreach (var strip in area.AxisY.StripLines)
            {
                using (var pen = new Pen(strip.BorderColor, strip.BorderWidth))
                {
                    if (strip.BorderDashStyle != ChartDashStyle.Solid && strip.BorderDashStyle != ChartDashStyle.NotSet)
                        pen.DashStyle = strip.BorderDashStyle == ChartDashStyle.Dot ? DashStyle.Dot : DashStyle.Dash;
                    if (strip.Interval > 0)
                        for (double v = strip.IntervalOffset; v <= yMax; v += strip.Interval) g.DrawLine(pen, plot.Left, Y(v), plot.Right, Y(v));
                    else
                        g.DrawLine(pen, plot.Left, Y(strip.IntervalOffset), plot.Right, Y(strip.IntervalOffset));
                }
            }

            // Bar is drawn as vertical columns here, like Column; the library draws Bar series as
            // horizontal bars.
            var columns = series.Where(s => s.ChartType == SeriesChartType.Column || s.ChartType == SeriesChartType.Bar).ToList();
            float slot = (float)(plot.Width / Math.Max(1, (xMax - xMin) / Math.Max(xInterval, 1)) * 0.8);
            var clip = g.Clip;
            g.SetClip(RectangleF.Inflate(plot, 8, 8));
            foreach (var s in series)
            {
                var points = s.Points.Select((p, i) => (p, pt: new PointF(X(s.IsXValueIndexed ? i + 1 : p.XValue), Y(p.YValues[0])))).ToList();
                int c = columns.IndexOf(s);
                if (c >= 0)
                {
                    float width = slot / columns.Count, offset = -slot / 2 + c * width;
                    foreach (var (p, pt) in points)
                    {
                        p.Bounds = RectangleF.FromLTRB(pt.X + offset, Math.Min(pt.Y, Y(0)), pt.X + offset + width, Math.Max(pt.Y, Y(0)));
                        using (var brush = new SolidBrush(p.Color.IsEmpty ? s.DrawColor : p.Color)) g.FillRectangle(brush, p.Bounds);
                        if (!p.BorderColor.IsEmpty)
                            using (var pen = new Pen(p.BorderColor, p.BorderWidth)) g.DrawRectangle(pen, p.Bounds.X, p.Bounds.Y, p.Bounds.Width, p.Bounds.Height);
                    }
                }
                else
                {
                    // Every other type, Pie, Doughnut, Spline, StackedArea and the Range ones
                    // included, is drawn as a straight polyline with markers here; the library
                    // draws each in its own shape.
                    bool lines = s.ChartType != SeriesChartType.Point && s.ChartType != SeriesChartType.FastPoint && s.ChartType != SeriesChartType.Bubble;
                    if (lines && points.Count > 1)
                        using (var pen = new Pen(s.DrawColor, Math.Max(1, s.BorderWidth))) g.DrawLines(pen, points.Select(p => p.pt).ToArray());
                    foreach (var (p, pt) in points)
                    {
                        float size = Math.Max(s.MarkerStyle == MarkerStyle.None ? (lines ? 4 : 7) : s.MarkerSize, 4);
                        p.Bounds = new RectangleF(pt.X - size / 2, pt.Y - size / 2, size, size);
                        if (s.MarkerStyle == MarkerStyle.None && lines && points.Count > 1 && p.BorderColor.IsEmpty && p.Color.IsEmpty) continue;
                        var fill = !p.Color.IsEmpty ? p.Color : !s.MarkerColor.IsEmpty ? s.MarkerColor : s.DrawColor;
                        using (var brush = new SolidBrush(fill))
                        {
                            if (s.MarkerStyle == MarkerStyle.Square) g.FillRectangle(brush, p.Bounds);
                            else g.FillEllipse(brush, p.Bounds);
                        }
                        if (!p.BorderColor.IsEmpty)
                            using (var pen = new Pen(p.BorderColor, p.BorderWidth)) g.DrawEllipse(pen, p.Bounds);
                    }
                }
                foreach (var (p, pt) in points)
                {
                    var text = p.Label.Length > 0 ? p.Label : s.IsValueShownAsLabel ? p.YValues[0].ToString("0.##") : "";
                    if (text.Length == 0) continue;
                    var size = g.MeasureString(text, Font);
                    g.DrawString(text, Font, Brushes.Black, pt.X - size.Width / 2 + (c >= 0 ? p.Bounds.Left + p.Bounds.Width / 2 - pt.X : 0), Math.Min(pt.Y, p.Bounds.Top) - size.Height - 2);
                }
            }
            g.Clip = clip;
        }
    }
}
