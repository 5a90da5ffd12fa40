/*
 * Checks the FFT, window, derivative and filter-chain classes against values worked out by hand
 * from ramps, squares, ones and an 8-cycle sine. Each test builds small arrays or signals, runs
 * one class and compares exact or rounded results, along with the units, offsets and exceptions it
 * expects.
 */
using System;
using System.Linq;
using BrivaVik.Filters;
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;
using BrivaVik.Units;
using Xunit;

namespace BrivaVik.Tests
{
    public class FiltersTests
    {
        // 64 samples, 1 ms apart, of a sine with 8 cycles: it lies in bin 8, at 125 Hz.
        static double[] Sine(int n = 64, int cycles = 8)
        {
            return Enumerable.Range(0, n).Select(i => Math.Sin(2 * Math.PI * cycles * i / n)).ToArray();
        }

        static int MaxIndex(double[] a)
        {
            return Array.IndexOf(a, a.Max());
        }

        [Fact]
        public void SpectraOfASineRiseInItsBin()
        {
            SignalD d = new SignalD(Sine()) { ScaleX = 0.001, UnitX = StaticUnits.Time };
            SignalD spectrumD = FFT.RDFTD(64).Run(d);
            // 64 real samples give 32 spectrum bins.
            Assert.Equal(32, spectrumD.Data.Length);
            Assert.Equal(8, MaxIndex(spectrumD.Data));
            // A unit sine's bin holds N·A/2, here 64·1/2 = 32, so the transform is not normalised.
            Assert.Equal(32.0, spectrumD.Data[8], 6);
            Assert.Same(StaticUnits.Frequency, spectrumD.UnitX);

            float[] samples = Sine().Select(v => (float)v).ToArray();
            float[] magnitudes = FFT.RDFTF(64).Run(samples);
            Assert.Equal(8, MaxIndex(magnitudes.Select(v => (double)v).ToArray()));

            SignalF f = new SignalF(samples) { ScaleX = 0.001, UnitX = StaticUnits.Time };
            SignalF spectrumF = FFT.RDFTF(64).Run(f);
            Assert.Equal(magnitudes, spectrumF.Data);
            Assert.Equal(32.0, spectrumF.Data[8], 3);
            // Bin spacing is 1/(64·0.001 s) = 15.625 Hz, so bin 8 sits at 8·15.625 = 125 Hz.
            Assert.Equal(125.0, spectrumF.ConvertX(8), 3);
            Assert.Same(StaticUnits.Frequency, spectrumF.UnitX);

            ZignalF z = FFT.RDFTF(64).Forward(f);
            Assert.Equal(32, z.Data.Length);
            Assert.Equal(32.0, Math.Sqrt(z.Data[8].Re * z.Data[8].Re + z.Data[8].Im * z.Data[8].Im), 3);
            // Bin 3 carries none of the sine.
            Assert.Equal(0.0, z.Data[3].Re, 3);

            ZD[] forward = FFT.RDFTD(64).Forward(Sine());
            double[] back = FFT.RDFTD(64).Inverse(forward);
            // Forward then inverse without normalisation scales each sample by 64.
            Assert.Equal(64 * Sine()[5], back[5], 6);
            float[] backF = FFT.RDFTF(64).Inverse(forward.Select(c => new ZF((float)c.Re, (float)c.Im)).ToArray());
            Assert.Equal(64 * Sine()[5], backF[5], 3);

            SignalD inverse = FFT.RDFTD(64).Inverse(new ZignalD(forward) { UnitX = StaticUnits.Frequency });
            Assert.Equal(64 * Sine()[5], inverse.Data[5], 6);
            // Inverting a frequency-unit signal brings the X unit back to Time.
            Assert.Same(StaticUnits.Time, inverse.UnitX);
        }

        [Fact]
        public void TransformsRefuseLengthsThatAreNoPowerOfTwo()
        {
            // 100 is not a power of two, and a transform built for 64 also refuses 100 or 32
            // samples.
            Assert.Throws<ArgumentException>(() => FFT.RDFTF(100));
            Assert.Throws<ArgumentException>(() => FFT.RDFTD(64).Forward(new double[100]));
            Assert.Throws<ArgumentException>(() => FFT.RDFTF(64).Run(new float[32]));
        }

