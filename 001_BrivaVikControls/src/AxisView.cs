/*
 * Draws the tick labels, and optional tick marks, along one edge of a plot, laid out either
 * horizontally or vertically and running in normal or inverted direction. When the size, range or
 * unit changes, FitNumbers chooses tick values through GetNumbers, formats them with the current
 * unit, measures them and stores positioned labels in a NumberSet that OnPaint draws. GetNumbers
 * is a one-entry cache over GetNumbers1, which tries the steps from GetBases through
 * GetNumbersInRangeOfBase. The vertical preferred-width query runs the same fit and keeps it in
 * lastPreferredSizeSet, which OnResize and OnRangeChanged adopt when area and range match.
 * ValuesChanged is raised after a freshly computed fit replaces the shown one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SimpleControls;

using BrivaVik.Ranges;
using BrivaVik.Units;

namespace BrivaVik.Controls
{

    public class AxisView : SimpleControl
    {

        public enum AxisOrientation { Horizontal, Vertical }
        public enum AxisDirection { Normal, Inverted }
        
        /// <summary>
        /// Client area minus padding; labels and marks are positioned relative to its top-left
        /// corner. Recomputed on location change and on resize.
        /// </summary>
        private Rectangle contentRectangle;
        
        protected ContentAlignment textAlign = ContentAlignment.TopCenter;
        /// <summary>
        /// Only calls the OnFontChanged hook; labels and baseSize are not remeasured here.
        /// </summary>
        public Font Font { get { return font; } set { if (font != value) { font = value; OnFontChanged(null); } } }

        protected RangeD range;
        /// <summary>
        /// Null is rejected. The bounds are copied into the existing range object instead of
        /// replacing it, so the handler attached in the constructor stays attached and the getter
        /// keeps returning that same object.
        /// </summary>
        public RangeD Range { get { return range; } set { if (value == null) { throw new ArgumentNullException("Range"); } else { range.Set(value.Low, value.High); } } }

        protected UnitBase unit;

        /// <summary>
        /// Refits by running OnResize, since the unit decides how each label is formatted and so
        /// how wide it is, then asks the parent to lay out again because the preferred size may
        /// change. Parent must be set.
        /// </summary>
        public UnitBase Unit { get { return unit; } set { if (unit != value) { unit = value; OnResize(null); Parent.InvalidateLayout(); Invalidate(); } } }
        
        protected AxisOrientation orientation;
        protected AxisDirection direction;
        /// <summary>
        /// These setters only store the value; the layout follows on the next resize or range
        /// change.
        /// </summary>
        public AxisOrientation Orientation { get { return orientation; } set { orientation = value; } }
        public AxisDirection Direction { get { return direction; } set { direction = value; } }

        /// <summary>
        /// Label positions are computed in FitNumbers, so a new alignment only takes effect in
        /// positions on the next fit.
        /// </summary>
        public ContentAlignment TextAlign { get { return textAlign; } set { if (textAlign != value) { textAlign = value; Invalidate(); } } }

        /// <summary>
        /// Copies the Value of each label in the current fit into a new array, so callers see the
        /// ticks actually laid out; before any fit it returns an empty array.
        /// </summary>
        public double[] Values { get { Number[] number = numberSet.Number; if (number == null) { return new double[0]; } else { double[] values; values = new double[number.Length]; for (int i = 0; i < number.Length; i++) { values[i] = number[i].Value; } return values; } } }

        /// <summary>
        /// Size of the text "00" in the current font plus one pixel each way, measured on the first
        /// FitNumbers and kept while non-empty. It is the unit of label spacing and sets the height
        /// of a horizontal axis.
        /// </summary>
        protected Size baseSize = Size.Empty;

        protected override int PreferredClientWidth
        {
            get
            {
                // A horizontal axis takes the width it is given; only its height depends on the
                // labels.
                if (orientation == AxisOrientation.Horizontal) // Horizontal is fixed to Height
                {
                    return Size.Width;
                }
                else if (orientation == AxisOrientation.Vertical)
                {
                    Size s;
                    // Refits only when the height differs from the one used for the stored fit, so
                    // repeated layout queries at one height reuse it. This getter therefore
                    // replaces lastPreferredSizeSet as a side effect.
                    if (lastPreferredSizeSet.Area.Size.Height != Size.Height)
                    {
                        s = new Size(Size.Width - Padding.Horizontal, Size.Height - Padding.Vertical);
                        lastPreferredSizeSet = FitNumbers(new Rectangle(new Point(0, 0), s), TickRange(s));
                    }
                    s = lastPreferredSizeSet.ItemMaxSize;
                    // A zero width means no label was measured, for example when no ticks fit, so
                    // the current width is kept instead of shrinking to the padding.
                    if (s.Width != 0)
                    {
                        return s.Width + Padding.Horizontal;
                    }
                    return Size.Width;
                }
                throw new ArgumentException("Orientation");
            }
        }

        protected override int PreferredClientHeight
        {
            get
            {
                if (orientation == AxisOrientation.Horizontal) // Horizontal is fixed to Height
                {
                    // Before the first fit baseSize is empty, so this is just the vertical
                    // padding.
                    return baseSize.Height + Padding.Vertical;
                }
                else if (orientation == AxisOrientation.Vertical)
                {
                    return Size.Height;
                }
                throw new ArgumentException("Orientation");
            }
        }

        protected int markerLength;
        /// <summary>
        /// Marks count in the preferred size, so the parent is asked to lay out this control again.
        /// </summary>
        public int MarkerLength { get { return markerLength; } set { if (markerLength != value) { markerLength = value; Parent.InvalidateLayout(this); OnMarkerWidthChanged(null); } } }

        protected Font font = new Font(FontFamily.GenericSansSerif, 8f);

        public AxisView(ISimpleContainer parent) : base(parent)
        {
			this.Padding = Padding.Empty;
            range = new RangeD(0, 1);
            // Subscribes once to the range object that the Range setter later changes in place, so
            // range changes refit the labels.
            range.Changed += OnRangeChanged;
            unit = StaticUnits.SIUnit;
        }
        
        /// <summary>
        /// Fit made by the preferred-width query, kept so a following resize or range change can
        /// adopt it without measuring again.
        /// </summary>
        NumberSet lastPreferredSizeSet;
        /// <summary>
        /// Fit currently drawn by OnPaint and reported by Values.
        /// </summary>
        NumberSet numberSet;
        private NumberSet FitNumbers(Rectangle area, RangeD range)
        {
            // Builds a complete fit for the given content area and tick range; this Graphics is
            // only used to measure text and is disposed before returning.
            Graphics g = CreateGraphics();

            if (baseSize == Size.Empty)
            {
                SizeF sizef = g.MeasureString("00", Font);
                baseSize = new Size((int)sizef.Width + 1, (int)sizef.Height + 1);
            }

            // Starts from the label size of the fit now shown, or from baseSize when nothing has
            // been measured yet, as an estimate of label width.
            Size itemMaxSize = numberSet.ItemMaxSize; // set it to old value
            if (itemMaxSize.Width == 0 || itemMaxSize.Height == 0)
            {
                itemMaxSize = baseSize;
            }

            NumberSet ret = new NumberSet(area, range);

            Number[] nums = null;
            Size maxSize = Size.Empty;
            if (orientation == AxisOrientation.Vertical)
            {
                nums = FitNumbersVertical(g, area.Size, range, GetMaxCountVertical(area.Height), out maxSize);
            }
            else if (orientation == AxisOrientation.Horizontal)
            {
                // Allows one label plus one baseSize gap per slot. For example 400 px with
                // estimated labels of 30 px and baseSize 15 px gives round(400 / 45) = 9 labels.
                int maxCount = (int)Math.Round((float)area.Width / (float)(itemMaxSize.Width + baseSize.Width));
                nums = FitNumbersHorizontal(g, area, range, maxCount, out maxSize);
                // The real labels may be wider than the estimate; if their measured width allows
                // fewer slots, the fit is redone once with that count. Continuing the example, 40
                // px labels give round(400 / 55) = 7.
                int maxCount2 = (int)Math.Round((float)area.Width / (float)(maxSize.Width + baseSize.Width));
                if (maxCount2 < maxCount)
                {
                    nums = FitNumbersHorizontal(g, area, range, maxCount2, out maxSize);
                }
            }
            g.Dispose();
            ret.Number = nums;
            ret.ItemMaxSize = maxSize;

            return ret;
        }

        /// <summary>
        /// Computes the wanted size without touching any stored fit. Horizontal asks for one label
        /// slot wide and a label line plus marks high; vertical keeps the proposed height and asks
        /// for the widest label at that height plus marks, border and padding.
        /// </summary>
        public Size GetPreferredSize(Size proposedSize)
        {
            Size preferredSize = Size.Empty;
            if (orientation == AxisOrientation.Horizontal)
            {
                preferredSize = new Size(baseSize.Width + Padding.Horizontal, baseSize.Height + markerLength + Padding.Vertical);
            }
            else if (orientation == AxisOrientation.Vertical)
            {
                int maxWidth = 0;
                int height = proposedSize.Height - Border.Vertical - Padding.Vertical;
                // Below one line of text no label fits, so the width is just marks, border and
                // padding.
                if (height >= Font.Height)
                {
                    // Uses the same tick range and count as a real fit at this height, so the
                    // measured width matches the labels that will be drawn; TickRange only reads
                    // the height for a vertical axis.
                    maxWidth = (int)Math.Round(GetMaxWidth(CreateGraphics(), height, TickRange(new Size(0, height)), GetMaxCountVertical(height)));
                }

                preferredSize = new Size(maxWidth + markerLength + Border.Horizontal + Padding.Horizontal, proposedSize.Height);
            }
            else
            {
                // Reached only for an orientation value other than the two named ones.
                preferredSize = Size;
            }
            return preferredSize;
        }
        protected int GetMaxCountVertical(int contentHeight)
        {
            // One label per two text lines. For a 200 px content height and a 13 px font,
            // round(200 / 26) = 8.
            return (int)Math.Round(contentHeight / (Font.Height * 2.0));
        }

        protected override void OnLocationChanged(EventArgs args)
        {
            // Keeps the content rectangle in step with the client rectangle; OnResize computes the
            // same.
            contentRectangle = new Rectangle(ClientRectangle.Left + Padding.Left, ClientRectangle.Top + Padding.Top, ClientRectangle.Width - Padding.Horizontal, ClientRectangle.Height - Padding.Vertical);

            base.OnLocationChanged(args);
        }

        protected virtual void OnMarkerWidthChanged(EventArgs args)
        {
        }

        protected virtual void OnFontChanged(EventArgs args)
        {
        }
        protected virtual void OnAutoSizeChanged(EventArgs args)
        {
        }

        protected override void OnResize(EventArgs args)
        {
            contentRectangle = new Rectangle(ClientRectangle.Left + Padding.Left, ClientRectangle.Top + Padding.Top, ClientRectangle.Width - Padding.Horizontal, ClientRectangle.Height - Padding.Vertical);

            // Reuses the fit already made for this exact size and range by PreferredClientWidth
            // instead of measuring again.
            if (contentRectangle.Size == lastPreferredSizeSet.Area.Size && TickRange(contentRectangle.Size) == lastPreferredSizeSet.Range)
            {
                numberSet = lastPreferredSizeSet;
                Invalidate();
                return;
            }

            // A new fit replaced the shown one, so ValuesChanged is raised; the reuse path above
            // returns without raising it.
            numberSet = FitNumbers(contentRectangle, TickRange(contentRectangle.Size));
            Invalidate();

            OnValuesChanged(this, null);
        }
        
        /// <summary>
        /// The range the ticks are chosen from, so that the drawn labels and the measured width
        /// agree. It widens the range by one pixel's worth of value at each end so ticks lying
        /// exactly on the bounds stay included despite rounding. For example, 0..100 over 200 px
        /// becomes -0.5..100.5.
        /// </summary>
        private RangeD TickRange(Size area)
        {
            // A range with an infinite end is returned unchanged, since a per-pixel widening has
            // no finite value there.
            if (double.IsInfinity(range.Length))
                return range;
            double pxperval = range.Length / (orientation == AxisOrientation.Horizontal ? area.Width : area.Height);
            return new RangeD(range.Low - pxperval, range.High + pxperval);
        }

        /// <summary>
        /// Measures the same label texts that FitNumbersVertical would produce for these ticks and
        /// returns the widest, without positioning anything.
        /// </summary>
        private float GetMaxWidth(Graphics g, int height, RangeD range, int maxCount)
        {
            float maxWidth = 0;
            double[] nums = GetNumbers(range, maxCount);
            if (nums.Length > 0)
            {
                // One SI prefix is chosen from the larger magnitude of the first and last tick and
                // used for every label, so all labels share one scale. For ticks -2000 and 5000
                // the prefix is chosen for 5000.
                double max2 = Math.Max(Math.Abs(nums[0]), Math.Abs(nums[nums.Length - 1]));
                SIPrefix unitPrefix = null;
                if (unit != null)
                {
                    unitPrefix = SIUnit.GetPrefix(max2);
                }
                for (int i = 0; i < nums.Length; i++)
                {
                    string str;
                    if (unit != null)
                    {
                        // Uses the unit's own formatting when no prefix was found or the unit is
                        // not an SI unit.
                        if (unit is SIUnitBase && unitPrefix != null)
                        {
                            str = ((SIUnitBase)unit).ToString(nums[i], unitPrefix);
                        }
                        else
                        {
                            str = unit.ToString(nums[i]);
                        }
                    }
                    else
                    {
                        str = nums[i].ToString();
                    }
                    
                    SizeF sizef = g.MeasureString(str, Font);
                    if (sizef.Width > maxWidth)
                    {
                        maxWidth = sizef.Width;
                    }
                }
            }

            return maxWidth;
        }
        
        /// <summary>
        /// Each value is formatted, measured with its size rounded, aligned horizontally inside the
        /// area, and placed vertically so it sits above, centred on or below its tick according to
        /// textAlign.
        /// </summary>
        private Number[] FitNumbersVertical(Graphics g, Size area, RangeD range, int maxCount, out Size maxSize)
        {
            double[] nums = GetNumbers(range, maxCount);

            // Number is a struct, so the array already holds one default entry per tick and its
            // fields are written in place.
            Number[] number = new Number[nums.Length];
            maxSize = new Size();
            if (nums.Length > 0)
            {
                double max2 = Math.Max(Math.Abs(nums[0]), Math.Abs(nums[nums.Length - 1]));
                SIPrefix unitPrefix = null;
                if (unit != null)
                {
                    unitPrefix = SIUnit.GetPrefix(max2);
                }
                for (int i = 0; i < number.Length; i++)
                {
                    number[i].Value = nums[i];
                    if (unit != null)
                    {
                        if (unit is SIUnitBase && unitPrefix != null)
                        {
                            number[i].String = ((SIUnitBase)unit).ToString(number[i].Value, unitPrefix);
                        }
                        else
                        {
                            number[i].String = unit.ToString(number[i].Value);
                        }
                    }
                    else
                    {
                        number[i].String = number[i].Value.ToString();
                    }

                    SizeF sizef = g.MeasureString(number[i].String, Font);
                    number[i].Size = new Size((int)Math.Round(sizef.Width), (int)Math.Round(sizef.Height));
                    // maxSize becomes a label's size plus one pixel whenever that label exceeds
                    // the current value; it serves as the preferred label size.
                    if (number[i].Size.Width > maxSize.Width)
                    {
                        maxSize.Width = number[i].Size.Width + 1;
                    }
                    if (number[i].Size.Height > maxSize.Height)
                    {
                        maxSize.Height = number[i].Size.Height + 1;
                    }

                    // Horizontal placement follows the column of textAlign. For an area 60 px wide
                    // and a 20 px label, left gives 0, centre 20 and right 40.
                    if (textAlign == ContentAlignment.TopLeft || textAlign == ContentAlignment.MiddleLeft || textAlign == ContentAlignment.BottomLeft)
                    {
                        number[i].x = 0;
                    }
                    else if (textAlign == ContentAlignment.TopCenter || textAlign == ContentAlignment.MiddleCenter || textAlign == ContentAlignment.BottomCenter)
                    {
                        number[i].x = (area.Width - number[i].Size.Width) / 2;
                    }
                    else if (textAlign == ContentAlignment.TopRight || textAlign == ContentAlignment.MiddleRight || textAlign == ContentAlignment.BottomRight)
                    {
                        number[i].x = area.Width - number[i].Size.Width;
                    }

                    float y = 0;
                    // With an infinite range there is no proportion, so the value equal to High
                    // goes to the top edge in normal direction and to the bottom edge when
                    // inverted, and any other value to the opposite edge.
                    if (double.IsInfinity(range.Length))
                    {
                        if (number[i].Value == range.High ^ direction == AxisDirection.Normal)
                        {
                            y = area.Height;
                        }
                        else
                        {
                            y = 0;
                        }
                    }
                    else if (direction == AxisDirection.Normal)
                    {
                        // Normal direction puts High at the top and Low at the bottom. For range
                        // 0..100, height 200 and value 25, y = (100 - 25) / 100 * 200 = 150.
                        y = (float)((range.High - number[i].Value) / range.Length * area.Height);
                    }
                    else
                    {
                        // Inverted direction puts Low at the top.
                        y = (float)((number[i].Value - range.Low) / range.Length * area.Height);
                    }
                    // Top alignment ends the label on the tick line, middle centres it there,
                    // bottom starts it there.
                    if (textAlign == ContentAlignment.TopLeft || textAlign == ContentAlignment.TopCenter || textAlign == ContentAlignment.TopRight)
                    {
                        number[i].y = (int)(y - number[i].Size.Height);
                    }
                    else if (textAlign == ContentAlignment.MiddleLeft || textAlign == ContentAlignment.MiddleCenter || textAlign == ContentAlignment.MiddleRight)
                    {
                        number[i].y = (int)(y - number[i].Size.Height / 2);
                    }
                    else if (textAlign == ContentAlignment.BottomLeft || textAlign == ContentAlignment.BottomCenter || textAlign == ContentAlignment.BottomRight)
                    {
                        number[i].y = (int)(y);
                    }
                }
                if (number.Length > 0)
                {
                    // Keeps the first label from running past the bottom of the area and the last
                    // from starting above its top.
                    if (number[0].y + number[0].Size.Height > area.Height)
                    {
                        number[0].y = area.Height - number[0].Size.Height;
                    }
                    // n is a copy of the struct, so the correction is written back through the
                    // array index.
                    Number n = number[number.Length - 1];
                    if (n.y < 0)
                    {
                        number[number.Length - 1].y = 0;
                    }
                }
            }

            return number;
        }

        /// <summary>
        /// Lays out one row of labels at the top of the area, each centred on its tick position.
        /// </summary>
        private Number[] FitNumbersHorizontal(Graphics g, Rectangle area, RangeD range, int maxCount, out Size maxSize)
        {
            double[] nums = GetNumbers(range, maxCount);

            Number[] number = new Number[nums.Length];
            maxSize = new Size();
            if (nums.Length > 0)
            {
                double max2 = Math.Max(Math.Abs(nums[0]), Math.Abs(nums[nums.Length - 1]));
                SIPrefix unitPrefix = null;
                if (unit != null)
                {
                    unitPrefix = SIUnit.GetPrefix(max2);
                }
                for (int i = 0; i < number.Length; i++)
                {
                    number[i].Value = nums[i];
                    if (unit != null)
                    {
                        if (unit is SIUnitBase)
                        {
                            number[i].String = ((SIUnitBase)unit).ToString(number[i].Value, unitPrefix);
                        }
                        else
                        {
                            number[i].String = unit.ToString(number[i].Value);
                        }
                    }
                    else
                    {
                        number[i].String = number[i].Value.ToString();
                    }

                    SizeF sizef = g.MeasureString(number[i].String, Font);
                    // Unlike the vertical layout, the measured size is truncated and one pixel
                    // added each way.
                    number[i].Size = new Size((int)sizef.Width + 1, (int)sizef.Height + 1);
                    if (number[i].Size.Width > maxSize.Width)
                    {
                        maxSize.Width = number[i].Size.Width;
                    }
                    if (number[i].Size.Height > maxSize.Height)
                    {
                        maxSize.Height = number[i].Size.Height;
                    }
                    if (direction == AxisDirection.Normal)
                    {
                        // Normal direction puts Low at the left edge. For range 0..10, width 400,
                        // value 5 and a 30 px label, x = 5 / 10 * 400 - 15 = 185.
                        number[i].x = (int)((number[i].Value - range.Low) / range.Length * area.Width - number[i].Size.Width / 2);
                    }
                    else
                    {
                        number[i].x = (int)((range.High - number[i].Value) / range.Length * area.Width - number[i].Size.Width / 2);
                    }
                    number[i].y = 0;
                }
                if (number.Length > 0)
                {
                    // The first label is moved to 0 and the last moved to end at the area width
                    // when they would cross the edges; n is a copy, so the write goes through the
                    // array.
                    if (number[0].x < 0)
                    {
                        number[0].x = 0;
                    }
                    Number n = number[number.Length - 1];
                    if (n.x + n.Size.Width > area.Width)
                    {
                        number[number.Length - 1].x = area.Width - n.Size.Width;
                    }
                }
            }

            return number;
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            // Nothing is drawn while padding leaves no content area.
            if (contentRectangle.Width > 0 && contentRectangle.Height > 0)
            {
                Graphics g = args.Graphics;

                Brush brush = new SolidBrush(ForeColor);
                Pen pen = new Pen(ForeColor);
                Number[] numberArr = numberSet.Number;
                for (int i = 0; i < numberArr.Length; i++)
                {
                    g.DrawString(numberArr[i].String, Font, brush, contentRectangle.Left + numberArr[i].x, contentRectangle.Top + numberArr[i].y);
                }
                if (markerLength > 0)
                {
                    // Horizontal marks are vertical lines hanging from the top of the content
                    // area; vertical marks are horizontal lines ending at its right edge; each is
                    // markerLength pixels long.
                    if (orientation == AxisOrientation.Horizontal)
                    {
                        for (int i = 0; i < numberArr.Length; i++)
                        {
                            int x = 0;
                            if (direction == AxisDirection.Normal)
                            {
                                x = contentRectangle.Left + (int)((numberArr[i].Value - range.Low) / range.Length * contentRectangle.Width);
                            }
                            else // INVERTED
                            {
                                x = contentRectangle.Left + (int)((range.High - numberArr[i].Value) / range.Length * contentRectangle.Width);
                            }
                            g.DrawLine(pen, x, contentRectangle.Top, x, contentRectangle.Top + markerLength);
                        }
                    }
                    else if (orientation == AxisOrientation.Vertical)
                    {
                        for (int i = 0; i < numberArr.Length; i++)
                        {
                            int y = 0;
                            if (direction == AxisDirection.Normal)
                            {
                                y = contentRectangle.Top + (int)((range.High - numberArr[i].Value) / range.Length * contentRectangle.Height);
                            }
                            else
                            {
                                y = contentRectangle.Top + (int)((numberArr[i].Value - range.Low) / range.Length * contentRectangle.Height);
                            }
                            g.DrawLine(pen, contentRectangle.Right - markerLength, y, contentRectangle.Right, y);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// One-entry cache of the last tick computation; cacheHit and cacheMiss only count lookups.
        /// </summary>
        private NumberCache numberCache;
        private int cacheHit;
        private int cacheMiss;

        /// <summary>
        /// Reuses the previous result when the range compares equal to the cached one and the count
        /// matches. The cached array itself is returned, so callers share it.
        /// </summary>
        protected double[] GetNumbers(RangeD range, int maxCount)
        {
            if (maxCount < 1)
            {
                return new double[0];
            }

            else if (numberCache.Range == range && numberCache.MaxCount == maxCount)
            {
                cacheHit++;

                return numberCache.Number;
            }
            else
            {
                cacheMiss++;

                numberCache = new NumberCache(range, maxCount, GetNumbers1(range, maxCount));

                return numberCache.Number;
            }
        }

        /// <summary>
        /// Tries progressively coarser round steps from GetBases, each base and then twice it,
        /// keeping the first set of at most maxCount values, then adjusts sets with too few or too
        /// many. For -0.5..100.5 and maxCount 5: bases 10 and 100; steps 10 and 20 give 11 and 6
        /// values, step 100 gives 0 and 100, and one halving pass adds 50.
        /// </summary>
        protected double[] GetNumbers1(RangeD range, int maxCount)
        {
            if (maxCount < 1)
            {
                return new double[0];
            }

            else if (unit == StaticUnits.CAD && range.Low == 0)
            {
                // For the CAD unit on exactly 0..360 or 0..720 the unit supplies its own ticks;
                // any other CAD range falls through to the general search.
                if (range.High == 360 || range.High == 720)
                {
                    return StaticUnits.CAD.GetNumbers(range, maxCount);
                }
            }

            // An infinite range yields its two ends, a zero-length range its single value.
            if (double.IsInfinity(range.Length))
            {
                return new double[] { range.Low, range.High };
            }
            else if (range.Length == 0)
            {
                return new double[] { range.Low };
            }

            double[] bases = GetBases(range, maxCount);

            double[] numbers = null;

            for (int i = 0; i < bases.Length; i++)
            {
                double[] lineNumbers = GetNumbersInRangeOfBase(range, bases[i]);

                // A last base giving at most one value is skipped, keeping the finer set found
                // before it, if any.
                if (i == bases.Length - 1 && lineNumbers.Length <= 1)
                {
                    break;
                }

                numbers = lineNumbers;

                if (lineNumbers.Length <= maxCount)
                {
                    break;
                }

                // Before the next base, steps of twice this base are tried, such as 20 after 10.
                lineNumbers = GetNumbersInRangeOfBase(range, bases[i] * 2.0);

                numbers = lineNumbers;

                if (lineNumbers.Length <= maxCount)
                {
                    break;
                }
            }

            // No candidate base at all gives no ticks.
            if (numbers == null)
            {
                return new double[0];
            }

            else if (numbers.Length == 0)
            {
                // When no round value lies in the range, one slot gets the midpoint and more slots
                // get the two ends.
                if (maxCount == 1)
                {
                    return new double[] { (range.Low + range.High) / 2.0 };
                }
                else
                {
                    return new double[] { range.Low, range.High };
                }
            }
            else if (numbers.Length == 1)
            {
                // A single round value is replaced by the two ends when exactly two slots are
                // available.
                if (maxCount == 2)
                {
                    return new double[] { range.Low, range.High };
                }
                else
                {
                    return numbers;
                }
            }
            else if (numbers.Length > maxCount)
            {
                // Even the coarsest step gave too many values. An even count is rebuilt from its
                // first and last value by halving; an odd count keeps every second value, (n - 1)
                // / 2 of them, so 7 values give indexes 0, 2 and 4.
                if (numbers.Length % 2 == 0)
                {
                    List<double> numberList = new List<double>();

                    numberList.Add(numbers[0]);
                    numberList.Add(numbers[numbers.Length - 1]);

                    // Each pass adds the midpoint of every neighbouring pair and, where inside the
                    // range, a half-step beyond each end, repeating while maxCount > 2 * count -
                    // 1. Values are appended and sorted only at the end of a pass, so indexes 0 to
                    // c still refer to the previous pass.
                    while (maxCount > 2 * numberList.Count - 1)
                    {
                        int c = numberList.Count - 1;
                        if (range.Includes(numberList[0] - (numberList[1] - numberList[0]) / 2))
                        {
                            numberList.Add(numberList[0] - (numberList[1] - numberList[0]) / 2);
                        }
                        for (int i = 0; i < c; i++)
                        {
                            numberList.Add((numberList[i] + numberList[i + 1]) / 2);
                        }
                        if (range.Includes(numberList[c] + (numberList[c] - numberList[c - 1]) / 2))
                        {
                            numberList.Add(numberList[c] + (numberList[c] - numberList[c - 1]) / 2);
                        }
                        numberList.Sort();
                    }

                    return numberList.ToArray();
                }
                else
                {
                    double[] vkp = new double[(numbers.Length - 1) / 2];
                    for (int i = 0; i < vkp.Length; i++)
                    {
                        vkp[i] = numbers[i * 2];
                    }
                    return vkp;
                }

            }
            else if (maxCount > 2 * numbers.Length - 1)
            {
                // Far fewer values than slots: the same halving passes refine the set until
                // another pass would exceed maxCount.
                List<double> numberList = new List<double>();
                numberList.AddRange(numbers);

                while (maxCount > 2 * numberList.Count - 1)
                {
                    int c = numberList.Count - 1;
                    if (range.Includes(numberList[0] - (numberList[1] - numberList[0]) / 2))
                    {
                        numberList.Add(numberList[0] - (numberList[1] - numberList[0]) / 2);
                    }
                    for (int i = 0; i < c; i++)
                    {
                        numberList.Add((numberList[i] + numberList[i + 1]) / 2);
                    }
                    if (range.Includes(numberList[c] + (numberList[c] - numberList[c - 1]) / 2))
                    {
                        numberList.Add(numberList[c] + (numberList[c] - numberList[c - 1]) / 2);
                    }
                    numberList.Sort();
                }

                return numberList.ToArray();
            }

            return numbers;
        }

        /// <summary>
        /// Returns candidate steps in ascending order: the power of ten at or below |Low|, at or
        /// below |High|, and at or below 0.9 times the length, each kept only under the tests
        /// below. For -0.5..100.5 these are 0.1, 100 and 10; 0.1 fails because 10 / 0.1 is not
        /// below 5 * 10.
        /// </summary>
        private double[] GetBases(RangeD range, int count)
        {
            if (double.IsNaN(range.Length) || count < 1)
            {
                return new double[0];
            }
            double currStart = 0, currEnd = 0, currStep = 0;
            if (range.Low != 0)
            {
                currStart = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(range.Low))));
            }
            if (range.High != 0)
            {
                currEnd = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(range.High))));
            }
            if (range.Length != 0)
            {
                currStep = Math.Pow(10.0, Math.Floor(Math.Log10(0.9 * range.Length)));
                // A step equal to an end's power of ten is made ten times finer so it differs from
                // that candidate.
                if (currStep == currEnd)
                {
                    currStep = currEnd / 10.0;
                }
                else if (currStep == currStart)
                {
                    currStep = currStart / 10.0;
                }
            }

            List<double> numberBases = new List<double>();

            // With a zero end the division gives infinity or NaN and the test fails, so that end
            // is not added.
            if (currStep / currEnd < count * 10)
            {
                numberBases.Add(currEnd);
            }
            // The start candidate is added whenever the end was not, so the list is not empty for
            // the index access below.
            if (numberBases.Count == 0 || (currStart != numberBases[0] && currStep / currStart < count * 10))
            {
                numberBases.Add(currStart);
            }
            if (currStep != numberBases[0])
            {
                if (numberBases.Count == 1 || currStep != numberBases[1])
                {
                    numberBases.Add(currStep);
                }
            }

            // Drops one zero candidate, which a zero end produces, when another candidate exists.
            if (numberBases.Count > 1)
            {
                numberBases.Remove(0.0);
            }

            // Ascending order makes GetNumbers1 try the finest step first.
            numberBases.Sort();

            return numberBases.ToArray();
        }

        /// <summary>
        /// Lists in ascending order each integer multiple of numBase that the range includes,
        /// scanning from floor(Low / numBase) to floor(High / numBase). For -0.5..100.5 and base 20
        /// the scan runs from -1 to 5 and keeps 0, 20, ..., 100.
        /// </summary>
        private double[] GetNumbersInRangeOfBase(RangeD range, double numBase)
        {
            List<double> numberList = new List<double>();

            // An infinite base can only produce the infinite ends the range includes.
            if (double.IsInfinity(numBase))
            {
                if (range.Includes(double.NegativeInfinity))
                {
                    numberList.Add(double.NegativeInfinity);
                }
                if (range.Includes(double.PositiveInfinity))
                {
                    numberList.Add(double.PositiveInfinity);
                }
            }
            else
            {
                int low = (int)Math.Floor(range.Low / numBase);
                int high = (int)Math.Floor(range.High / numBase);
                for (int i = low; i <= high; i++)
                {
                    double num = i * numBase;
                    if (range.Includes(num))
                    {
                        numberList.Add(i * numBase);
                    }
                }
            }

            return numberList.ToArray();
        }

        /// <summary>
        /// Adopts the stored preferred-width fit when its range compares equal; otherwise fits
        /// again over the client rectangle, asks the parent to lay out again since label widths may
        /// change, and raises ValuesChanged.
        /// </summary>
        private void OnRangeChanged(object sender, EventArgs args)
        {
            if (range == lastPreferredSizeSet.Range)
            {
                numberSet = lastPreferredSizeSet;
                Invalidate();
            }
            else
            {
                numberSet = FitNumbers(ClientRectangle, TickRange(ClientRectangle.Size));
                Parent.InvalidateLayout();
                Invalidate();
                OnValuesChanged(this, null);
            }
        }

        public event EventHandler ValuesChanged;

        /// <summary>
        /// Any exception thrown by a handler is caught and discarded, so resize and range handling
        /// continue past it.
        /// </summary>
        protected virtual void OnValuesChanged(object sender, EventArgs args)
        {
            try
            {
                if (ValuesChanged != null)
                {
                    ValuesChanged(sender, args);
                }
            }
            catch (Exception)
            {
            }
        }
    }
    /// <summary>
    /// Key and result of the last GetNumbers computation; the key holds range.Clone() rather than
    /// the caller's object.
    /// </summary>
    struct NumberCache
    {
        public RangeD Range;
        public int MaxCount;
        public double[] Number;

        public NumberCache(RangeD range, int maxCount, double[] number)
        {
            Range = range.Clone();
            MaxCount = maxCount;
            Number = number;
        }
    }

    /// <summary>
    /// One complete fit: the area and tick range it was made for, the largest label size and the
    /// positioned labels; the constructor leaves the last two for FitNumbers to fill.
    /// </summary>
    struct NumberSet
    {
        public Rectangle Area;
        public RangeD Range;
        public Size ItemMaxSize;
        public Number[] Number;

        public NumberSet(Rectangle area, RangeD range)
        {
            this.Area = area;
            this.Range = range.Clone();
            this.ItemMaxSize = Size.Empty;
            this.Number = null;
        }
    }

    /// <summary>
    /// One label: its value, text, measured size, and x and y as offsets from the content
    /// rectangle's top-left corner, where OnPaint adds them.
    /// </summary>
    struct Number
    {
        public double Value;
        public string String;
        public Size Size;
        public int x;
        public int y;

        /// <summary>
        /// Formats as [x,y] followed by the quoted text, for example [12,0] "50".
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(50);
            builder.Append('[');
            builder.Append(x);
            builder.Append(',');
            builder.Append(y);
            builder.Append("] \"");
            builder.Append(String);
            builder.Append('\"');
            return builder.ToString();
        }
    }
}
