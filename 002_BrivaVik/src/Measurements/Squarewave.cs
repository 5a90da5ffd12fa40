using System;
using System.Text;
using BrivaVik.Signals;
using BrivaVik.Ranges;

namespace BrivaVik.Measurements
{
    /// <summary>
    /// Provides simple squarewave analysis by finding the two dominant levels in a histogram of the signal.
    /// The histograms are calculated with overlapping bins and the levels are the peaks of the histogram.
    /// This methods has proven useful even with signals with heavy PNR.
    /// Modified 14/5-15 to accept signals as parameter, thus all overloads was removed, the method now returns NaN if nothing is found.
    /// Modified 27/5-15 to change the bincount when there's only one peak in the first histogram, since this could be a situation where
    /// the PNR dominates the peaks with less effect.
    /// </summary>
    public static class SquareWave
    {
        /// <summary>
        /// Automatic method of determining the range, seems to work suprisingly well even with signals with heavy PNR
        /// </summary>
        /// <param name="s">Signal to find the squarewave, use Signal or SignalS. Other types accepted, but they will be converted to SignalS</param>
        /// <returns></returns>
        public static RangeD GetRange(Signal s) 
        {
            // SignalF and SignalD keep their real units, as Histogram.Calculate has overloads for them.
            if(s is SignalS || s is SignalF || s is SignalD)
                return GetRange((Signal1)s);

            return GetRange(SignalS.Convert(s));
        }

        /// <summary>
        /// Automatic method of determining the range, seems to work suprisingly well even with signals with heavy PNR
        /// </summary>
        /// <param name="s">SignalS, SignalF or SignalD, attempts to find the squarewave</param>
        /// <returns></returns>
        public static RangeD GetRange(Signal1 s) 
        {
            // Widens the histogram range by 10% of the signal's span on each side, 20% in all, so
            // the extreme levels don't sit on the outer bins. Example: RangeY [0,5] gives
            // [-0.5,5.5].
            RangeD hr = new RangeD(s.RangeY.Low - s.RangeY.Length * 0.1, s.RangeY.High + s.RangeY.Length * 0.1); // add 20% because we don't want to miss parts

            Signal h0 = Histogram.Calculate(s, hr, 40, Histogram.CalculationModes.OverlappingBins, Histogram.OutputScaling.PercentageOfTotal);
            SignalF sf0;
            sf0 = SignalF.Convert(h0);
            // Exactly two maxima above the 0.25 threshold are taken as the low and high levels of
            // the square wave.
            PointD[] pts = TurningPoints.FindMaxima(sf0, 0.25); // find peaks

            if (pts.Length == 2)
            {
                Signal h1 = Histogram.Calculate(s, hr, 120, Histogram.CalculationModes.OverlappingBins, Histogram.OutputScaling.PercentageOfTotal);
                SignalF sf1;
                sf1 = SignalF.Convert(h1);

                // Each coarse peak is refined on the 120-bin histogram within plus or minus
                // hr.Length/40. Example: hr length 6 gives a window of ±0.15. Intersection keeps
                // the window inside the histogram when a peak is near an edge.
                double low = TurningPoints.FindMaximum(h1, h1.RangeX.Intersection(new RangeD(pts[0].X - hr.Length / 40, pts[0].X + hr.Length / 40))).X;
                double high = TurningPoints.FindMaximum(h1, h1.RangeX.Intersection(new RangeD(pts[1].X - hr.Length / 40, pts[1].X + hr.Length / 40))).X;

                return new RangeD(low, high);
            }
            // Dominance of only one peak, could be PNR, could be lack of precision
            // if there's no clear winner, move on (below)
            else if (pts.Length == 1 && pts[0].Y > 0.5)
            {
                // A single dominant peak (above 0.5) may hide a second level. All maxima are
                // sorted tallest first, with no threshold. The two tallest are accepted only if
                // together they exceed 0.8 and any third maximum is below 0.05.
                var maxima = ArrayTools.Sort(TurningPoints.FindMaxima(sf0), PointD.Comparisons.ByYDescending);

                // There's a possibility of a clear winner ;) continue
                if (maxima.Length >= 2 && (maxima[0].Y + maxima[1].Y) > 0.8)
                {
                    // if we only have 2 maxima and we've reached this point, we can safely return
                    if (maxima.Length == 2)
                        return new RangeD(maxima[0].X, maxima[1].X);
                    else if (maxima[2].Y < 0.05)
                        return new RangeD(maxima[0].X, maxima[1].X);
                }
            }
                
            //- heavy signals seems to get caughjt above, we try more bincounts, since this method is less bias with heavy signals
            Signal h2 = Histogram.Calculate(s, hr, 20, Histogram.CalculationModes.OverlappingBins, Histogram.OutputScaling.PercentageOfTotal);
            // Reached when the 40-bin pass gave no accepted answer. The same tests are repeated on
            // 20 wider bins, which merge noise around each level into one peak.
            SignalF sf2;
            sf2 = SignalF.Convert(h2);
            pts = TurningPoints.FindMaxima(sf2, 0.25); // find peaks

            // Same refinement as the first pass: the coarse peaks are located precisely on a
            // 120-bin histogram.
            if (pts.Length == 2)
            {
                Signal h1 = Histogram.Calculate(s, hr, 120, Histogram.CalculationModes.OverlappingBins, Histogram.OutputScaling.PercentageOfTotal);
                SignalF sf1;
                sf1 = SignalF.Convert(h1);

                double low = TurningPoints.FindMaximum(h1, h1.RangeX.Intersection(new RangeD(pts[0].X - hr.Length / 40, pts[0].X + hr.Length / 40))).X;
                double high = TurningPoints.FindMaximum(h1, h1.RangeX.Intersection(new RangeD(pts[1].X - hr.Length / 40, pts[1].X + hr.Length / 40))).X;

                return new RangeD(low, high);
            }
            else if (pts.Length == 1 && pts[0].Y > 0.5)
            {
                var maxima = ArrayTools.Sort(TurningPoints.FindMaxima(sf2), PointD.Comparisons.ByYDescending);

                // There's a possibility of a clear winner ;) continue
                if (maxima.Length >= 2 && (maxima[0].Y + maxima[1].Y) > 0.8)
                {
                    // if we only have 2 maxima and we've reached this point, we can safely return
                    if (maxima.Length == 2)
                        return new RangeD(maxima[0].X, maxima[1].X);
                    else if (maxima[2].Y < 0.05)
                        return new RangeD(maxima[0].X, maxima[1].X);
                }
            }

            // Neither bin count gave two levels. Callers get RangeD.NaN rather than an exception
            // and must check for it.
            return RangeD.NaN;
        }
    }
}