        [Fact]
        public void NearestPowerOfTwoAndDecibels()
        {
            Assert.Equal(1024, FFT.GetNearestPow2(1000));
            Assert.Equal(1024, FFT.GetNearestPow2(1024));
            // GetNearestPow2 rounds up; 0 gives 1, and int.MaxValue has no power of two within
            // int, so it throws.
            Assert.Equal(1, FFT.GetNearestPow2(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => FFT.GetNearestPow2(int.MaxValue));

            SignalD s = new SignalD(new double[] { 10, 1, 0.1 });
            // 20·log10(x/ref) with ref 1: 10 gives 20, 1 gives 0, 0.1 gives −20; ToDecibel returns
            // a new signal and leaves s as it was.
            SignalD db = FFT.ToDecibel(s, 1.0);
            Assert.Equal(new double[] { 20, 0, -20 }, db.Data.Select(v => Math.Round(v, 6)));
            Assert.Equal(10, s.Data[0]);

            float[] values = { 20, 2 };
            // ToDecibelI works in place; with ref 2, 20 becomes 20·log10(10) = 20 and 2 becomes 0,
            // and a zero reference is refused.
            FFT.ToDecibelI(values, 2f);
            Assert.Equal(20f, values[0], 4);
            Assert.Equal(0f, values[1], 4);
            Assert.Throws<ArgumentException>(() => FFT.ToDecibelI(values, 0f));
        }

        [Fact]
        public void WindowsWeighArraysAndSignals()
        {
            foreach (WindowTypes type in new[] { WindowTypes.BlackmanHarris, WindowTypes.Hamming, WindowTypes.Hann, WindowTypes.Rectangular })
            {
                double[] ones = Enumerable.Repeat(1.0, 9).ToArray();
                Window.Apply(type, ones);
                // End values of a 9-point window: Blackman-Harris about 0.00006, Hamming 0.08,
                // Hann 0 and Rectangular 1; the centre, index 4, is 1 for all, and each window is
                // symmetric.
                double[] expected = {
                    type == WindowTypes.BlackmanHarris ? 0.00006 : type == WindowTypes.Hamming ? 0.08 : type == WindowTypes.Hann ? 0 : 1,
                    1 };
                Assert.Equal(expected[0], ones[0], 4);
                Assert.Equal(expected[1], ones[4], 4);
                Assert.Equal(ones[1], ones[7], 4);
            }

            SignalF f = new SignalF(Enumerable.Repeat(1f, 9).ToArray());
            Window.Apply(WindowTypes.Hann, f);
            Assert.Equal(0f, f.Data[0], 4);
            Assert.True(f.Data[2] < 1f);

            SignalD d = new SignalD(Enumerable.Repeat(1.0, 9).ToArray());
            Window.Apply(WindowTypes.Hann, (Signal)d);
            // Hann weight 0.5·(1 − cos(2πi/8)): i = 1 gives 0.5·(1 − 0.7071) = 0.1464.
            Assert.Equal(new[] { 0, 0.1464, 0.5, 0.8536, 1, 0.8536, 0.5, 0.1464, 0 }, d.Data.Select(v => Math.Round(v, 4)));

            float[] part = Enumerable.Repeat(1f, 9).ToArray();
            // The window starts at index 4, so index 3 stays 1 and index 4 takes the window's zero
            // end.
            Window.Apply(WindowTypes.Hann, part, 4, 5);
            Assert.Equal(1f, part[3]);
            Assert.Equal(0f, part[4], 4);

            // Integer arrays and SignalS are refused.
            Assert.Throws<NotSupportedException>(() => Window.Apply(WindowTypes.Hann, new int[4]));
            Assert.Throws<NotSupportedException>(() => Window.Apply(WindowTypes.Hann, new SignalS(4)));
        }

        [Fact]
        public void DerivativesAndAChainOfStages()
        {
            // y = 3x with x 0.5 apart.
            double[] ramp = Enumerable.Range(0, 20).Select(i => 1.5 * i).ToArray();
            SignalD d = new SignalD(ramp) { ScaleX = 0.5 };
            SignalD slope = (SignalD)new Diff().Run(d);
            // 1.5 per sample over samples 0.5 apart gives slope 3.
            Assert.Equal(3.0, slope.Data[4], 9);

            SignalS s = new SignalS(new short[] { 0, 2, 4, 6 }) { ScaleX = 0.5, OffsetX = 3 };
            SignalS sSlope = (SignalS)new Diff().Run(s);
            Assert.Equal(3, sSlope.Data.Length);
            // Four samples give three differences; a step of 2 over 0.5 gives 4 in Y units, and
            // OffsetX stays at 3, for SignalI as well.
            Assert.Equal(4.0, sSlope.ConvertY(sSlope.Data[1]), 9);
            Assert.Equal(3.0, sSlope.OffsetX);
            Assert.Equal(3.0, new Diff().Run((Signal)new SignalI(new[] { 0, 2, 4, 6 }) { ScaleX = 0.5, OffsetX = 3 }).OffsetX);

            float[] a = Enumerable.Range(0, 20).Select(i => 2f * i).ToArray();
            float[] derived = Derive.Run(a, 0, a.Length - 1, Derive.Mode.Average, 4);
            Assert.Equal(2f, derived[10], 4);
            // A width of 4 is accepted and 3 refused; the ramp rises 2 per sample.
            Assert.Throws<ArgumentOutOfRangeException>(() => Derive.Run(a, 0, a.Length - 1, Derive.Mode.Average, 3));
            // A part is derived as if it were the whole array.
            float[] longer = Enumerable.Range(0, 40).Select(i => 2f * i).ToArray();
            Assert.Equal(Derive.Run(longer.Skip(10).Take(20).ToArray(), 0, 19, Derive.Mode.Average, 4),
                Derive.Run(longer, 10, 29, Derive.Mode.Average, 4).Skip(10).Take(20));

            SignalF f = new SignalF(a) { ScaleX = 0.5 };
            SignalF filtered = new DeriveFilter(1.0).Run(f);
            // 2 per sample over samples 0.5 apart gives 4.
            Assert.Equal(4.0, filtered.ConvertY(filtered.Data[10]), 4);

            SystemConnector chain = new SystemConnector(new ISystem[] { new Diff(), new Diff() });
            SignalD curvature = chain.Run(new SignalD(Enumerable.Range(0, 10).Select(i => (double)i * i).ToArray()));
            // Two Diff stages in a row take the second difference of i², which is 2.
            Assert.Equal(2.0, curvature.Data[3], 9);

            // SignalB is not handled by Diff.
            Assert.Throws<NotImplementedException>(() => new Diff().Run(new SignalB(4)));
        }
    }
}
