/*
 * Exercises the core BrivaVik libraries through xUnit facts: unit values with SI prefixes and
 * derived-unit algebra, binary save and load, typed ranges with their parsers and type converters,
 * array math on two interchangeable backends, signal measurements (crossings, turning points,
 * square-wave levels, histograms, correlation) and generic arithmetic. Each fact builds its own
 * inputs and checks results against hand-worked numbers, so the expected values also show each
 * API's conventions. The array fact replaces the static ArrayTools implementation for its whole
 * run and restores it in a finally block, because that setting is static and shared across the
 * process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BrivaVik.Measurements;
using BrivaVik.Ranges;
using BrivaVik.Signals;
using BrivaVik.Units;
using Xunit;

namespace BrivaVik.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ValuesWithUnitsParseAndFormatWithPrefixes()
        {
            // Parse on the voltage base returns the Voltage subtype, and the milli prefix scales 3
            // to 0.003.
            Unit mv = StaticUnits.Voltage.Parse("3mV");
            Assert.IsType<Voltage>(mv);
            Assert.Equal(0.003, mv.Value, 12);
            // Default formatting shows two decimals and chooses the prefix from the magnitude. The
            // "0" format on the next line drops the decimals but keeps the prefix.
            Assert.Equal("3.00mV", mv.ToString());
            Assert.Equal("3mV", mv.ToString("0"));
            // The generic SIUnit parser works out the quantity from the symbol, so "2kΩ" yields a
            // Resistance of 2000.
            Assert.Equal(2000.0, StaticUnits.SIUnit.Parse("2kΩ").Value, 9);
            Assert.IsType<Resistance>(StaticUnits.SIUnit.Parse("2kΩ"));
            // Formatting 12345 to three significant digits gives 12.3, with the long prefix name
            // written in place of the k symbol.
            Assert.Equal("12.3kilovolt", StaticUnits.Voltage.ToString(12345, 3, SIUnit.PrefixTypes.Long));

            Unit parsed;
            // TryParse accepts a space between the number and the symbol. For text it cannot read,
            // it returns false rather than throwing.
            Assert.True(StaticUnits.Unit.TryParse("5 s", out parsed));
            Assert.IsType<Time>(parsed);
            Assert.False(StaticUnits.Voltage.TryParse("five volts", out parsed));

            // Bytes use binary prefixes: 2048 is 2 × 1024 and shows as 2kiB. Spaces are stripped
            // because the spacing is not under test.
            Assert.Equal("2kiB", StaticUnits.Byte.ToString(2048.0).Replace(" ", ""));
            Assert.Equal(3072.0, StaticUnits.Byte.Parse("3kiB").Value, 9);
            // The prefix is also accepted with a capital K, giving 4 × 1024 = 4096.
            Unit kib = StaticUnits.Byte.Parse("4 KiB");
            Assert.IsType<Bytes>(kib);
            Assert.Equal(4096.0, kib.Value, 9);
            Assert.Equal("25%", new Percentage(0.25).ToString().Replace(" ", ""));
            // Component-value notation puts the prefix letter where the decimal point goes: 4k7 is
            // 4.7 × 1000 = 4700 and 2u2 is 2.2 × 10⁻⁶. A bare number has no prefix.
            Assert.Equal(4700.0, StaticUnits.ComponentValue.Parse("4k7").Value, 9);
            Assert.Equal(470.0, StaticUnits.ComponentValue.Parse("470").Value, 9);
            Assert.Equal(0.0000022, StaticUnits.ComponentValue.Parse("2u2").Value, 12);
            // Text left over after the digits that follow the prefix letter makes the parse fail
            // with ArgumentException.
            Assert.Throws<ArgumentException>(() => StaticUnits.ComponentValue.Parse("4k7x9"));
            Assert.Equal("7", StaticUnits.Integer.ToString(7.0).Trim());
            Assert.Equal("90CAD", new CAD(90).ToString());
            Assert.IsType<CAD>(StaticUnits.CAD.Parse("90CAD"));
            // The format string carries its own trailing space, so the symbol comes after it and
            // 1.5 becomes "1.50 s".
            Assert.Equal("1.50 s", new FormattedUnit(StaticUnits.Time, "0.00 ", 1.5).ToString());
        }

        [Fact]
        public void UnitArithmeticGivesTheDerivedUnits()
        {
            // Multiplying and dividing typed units returns the derived type statically, so these
            // assignments need no casts: 2 V × 3 A = 6 W and 6 V / 2 A = 3 Ω.
            Power p = new Voltage(2) * new Current(3);
            Assert.Equal(6.0, p.Value);
            Resistance r = new Voltage(6) / new Current(2);
            Assert.Equal(3.0, r.Value);
            // The ~ operator gives the reciprocal in the reciprocal unit, and applying it twice
            // returns the original within rounding. For time, 1 / 0.02 s = 50 Hz.
            Conductance g = ~r;
            Assert.Equal(1 / 3.0, g.Value, 12);
            Assert.Equal(3.0, (~g).Value, 12);
            Frequency f = ~new Time(0.02);
            Assert.Equal(50.0, f.Value, 9);

            // Negation keeps the Power type. Adding a plain double shifts the value in the unit's
            // own terms, so 6 W + 1 = 7 W.
            Assert.Equal(-6.0, (-p).Value);
            Assert.IsType<Power>(-p);
            Unit shifted = p + 1.0;
            Assert.Equal("7.00W", shifted.ToString());
            // 100000 Pa + 1000 = 101000 Pa, which formats as 101kPa once ".00" and spaces are
            // removed.
            Assert.Equal("101kPa", (new Pressure(100000) + 1000.0).ToString().Replace(".00", "").Replace(" ", ""));

            // Explicit casts convert between scales of one quantity: 250000 Pa is 2.5 bar, and 100
            // in Temperature becomes 212 in TemperatureF, since 100 × 9/5 + 32 = 212.
            PressureBar bar = (PressureBar)new Pressure(250000);
            Assert.Equal(2.5, bar.Value, 9);
            PressurePsi psi = (PressurePsi)new Pressure(6894.757);
            Assert.Equal(1.0, psi.Value, 4);
            Assert.Equal(212.0, ((TemperatureF)new Temperature(100)).Value, 9);

            // Create takes numerator and denominator base units and returns one shared instance
            // for equal dimensions, which is why the check is Assert.Same rather than Equal.
            SIUnitBase speed = SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Length }, new SIBaseUnitBase[] { StaticUnits.Time });
            Assert.Same(StaticUnits.Velocity, speed);
            SIUnitBase a = SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Length }, new SIBaseUnitBase[] { StaticUnits.Time, StaticUnits.Time });
            SIUnitBase b = SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Length, StaticUnits.Mass }, new SIBaseUnitBase[] { StaticUnits.Time, StaticUnits.Time });
            // Common factors cancel before the lookup: length·time over time³ reduces to length
            // over time², the same instance as a.
            Assert.Same(a, SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Length, StaticUnits.Time }, new SIBaseUnitBase[] { StaticUnits.Time, StaticUnits.Time, StaticUnits.Time }));
            Assert.NotSame(a, b);
            // When cancelling leaves a single base unit, that base unit itself comes back, not a
            // derived wrapper.
            Assert.Same(StaticUnits.Length, SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Length, StaticUnits.Time }, new SIBaseUnitBase[] { StaticUnits.Time }));
            // Dividing a derived value by a base value still resolves to the named Resistance
            // type.
            Assert.IsType<Resistance>(SIDerivedUnit.Divide((SIDerivedUnit)new Voltage(6), (SIBaseUnit)new Current(2)));
            Assert.Same(StaticUnits.Velocity, SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Length, StaticUnits.Mass }, new SIBaseUnitBase[] { StaticUnits.Mass, StaticUnits.Time }));
            // Mass·length² over current·time³ is recognised as the shared Voltage instance.
            Assert.Same(StaticUnits.Voltage, SIDerivedUnits.Create(new SIBaseUnitBase[] { StaticUnits.Mass, StaticUnits.Length, StaticUnits.Length },
                new SIBaseUnitBase[] { StaticUnits.Current, StaticUnits.Time, StaticUnits.Time, StaticUnits.Time }));

            // Generic derived units add only within one base; scalar arithmetic keeps the unit's own type.
            Assert.Equal(3.0, ((SIDerivedUnit)a.Create(1.0) + (SIDerivedUnit)a.Create(2.0)).Value);
            // a is length/time² while b also carries mass, so adding their values throws.
            Assert.ThrowsAny<Exception>(() => (SIDerivedUnit)a.Create(1.0) + (SIDerivedUnit)b.Create(2.0));
            // Scalar addition on a non-SI scale still returns that scale's type.
            Assert.IsType<TemperatureF>(new TemperatureF(50) + 1.0);

            // Equal derived units built from other arrays, in another order, are found as hash keys.
            SIDerivedUnitBase ms = new SIDerivedUnitBase(new SIBaseUnitBase[] { StaticUnits.Mass, StaticUnits.Length }, new SIBaseUnitBase[] { StaticUnits.Time });
            SIDerivedUnitBase sm = new SIDerivedUnitBase(new SIBaseUnitBase[] { StaticUnits.Length, StaticUnits.Mass }, new SIBaseUnitBase[] { StaticUnits.Time });
            Assert.Contains(sm, new HashSet<SIDerivedUnitBase> { ms });
        }

        [Fact]
        public void UnitsSaveAndLoad()
        {
            // A unit base and then a unit value go into one stream, followed by a stray char, so
            // the third read meets data that is not a unit.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter w = new BinaryWriter(ms);
                StaticUnits.Voltage.Save(w);
                new Current(0.5).Save(w);
                w.Write('x');
                ms.Position = 0;
                BinaryReader r = new BinaryReader(ms);
                // Loading a unit base yields the existing static instance, not a new one.
                Assert.Same(StaticUnits.Voltage, UnitBase.Load(r));
                Unit current = Unit.Load(r);
                Assert.IsType<Current>(current);
                Assert.Equal(0.5, current.Value);
                // The position is recorded before the failing load so the test can confirm the
                // load leaves the stream where it started.
                long at = ms.Position;
                Assert.ThrowsAny<Exception>(() => UnitBase.Load(r));
                Assert.Equal(at, ms.Position);
            }
        }

        [Fact]
        public void TypedRangesAndTheirConverters()
        {
            // Ranges parse from bracketed "[low,high]" text and come back unchanged through
            // ToString.
            RangeD d = RangeD.Parse("[1.5,4]");
            Assert.Equal(new RangeD(1.5, 4), d);
            Assert.True(d.Includes(2.0));
            Assert.True(d.Excludes(5.0));
            // Limit clamps into the range, so 9 becomes the high end, 4.
            Assert.Equal(4.0, d.Limit(9.0));
            Assert.True(d.Intersects(new RangeD(3, 8)));
            Assert.Equal(new RangeD(3, 4), d.Intersection(new RangeD(3, 8)));
            Assert.Equal(new RangeD(1.5, 8), d.Union(new RangeD(3, 8)));
            Assert.Equal(d, RangeD.Parse(d.ToString()));
            // Round maps each double end to a whole number, so [1.5, 4] becomes [2, 4].
            Assert.Equal(new RangeI(2, 4), RangeI.Round(d));

            // Ends given high-first come back equal to RangeS(-3, 7), so their order is normalised
            // before the comparison.
            Assert.Equal(new RangeS(-3, 7), RangeS.Parse(new RangeS(7, -3).ToString()));
            Assert.Equal(new RangeB(2, 9), RangeB.Parse("[2,9]"));
            Assert.Equal(new RangeSB(-2, 9), RangeSB.Parse("[-2,9]"));
            Assert.Equal(new RangeUS(2, 60000), RangeUS.Parse("[2,60000]"));
            // These bounds exceed int (4000000000 and 2⁴⁰), which checks that each type parses at
            // its own width.
            Assert.Equal(new RangeUI(2, 4000000000), RangeUI.Parse("[2,4000000000]"));
            Assert.Equal(new RangeL(-2, 1L << 40), RangeL.Parse("[-2," + (1L << 40) + "]"));
            Assert.Equal(new RangeF(0.5f, 1.5f), RangeF.Parse("[0.5,1.5]"));
            // Nested ranges and ranges sharing one end are ordered by low, then by high.
            Assert.True(new RangeS(1, 5).CompareTo(new RangeS(2, 4)) < 0);
            Assert.True(new RangeS(1, 5).CompareTo(new RangeS(1, 3)) > 0);
            List<RangeF> sorted = new List<RangeF> { new RangeF(1, 3), new RangeF(0, 4), new RangeF(0, 2) };
            sorted.Sort();
            // Ordering by low end and then high end puts (0,2) before (0,4), and both before
            // (1,3), even though (1,3) lies inside (0,4).
            Assert.Equal(new[] { new RangeF(0, 2), new RangeF(0, 4), new RangeF(1, 3) }, sorted);
            // In the unsigned case the low end decides first, so (2,5) sorts after (1,5).
            Assert.True(new RangeI(1, 5).CompareTo(new RangeI(2, 4)) < 0 && new RangeSB(1, 5).CompareTo(new RangeSB(2, 4)) < 0 && new RangeUI(2, 5).CompareTo(new RangeUI(1, 5)) > 0);

            // Through IRange a RangeL meets a RangeD: the result keeps the receiver's type,
            // RangeL, and Low comes back as a double.
            IRange view = new RangeL(0, 10);
            IRange cut = view.Intersection(new RangeD(5, 20));
            Assert.IsType<RangeL>(cut);
            Assert.Equal(5.0, cut.Low);
            Assert.IsType<RangeL>(view.Union(new RangeD(5, 20)));
            Assert.Equal(new RangeUS(3, 7), ((IRange)new RangeUS(3, 7)).Clone());
            // Disjoint ranges have no intersection, and Intersection throws
            // ArgumentOutOfRangeException instead of returning an empty range.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((IRange)new RangeS(0, 1)).Intersection(new RangeD(5, 6)));

            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter w = new BinaryWriter(ms);
                d.Save(w);
                // The two ints written after the saved range are read back as a RangeI with low 9
                // and high -4, which Load is expected to refuse.
                w.Write(9); w.Write(-4);
                ms.Position = 0;
                BinaryReader r = new BinaryReader(ms);
                Assert.Equal(d, RangeD.Load(r));
                Assert.ThrowsAny<Exception>(() => RangeI.Load(r));
            }

            // IntervalD reads bracket kinds: ")" excludes the high end, and "[" includes the low
            // end, even for 0.1, which is not exact in binary.
            Assert.True(new IntervalD("[0,1)").Includes(0.5));
            Assert.False(new IntervalD("[0,1)").Includes(1.0));
            Assert.True(new IntervalD("[0.1,0.3)").Includes(0.1));
            // UnitRange formats both ends with the unit's prefix, so 0.001 V to 0.002 V prints in
            // mV.
            Assert.Equal("[1mV,2mV]", new UnitRange(StaticUnits.Voltage, 0.001, 0.002).ToString().Replace(".00", "").Replace(" ", ""));

            foreach (object range in new object[] { new RangeD(1, 2), new RangeF(1, 2), new RangeL(1, 2), new RangeS(1, 2), new RangeI(1, 2), new RangeB(1, 2), new RangeSB(1, 2), new RangeUI(1, 2) })
            {
                // Each range type needs a converter that can read back its own string form. A
                // plain TypeConverter cannot convert from a string, so this checks that a specific
                // converter is found for each type.
                TypeConverter converter = TypeDescriptor.GetConverter(range.GetType());
                string text = converter.ConvertToString(range);
                Assert.Equal(range, converter.ConvertFromString(text));
            }
        }

        [Fact]
        public void ArrayMathOnBothBackends()
        {
            // The static backend is saved first so the finally block can restore it whatever
            // assertion fails.
            ArrayTools.ArrayToolsImpl original = ArrayTools.Implemetation;
            try
            {
                // Every assertion runs twice, once on a fresh default ArrayToolsImpl and once on
                // the backend installed at the start, so both must meet the same expectations.
                foreach (ArrayTools.ArrayToolsImpl backend in new[] { new ArrayTools.ArrayToolsImpl(), original })
                {
                    ArrayTools.Implemetation = backend;
                    double[] a = { 3, -1, 4, 1, 5 };
                    Assert.Equal(new[] { 4.0, 0, 5, 2, 6 }, ArrayTools.Add(a, 1.0));
                    Assert.Equal(new[] { 6.0, -2, 8, 2, 10 }, ArrayTools.Multiply(a, 2.0));
                    Assert.Equal(-1.0, ArrayTools.Min(a));
                    Assert.Equal(5.0, ArrayTools.Max(a));
                    Assert.Equal(12.0, ArrayTools.Sum(a));
                    Assert.Equal(2.4, ArrayTools.Average(a), 12);
                    Assert.Equal(2.0, ArrayTools.Average(new long[] { 1, 2, 3 }), 12);
                    // Summing two ulong.MaxValue values would overflow a ulong, so getting
                    // ulong.MaxValue back means the sum cannot be kept in that type.
                    Assert.Equal((double)ulong.MaxValue, ArrayTools.Average(new ulong[] { ulong.MaxValue, ulong.MaxValue }), 0);
                    // For {1, 3} the expected 1 is the root mean square of the deviations from the
                    // mean 2 (each ±1), not √((1 + 9)/2).
                    Assert.Equal(1.0, ArrayTools.Rms(new double[] { 1, 3 }), 12);
                    // Sorted, {3, -1, 4, 1, 5} is {-1, 1, 3, 4, 5}, so the middle element, 3, is
                    // the median, and the average is 12 / 5 = 2.4.
                    Assert.Equal(3.0, ArrayTools.Median(a));
                    Assert.Equal(new RangeD(-1, 5), ArrayTools.Range(a));
                    // 100000001.5 needs about ten significant digits, more than a float holds, so
                    // the average has to be computed in double.
                    Assert.Equal(100000001.5, ArrayTools.Average(new uint[] { 100000001, 100000002 }), 6);
                    // Averaging ranges averages all their ends: (1 + 2 + 3 + 4) / 4 = 2.5, which
                    // equals the mean of the midpoints 1.5 and 3.5.
                    Assert.Equal(2.5, ArrayTools.Average(new[] { new RangeSB(1, 2), new RangeSB(3, 4) }), 12);
                    Range<int> generic = ArrayTools.Range<int>(new[] { 3, 1, 2 });
                    Assert.Equal(1, generic.Low);
                    Assert.Equal(3, generic.High);
                    Assert.Equal(new[] { -1.0, 2 }, ArrayTools.InvertI<double>(new[] { 1.0, -2 }));
                    // The Array overload returns an array of the input's element type, here
                    // short[].
                    Assert.Equal(new short[] { -1, 2 }, ArrayTools.InvertI((Array)new short[] { 1, -2 }));
                    ZD[] complexCopy = new ZD[2];
                    ArrayTools.Copy(new[] { new ZD(1, 2), new ZD(3, 4) }, complexCopy);
                    Assert.Equal(new[] { new ZD(1, 2), new ZD(3, 4) }, complexCopy);

                    // Unsigned arrays take their own branch, or are refused where there is none.
                    Assert.Throws<NotSupportedException>(() => ArrayTools.Abs((Array)new byte[] { 200, 5 }));
                    // Unsigned element-wise division truncates, so 100 / 3 = 33.
                    Assert.Equal(new byte[] { 100, 33 }, ArrayTools.Divide((Array)new byte[] { 200, 100 }, (Array)new byte[] { 2, 3 }));
                    Assert.Throws<NotSupportedException>(() => ArrayTools.NormaliseI((Array)new ushort[] { 0, 40000, 20000 }, 0, 100));
                    Assert.Throws<NotImplementedException>(() => ArrayTools.SetValue((Array)new uint[2], 3e9));
                    // Scalars are passed boxed in the array's element type. Results such as
                    // 4000000000, and 2⁶² from 2⁶³, fit only in the unsigned types, so these check
                    // that no signed conversion happens on the way.
                    Assert.Equal(new byte[] { 202, 7 }, ArrayTools.Add((Array)new byte[] { 200, 5 }, (object)(byte)2));
                    Assert.Equal(new ushort[] { 39998 }, ArrayTools.Subtract((Array)new ushort[] { 40000 }, (object)(ushort)2));
                    Assert.Equal(new uint[] { 4000000000 }, ArrayTools.Multiply((Array)new uint[] { 2000000000 }, (object)2u));
                    Assert.Equal(new ulong[] { 1UL << 62 }, ArrayTools.Divide((Array)new ulong[] { 1UL << 63 }, (object)2UL));
                    int[] into = { 90, 91, 92, 93, 94, 95 };
                    // Convert takes the source, source start, destination, destination start and
                    // count. Two values from source index 2 (3 and 4) land at destination index 1,
                    // and the rest of the destination is left as it was.
                    backend.Convert((Array)new[] { 1, 2, 3, 4, 5, 6 }, 2, (Array)into, 1, 2);
                    Assert.Equal(new[] { 90, 3, 4, 93, 94, 95 }, into);
                    short[] widened = new short[3];
                    // Widening sbyte to short copies -2 and 3 from index 1 and leaves the third
                    // slot at its default of 0.
                    backend.Convert((Array)new sbyte[] { 1, -2, 3 }, 1, (Array)widened, 0, 2);
                    Assert.Equal(new short[] { -2, 3, 0 }, widened);

                    sbyte[] bytes = { 1, -2, 3, -4, 5, -6, 7, -8, 9, -10, 11 };
                    short[] wide = new short[14];
                    // Nine values from source index 1 go to destination index 2, leaving two zeros
                    // before them and three after in the 14-slot destination.
                    backend.Convert(bytes, 1, wide, 2, 9);
                    Assert.Equal(new short[] { 0, 0, -2, 3, -4, 5, -6, 7, -8, 9, -10, 0, 0, 0 }, wide);
                    int[] ints = new int[6];
                    backend.Convert(new short[] { 1, -2, 3, -4, 5, -6, 7 }, 2, ints, 1, 5);
                    Assert.Equal(new[] { 0, 3, -4, 5, -6, 7 }, ints);
                    // Into unsigned arrays the values wrap as the casts do.
                    ushort[] fromShort = new ushort[2];
                    uint[] fromSbyte32 = new uint[2], fromShort32 = new uint[2];
                    backend.Convert(new sbyte[] { 1, -1 }, fromSbyte32);
                    backend.Convert(new short[] { 2, -1 }, fromShort);
                    backend.Convert(new short[] { 2, -1 }, fromShort32);
                    Assert.Equal(new uint[] { 1, uint.MaxValue }, fromSbyte32);
                    Assert.Equal(new ushort[] { 2, ushort.MaxValue }, fromShort);
                    Assert.Equal(new uint[] { 2, uint.MaxValue }, fromShort32);

                    double[] copy = new double[5];
                    ArrayTools.Copy(a, copy);
                    Assert.Equal(a, copy);
                    short[] grown = { 1, 2 };
                    // ExtendLeft and ExtendRight take the array by ref because they replace it
                    // with a longer one: {1, 2} gains two 9s before it and one 0 after.
                    ArrayTools.ExtendLeft(ref grown, 2, (short)9);
                    ArrayTools.ExtendRight(ref grown, 1, (short)0);
                    Assert.Equal(new short[] { 9, 9, 1, 2, 0 }, grown);
                    ushort[] us = { 1 };
                    ArrayTools.ExtendLeft(ref us, 1, (ushort)7);
                    Assert.Equal(new ushort[] { 7, 1 }, us);
                    // TruncateLeft drops the first two elements, the two 9s just added.
                    ArrayTools.TruncateLeft(ref grown, 2);
                    Assert.Equal(new short[] { 1, 2, 0 }, grown);
                    // Find returns the index of the matching element, here 2 for 4.0.
                    Assert.Equal(2, ArrayTools.Find(a, 4.0));
                    // Sort works on a clone so a keeps its order, and the comparison delegate
                    // makes the order ascending.
                    Assert.Equal(new[] { -1.0, 1, 3, 4, 5 }, ArrayTools.Sort((double[])a.Clone(), (x, y) => x.CompareTo(y)));

                    // InRange and OutRange return runs of indices whose high end is one past the
                    // last index: the bytes 1 and 2 at indices 1 and 2 give RangeI(1, 3).
                    Assert.Equal(new[] { new RangeI(1, 3) }, ArrayTools.InRange(new byte[] { 9, 1, 2, 9 }, new RangeB(0, 3)));
                    // Both 9s lie outside [0, 3] and form separate runs, (0, 1) and (3, 4). In the
                    // short case below, -5 (below the range) and 7 (above it) sit side by side and
                    // form one run, (2, 4).
                    Assert.Equal(new[] { new RangeI(0, 1), new RangeI(3, 4) }, ArrayTools.OutRange(new double[] { 9, 1, 2, 9 }, new RangeD(0, 3)));
                    Assert.Equal(new[] { new RangeI(2, 4) }, ArrayTools.OutRange(new short[] { 1, 2, -5, 7 }, new RangeS(0, 3)));
                    // The crossing is reported midway between the last sample below and the first above.
                    Assert.Equal(new[] { 2, 5 }, ArrayTools.Crossings(new[] { -1f, 0f, 0f, 0f, 1f, -1f, 2f }, 0f, ArrayTools.CrossingTypes.Positive));
                    // Diff returns successive differences, one fewer than the input: 4 - 1 = 3, 0
                    // - 4 = -4, and so on.
                    Assert.Equal(new[] { 3.0, -4, 5, -3 }, ArrayTools.Diff(new[] { 1.0, 4, 0, 5, 2 }));

                    int[] order = { 0, 1, 2, 3, 4, 5, 6, 7 };
                    int[] reversed = new int[8];
                    // For 8 elements, Rearrange gives bit-reversed index order: slot 1 (001)
                    // receives element 4 (100), and slot 3 (011) receives element 6 (110).
                    backend.Rearrange(order, reversed, 8);
                    Assert.Equal(new[] { 0, 4, 2, 6, 1, 5, 3, 7 }, reversed);
                    // Passing the same array as source and destination is allowed and gives the
                    // same permutation in place.
                    backend.Rearrange((Array)order, order, 8);
                    Assert.Equal(new[] { 0, 4, 2, 6, 1, 5, 3, 7 }, order);
                    int[] copied = new int[8];
                    // Bit reversal is its own inverse, so applying it again restores 0 to 7, and
                    // the source array is left unchanged.
                    backend.Rearrange((Array)reversed, copied, 8);
                    Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, copied);
                    Assert.Equal(new[] { 0, 4, 2, 6, 1, 5, 3, 7 }, reversed);
                    // ArrayTools.ToString writes the elements in square brackets separated by
                    // commas. Spaces are stripped before the comparison.
                    Assert.Equal("[1,2,3]", ArrayTools.ToString(new[] { 1, 2, 3 }).Replace(" ", ""));
                }
            }
            finally
            {
                ArrayTools.Implemetation = original;
            }
        }

        [Fact]
        public void MeasurementsFindCrossingsPeaksRangesAndCorrelations()
        {
            // The asserts below show the generated wave peaking at 2 at X 0.25, falling through
            // zero near 0.5 and bottoming out at 0.75, one cycle across its X range.
            SignalD sine = SignalD.Generate(StandardSignalTypes.SineWave, 2.0, 1.0, 100);
            // Only the falling zero crossing counts, and its position is checked to one decimal
            // place.
            double[] crossings = Crossings.Find((Signal)sine, 0.0, CrossingTypes.Negative);
            Assert.Single(crossings);
            Assert.Equal(0.5, crossings[0], 1);

            PointD max = TurningPoints.FindMaximum(sine);
            Assert.Equal(0.25, max.X, 9);
            Assert.Equal(2.0, max.Y, 9);
            PointD min = TurningPoints.FindMinimum(sine, sine.RangeX);
            Assert.Equal(0.75, min.X, 9);
            // A signal with no X scaling uses sample indices as X: the maximum, 9, is at index 1
            // and the minimum, 1, at index 2.
            Signal bytes = new SignalB(new byte[] { 4, 9, 1, 7 });
            Assert.Equal(new PointD(1, 9), TurningPoints.FindMaximum(bytes));
            Assert.Equal(new PointD(2, 1), TurningPoints.FindMinimum(bytes));
            RangeS[] spans = { new RangeS(0, 3), new RangeS(-5, 1), new RangeS(2, 9) };
            short low; int at;
            // Over ranges, FindMinimum reports the lowest low end (-5, from the second range) and
            // FindMaximum the highest high end (9, at index 2).
            TurningPoints.FindMinimum(spans, out low, out at);
            Assert.Equal(-5, low);
            IRange<short>[] view = spans.Select(s => (IRange<short>)s).ToArray();
            short high;
            TurningPoints.FindMaximum<short>(view, out high, out at);
            Assert.Equal(9, high);
            Assert.Equal(2, at);

            // Peaks and troughs through Signal, after a one-sample trough and before the last sample.
            double[] bumps = { 0, 2, 1, 3, 2, 1, 0 };
            // at3 places sample i at X = 3 + 0.25·i, so an expected peak X maps back to an index
            // by (x - 3) × 4.
            Func<Signal, Signal> at3 = one => { one.OffsetX = 3; one.ScaleX = 0.25; return one; };
            double[] late = { 1, 2, 1, 0, 1, 3, 2 };
            foreach (double[] wave in new[] { bumps, late })
                foreach (Signal s in new Signal[] { new SignalD(wave), new SignalF(wave.Select(v => (float)v).ToArray()), new SignalS(wave.Select(v => (short)v).ToArray()),
                    new SignalI(wave.Select(v => (int)v).ToArray()), new SignalB(wave.Select(v => (byte)v).ToArray()),
                    new SignalSB(wave.Select(v => (sbyte)v).ToArray()), new SignalUS(wave.Select(v => (ushort)v).ToArray()) })
                {
                    at3(s);
                    // The peaks of bumps are at indices 1 and 3, and those of late at indices 1
                    // and 5.
                    double[] peaks = wave == bumps ? new[] { 3.25, 3.75 } : new[] { 3.25, 4.25 };
                    Assert.Equal(peaks.Select(x => new PointD(x, wave[(int)((x - 3) * 4)])), TurningPoints.FindMaxima(s));
                    // Passing the full X range, a window from 3.0 to 4.5 that covers every sample,
                    // or a threshold of minus infinity must give the same result.
                    Assert.Equal(TurningPoints.FindMaxima(s), TurningPoints.FindMaxima(s, s.RangeX));
                    Assert.Equal(TurningPoints.FindMaxima(s), TurningPoints.FindMaxima(s, 3.0, 4.5));
                    Assert.Equal(peaks, TurningPoints.FindMaximaX(s));
                    Assert.Equal(peaks, TurningPoints.FindMaximaX(s, double.NegativeInfinity));
                    if (s is SignalF)
                        Assert.Equal(TurningPoints.FindMaxima(s), TurningPoints.FindMaxima((SignalF)s));
                    if (wave == bumps)
                        Assert.Equal(new[] { new PointD(3.5, 1) }, TurningPoints.FindMinima(s));
                }
            // On a bare float array the maxima come back as indices, not X values.
            Assert.Equal(new[] { 1, 3 }, TurningPoints.FindMaximaX(bumps.Select(v => (float)v).ToArray()));
            Assert.Equal(new[] { 1, 5 }, TurningPoints.FindMaximaX(late.Select(v => (float)v).ToArray()));
            foreach (double[] wave in new[] { bumps, late })
                foreach (TurningPoint[] turns in new[] { TurningPoints.FindMinAndMax((SignalF)at3(new SignalF(wave.Select(v => (float)v).ToArray()))),
                    TurningPoints.FindMinAndMax((SignalD)at3(new SignalD(wave))) })
                    Assert.Equal(wave == bumps ? new[] { 2.0, 1, 3 } : new[] { 2.0, 0, 3 }, turns.Select(t => t.Y));
            // With ScaleY 0.5 the samples read as Y values 0, 2, 1, 0, 1, 3, 2, 1, 0. A threshold
            // of 2.5 keeps only the peak 3 at index 5 (X 4.25). The raw 4 at index 1 would have
            // passed, which shows the threshold is applied in Y units.
            SignalS halves = (SignalS)at3(new SignalS(new short[] { 0, 4, 2, 0, 2, 6, 4, 2, 0 }) { ScaleY = 0.5 });
            Assert.Equal(new[] { 4.25f }, TurningPoints.FindMaxima(halves, 2.5).Select(p => p.X));
            Assert.Equal(new[] { 4.25 }, TurningPoints.FindMaximaX(halves, 2.5));

            // A SignalS band is as wide whatever its Y offset.
            SignalS band = (SignalS)at3(new SignalS(new short[] { -6, -1, -3, -1, -6, 2 }) { ScaleY = 0.5, OffsetY = 1 });
            Assert.Equal(new[] { 3.25, 4.25 }, Crossings.Find(band, 0, 1, CrossingTypes.Positive));
            Assert.Equal(new[] { 3.25, 4.25 }, Crossings.Find(band, 0, 1, 0, CrossingTypes.Positive));

            // The samples inside [4, 8] are 5 and 6 at indices 1 and 2, and 7 at index 4: two
            // runs, the first starting at X 1.
            RangeD[] inside = RangeFinder.InRange(new SignalD(new[] { 0.0, 5, 6, 0, 7 }), new RangeD(4, 8));
            Assert.Equal(2, inside.Length);
            Assert.Equal(1.0, inside[0].Low, 9);

            short[] square = Enumerable.Range(0, 200).Select(i => (short)((i / 20) % 2 == 0 ? 100 : 1000)).ToArray();
            // Alternating runs of 20 samples at 100 and 1000 must give levels near those values,
            // within 50 either way.
            RangeD levels = SquareWave.GetRange(new SignalS(square));
            Assert.InRange(levels.Low, 50, 150);
            Assert.InRange(levels.High, 950, 1050);
            // Square waves of every type come out at their levels, whatever the offsets and units.
            short[] square16 = Enumerable.Range(0, 200).Select(i => (short)((i / 20) % 2 == 0 ? 2000 : 10000)).ToArray();
            // Each tuple holds a signal and its expected low and high levels in Y units. For the
            // scaled shorts, 2000 × 0.5 + 1000 = 2000 and 10000 × 0.5 + 1000 = 6000.
            foreach (Tuple<Signal, double, double> wave in new[] { Tuple.Create((Signal)new SignalS(square16) { ScaleY = 0.5, OffsetY = 1000, OffsetX = 3 }, 2000.0, 6000.0),
                Tuple.Create((Signal)new SignalD(square16.Select(v => v / 10.0).ToArray()), 200.0, 1000.0),
                Tuple.Create((Signal)new SignalF(square16.Select(v => v / 1e7f).ToArray()), 0.0002, 0.001) })
            {
                RangeD found = SquareWave.GetRange(wave.Item1);
                // The tolerance is a twentieth of the gap between levels, for example (6000 -
                // 2000) / 20 = 200.
                double tolerance = (wave.Item3 - wave.Item2) / 20;
                Assert.InRange(found.Low, wave.Item2 - tolerance, wave.Item2 + tolerance);
                Assert.InRange(found.High, wave.Item3 - tolerance, wave.Item3 + tolerance);
            }
            // With an explicit range, the histogram's X axis starts at the range's low end, -4,
            // whatever the signal's Y scale and offset.
            Assert.Equal(-4.0, Histogram.Calculate(new SignalS(new short[] { 1 }) { ScaleY = 0.5, OffsetY = 1000 }, new RangeD(-4, 4), 2, Histogram.CalculationModes.Normal).OffsetX, 9);
            // Without a range, a SignalS histogram starts at the Y value of the lowest short,
            // short.MinValue × 0.5 + 1, and the signal's X offset plays no part.
            Assert.Equal(new SignalS(new short[] { 1 }) { ScaleY = 0.5, OffsetY = 1 }.ConvertY(short.MinValue),
                Histogram.Calculate(new SignalS(new short[] { 1 }) { ScaleY = 0.5, OffsetY = 1, OffsetX = 7 }).OffsetX, 9);

            SignalF pulse = new SignalF(new[] { 0f, 1f, 2f, 0f, 0f, 0f, 0f, 0f });
            // For {0, 1, 2, 0, …}, lag 0 is 1·1 + 2·2 = 5 and lag 1 is 1·2 = 2. All further lags
            // are zero.
            SignalF auto = Correlation.AutoCorrelation(pulse);
            Assert.Equal(new[] { 5f, 2f, 0f, 0f, 0f }, auto.Data);
            // Each output is a sliding dot product of the two-element array along the second
            // array: 1·0 + 2·2 = 4, 1·2 + 2·3 = 8 and 1·3 + 2·4 = 11.
            Assert.Equal(new[] { 4f, 8f, 11f }, Correlation.CrossCorrelation(new[] { 1f, 2f }, new[] { 0f, 2f, 3f, 4f }, 2));

            // Hysteresis: a rise counts once the signal has been below -0.2, and rises at least 3 s apart.
            double[] noisy = { -1, 0.1, -0.1, 1, -0.1, 0.1, -1, -1, 1, 1 };
            // Rises at X 1 and 8 are reported. Those at 3 and 5 start from -0.1, which is not
            // below -0.2, while 8 is more than 3 after 1.
            foreach (Signal s in new Signal[] { new SignalD(noisy), new SignalF(noisy.Select(v => (float)v).ToArray()) })
                Assert.Equal(new[] { 1.0, 8.0 }, Crossings.Find(s, 0.0, 3.0, 0.2, CrossingTypes.Positive));

            // 0.1 and 0.2 fall in the lower half of [0, 1], and the other three values in the
            // upper half.
            Signal h = Histogram.Calculate(new SignalD(new[] { 0.1, 0.2, 0.6, 0.7, 0.8 }), new RangeD(0, 1), 2, Histogram.CalculationModes.Normal);
            Assert.Equal(new[] { 2.0, 3.0 }, Enumerable.Range(0, 2).Select(i => ((Signal1)h).GetValue(i)));
            // Ten values at the bin centres 0.05 to 0.95 put one in each of ten bins, and ScaleX
            // equals the bin width, 1 / 10.
            Signal tenths = Histogram.Calculate(new SignalF(Enumerable.Range(0, 10).Select(i => 0.05f + i / 10f).ToArray()), new RangeD(0, 1), 10, Histogram.CalculationModes.Normal);
            Assert.Equal(Enumerable.Repeat(1.0, 10), Enumerable.Range(0, 10).Select(i => ((Signal1)tenths).GetValue(i)));
            Assert.Equal(0.1, tenths.ScaleX, 6);
            // Over [0, 100] in four bins of 25, 0 goes to bin 0, 50 to bin 2, and 100, the top
            // edge, into the last bin rather than past it.
            Signal wide = Histogram.Calculate(new SignalD(new[] { 0.0, 50, 100 }), new RangeD(0, 100), 4, Histogram.CalculationModes.Normal);
            Assert.Equal(new[] { 1.0, 0, 1, 1 }, Enumerable.Range(0, 4).Select(i => ((Signal1)wide).GetValue(i)));
            // Overlapping slots lie on a half-bin grid over the range, in any unit.
            Signal ones = Histogram.Calculate(new SignalS(Enumerable.Repeat((short)1, 10).ToArray()), new RangeD(-2, 2), 4, Histogram.CalculationModes.OverlappingBins);
            // Ten samples of 1 over [-2, 2] fill exactly two overlapping slots, whose X positions
            // bracket 1.0.
            double[] filled = Enumerable.Range(0, ones.Length).Where(i => ((Signal1)ones).GetValue(i) > 0).Select(i => ones.OffsetX + i * ones.ScaleX).ToArray();
            Assert.Equal(2, filled.Length);
            Assert.InRange(1.0, filled[0], filled[1]);
            Assert.InRange(ones.RangeX.High, 2, 3);
            double[] quarters = { 0, 0.25, 0.5, 0.75, 1 };
            foreach (Signal s in new Signal[] { new SignalD(quarters), new SignalF(quarters.Select(v => (float)v).ToArray()) })
            {
                // Quarter steps over [0, 1] in two bins give five slots, the first holding 1 and
                // each of the rest 2. Scaling both the signal and the range by 10 must give the
                // same counts, and the last slot sits at X 1.
                Signal unit = Histogram.Calculate(s, new RangeD(0, 1), 2, Histogram.CalculationModes.OverlappingBins);
                Signal tens = Histogram.Calculate(s * 10, new RangeD(0, 10), 2, Histogram.CalculationModes.OverlappingBins);
                Assert.Equal(new[] { 1.0, 2, 2, 2, 2 }, Enumerable.Range(0, unit.Length).Select(i => ((Signal1)unit).GetValue(i)));
                Assert.Equal(new[] { 1.0, 2, 2, 2, 2 }, Enumerable.Range(0, tens.Length).Select(i => ((Signal1)tens).GetValue(i)));
                Assert.Equal(1.0, unit.RangeX.High, 9);
            }
        }

        [Fact]
        public void GenericArithmeticAndComplexValues()
        {
            // Calculator.Create returns arithmetic for a primitive type and throws
            // NotSupportedException for decimal.
            ICalculator<short> c = Calculator.Create<short>();
            Assert.Equal((short)7, c.Add(3, 4));
            Assert.Equal(2.5, Calculator.Create<double>().Divide(5, 2));
            Assert.Throws<NotSupportedException>(() => Calculator.Create<decimal>());
            // Number<T> converts implicitly from T and back to it, and explicitly from double, as
            // the float round trip shows.
            Number<int> n = 6;
            Assert.Equal(6.0, (double)n);
            Number<float> half = (Number<float>)1.5;
            float back = half;
            Assert.Equal(1.5f, back);

            ZD z = new ZD(3, 4) * new ZD(0, 1);
            Assert.Equal(new ZD(-4, 3), z);
            Assert.Equal(5.0, ArrayTools.Magnitude(new[] { new ZD(3, 4) })[0], 12);
            // Converting ZD to ZF and back keeps 1.5 and -2, both of which are exact in float.
            ZF f = (ZF)new ZD(1.5, -2);
            Assert.Equal(-2f, f.Im);
            Assert.Equal(new ZD(1.5, -2), (ZD)f);
            Assert.Equal("1-2i", new ZF(1, -2).ToString());
            // ZF and ZD print the same text for equal parts.
            Assert.Equal(new ZD(1, -2).ToString(), new ZF(1, -2).ToString());
            Number<ZD> z34 = new ZD(3, 4), z43 = new ZD(4, 3);
            // Number<ZD> equality compares the wrapped values: (3, 4) and (4, 3) differ, while a
            // separately built ZD(3, 4), converted on the right side of ==, matches.
            Assert.False(z34 == z43);
            Assert.False(z34.Equals(z43));
            Assert.True(z34 == new ZD(3, 4));
        }
    }
}
