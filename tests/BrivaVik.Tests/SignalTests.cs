/*
 * Runs the signal library through xUnit from end to end. The tests build signals of every sample
 * type and put them through saving and loading, CSV, TSV and MAT-file import, arithmetic,
 * reshaping, resampling, type conversion, drawing and binary serialization. Each result is
 * compared as doubles read back through GetValue. Each test instance gets its own scratch folder
 * under the temp path: the constructor creates it and Dispose deletes it, so files written by one
 * test never meet another's. TypedSignals and Ramps supply one signal per sample type, and Values,
 * Reals and AssertNear turn any one-dimensional signal into arrays that can be compared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BrivaVik.Ranges;
using BrivaVik.Signals;
using BrivaVik.Units;
using Xunit;

namespace BrivaVik.Tests
{
    /// <summary>
    /// xUnit creates a new instance of the class for each Fact and calls Dispose after it, so every
    /// test starts with an empty folder of its own and leaves nothing behind.
    /// </summary>
    public class SignalTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format is 32 hex digits without dashes, which makes the folder name
        /// unique for each instance even when test classes run in parallel.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "brivavik-" + Guid.NewGuid().ToString("N"));

        public SignalTests() { Directory.CreateDirectory(dir); }
        /// <summary>
        /// The recursive delete also removes every file a test wrote. It runs even after a failed
        /// assertion, because xUnit disposes the instance either way.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }
        string PathOf(string name) { return Path.Combine(dir, name); }

        /// <summary>
        /// Holds one three-sample signal of each integer and floating type, with values near the
        /// edges of their types (250 in a byte, 60000 in a ushort, 4000000000 in a uint, 1 &lt;&lt;
        /// 40 in a long, ulong.MaxValue), so a round trip that narrowed or wrapped a value would
        /// show. Later code picks entries by position: index 2 is SignalS, 6 is SignalL and 9 is
        /// SignalD.
        /// </summary>
        static Signal1[] TypedSignals()
        {
            return new Signal1[] {
                new SignalSB(new sbyte[] { -3, 1, 7 }), new SignalB(new byte[] { 1, 2, 250 }),
                new SignalS(new short[] { -300, 5, 1200 }), new SignalUS(new ushort[] { 3, 60000, 9 }),
                new SignalI(new[] { -70000, 2, 3 }), new SignalUI(new uint[] { 1, 4000000000, 3 }),
                new SignalL(new long[] { -5, 1L << 40, 3 }), new SignalUL(new ulong[] { 1, 2, ulong.MaxValue }),
                new SignalF(new[] { 1.5f, -2.25f, 3f }), new SignalD(new[] { 0.125, -1e10, 42.0 }) };
        }

        /// <summary>
        /// Boxes each sample as returned by GetValue, so signals of different sample types can be
        /// compared element by element with Assert.Equal on object arrays.
        /// </summary>
        static object[] Values(Signal1 s)
        {
            return Enumerable.Range(0, s.Length).Select(i => (object)s.GetValue(i)).ToArray();
        }

        /// <summary>
        /// Cast&lt;double&gt; unboxes, so this works only because GetValue hands back boxed
        /// doubles; a boxed int would throw InvalidCastException. Those doubles already include
        /// ScaleY and OffsetY, as the 11.5 read back further down shows.
        /// </summary>
        static double[] Reals(Signal s)
        {
            return Values((Signal1)s).Cast<double>().ToArray();
        }

        /// <summary>
        /// Checks the lengths first, then each index against an absolute tolerance. A tolerance of
        /// 0 demands exact equality. The failure message names the signal type, the index and both
        /// values.
        /// </summary>
        static void AssertNear(double[] expected, Signal actual, double tolerance)
        {
            double[] values = Reals(actual);
            Assert.Equal(expected.Length, values.Length);
            for (int i = 0; i < values.Length; i++)
                Assert.True(Math.Abs(expected[i] - values[i]) <= tolerance, actual.GetType().Name + "[" + i + "] = " + values[i] + ", not " + expected[i]);
        }

        /// <summary>
        /// For every sample type, X placement, units and text are set before a save and load. The
        /// loaded signal must be of the same runtime type with identical values and scales.
        /// </summary>
        [Fact]
        public void SignalFilesKeepDataScalesUnitsAndText()
        {
            foreach (Signal1 s in TypedSignals())
            {
                s.OffsetX = 2.5;
                s.ScaleX = 0.001;
                s.UnitX = StaticUnits.Time;
                s.UnitY = StaticUnits.Voltage;
                s.Text = "channel " + s.GetType().Name;
                string file = PathOf(s.GetType().Name + ".Signal");
                Signal.Save(file, s);
                Signal back = Signal.LoadOne(file);
                Assert.IsType(s.GetType(), back);
                Assert.Equal(Values(s), Values((Signal1)back));
                Assert.Equal(2.5, back.OffsetX);
                Assert.Equal(0.001, back.ScaleX);
                Assert.Equal(s.ScaleY, back.ScaleY);
                Assert.Equal(s.OffsetY, back.OffsetY);
                // Assert.Same requires the loaded units to be the shared StaticUnits instances
                // themselves, not equal copies.
                Assert.Same(StaticUnits.Time, back.UnitX);
                Assert.Same(StaticUnits.Voltage, back.UnitY);
                Assert.Equal(s.Text, back.Text);
                // Activator.CreateInstance needs a public parameterless constructor on every
                // signal type. Saving the empty signal under the same file name also checks that
                // an overwrite replaces the earlier, longer content.
                Signal.Save(file, (Signal1)Activator.CreateInstance(s.GetType()));
                Assert.Equal(0, ((Signal1)Signal.LoadOne(file)).Length);
            }

            // Raw sample 3 with ScaleY 0.5 and OffsetY 10 reads back as 3 × 0.5 + 10 = 11.5, so
            // the stored Y scale and offset are applied again after loading. The instance Save
            // writes a file that the static LoadOne reads.
            SignalS scaled = new SignalS(new short[] { 1, 2, 3 }) { ScaleY = 0.5, OffsetY = 10 };
            scaled.Save(PathOf("scaled.Signal"));
            Assert.Equal(11.5, ((SignalS)Signal.LoadOne(PathOf("scaled.Signal"))).GetValue(2), 9);

            // A multi-signal file keeps the order of types. Index 6, the SignalL holding 1 << 40,
            // must keep its values.
            List<Signal1> several = TypedSignals().ToList();
            Signal.Save(PathOf("all.Signals"), several);
            Signal[] all = Signal.Load(PathOf("all.Signals"));
            Assert.Equal(several.Select(s => s.GetType()), all.Select(s => s.GetType()));
            Assert.Equal(Values(several[6]), Values((Signal1)all[6]));

            // A null entry in the list comes back as a null slot at the same position, and the
            // signal after it still loads at index 2.
            Signal.Save(PathOf("gap.Signals"), new List<Signal1> { several[2], null, several[9] });
            Signal[] gap = Signal.Load(PathOf("gap.Signals"));
            Assert.Null(gap[1]);
            Assert.Equal(Values(several[9]), Values((Signal1)gap[2]));
        }

        [Fact]
        public void XmlDescribedSignalReadsItsDataFromTheStream()
        {
            // The XML names both axes, the length and one uncompressed data chunk at file offset 0
            // measured from the start. The stream supplies only the raw samples.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml("<signal version='1.0'><text>probe</text>" +
                "<axis><name>x</name><offset>2</offset><scale>0.5</scale></axis>" +
                "<axis><name>y</name><offset>0</offset><scale>1</scale></axis><length>3</length>" +
                "<data type='double'><chunk><fileoffset origin='begin'>0</fileoffset>" +
                "<compression>none</compression><dataoffset>0</dataoffset></chunk></data></signal>");
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            // BinaryWriter writes each double as 8 little-endian bytes. The stream position is
            // left at the end; the chunk's fileoffset with origin 'begin' is what lets Load find
            // the samples from byte 0.
            foreach (double v in new[] { 1.5, -2.0, 8.0 }) w.Write(v);
            SignalD s = new SignalD();
            s.Load(doc.DocumentElement, stream);
            Assert.Equal(new[] { 1.5, -2.0, 8.0 }, s.Data);
            Assert.Equal(2.0, s.OffsetX);
            Assert.Equal(0.5, s.ScaleX);
            Assert.Equal("probe", s.Text);
        }

        [Fact]
        public void LoadingRefusesAFileOfAnotherKind()
        {
            // The bytes are not a file this library wrote. LoadOne must throw, and any exception
            // type satisfies ThrowsAny.
            File.WriteAllBytes(PathOf("bad.Signal"), new byte[] { 3, (byte)'F', (byte)'o', (byte)'o', 1, 0 });
            Assert.ThrowsAny<Exception>(() => Signal.LoadOne(PathOf("bad.Signal")));
        }

        [Fact]
        public void TextExportAndImport()
        {
            // The two signals share X scale, offset and unit but differ in Y unit, so the CSV must
            // carry a separate Y unit per column. Units must come back as the same StaticUnits
            // objects.
            SignalD a = new SignalD(new[] { 1.0, 2.0, 4.0, 8.0 }) { ScaleX = 0.5, OffsetX = 0.5, UnitX = StaticUnits.Time, UnitY = StaticUnits.Voltage };
            SignalD b = new SignalD(new[] { -1.0, 0.0, 1.0, 0.5 }) { ScaleX = 0.5, OffsetX = 0.5, UnitX = StaticUnits.Time, UnitY = StaticUnits.Current };
            SignalExport.ToCSV(PathOf("two.csv"), a, b);
            Signal[] back = SignalImport.FromCSV(PathOf("two.csv"));
            Assert.Equal(2, back.Length);
            Assert.Equal(a.Data, ((SignalD)back[0]).Data);
            Assert.Equal(b.Data, ((SignalD)back[1]).Data);
            Assert.Equal(0.5, back[0].ScaleX, 9);
            Assert.Equal(0.5, back[1].OffsetX, 9);
            Assert.Same(StaticUnits.Time, back[0].UnitX);
            Assert.Same(StaticUnits.Current, back[1].UnitY);

            // Under a culture that writes a decimal comma, the file still reads back.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The de-DE culture formats 0.5 as "0,5". The file written and read under it must
            // still yield ScaleX 0.5. The finally block restores the thread's culture so later
            // tests on the same thread are unaffected.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                SignalExport.ToCSV(PathOf("comma.csv"), a);
                Assert.Equal(0.5, SignalImport.FromCSV(PathOf("comma.csv"))[0].ScaleX, 9);
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

            // Writes one SignalS with the names t and u. After blank lines are dropped, the last
            // line holds a tab and exactly four lines start with a digit, one per sample, so no
            // other line may start with a digit.
            SignalExport.ToTSV(PathOf("one.tsv"), "t", "u", new SignalS(new short[] { 1, 2, 3, 4 }));
            string[] lines = File.ReadAllLines(PathOf("one.tsv")).Where(l => l != "").ToArray();
            Assert.Contains('\t', lines.Last());
            Assert.Equal(4, lines.Count(l => char.IsDigit(l[0])));
        }

        [Fact]
        public void Matlab4FileGivesOneSignalPerChannel()
        {
            string file = PathOf("scope.mat");
            // The using block closes the file before FromMatlab4 opens it.
            using (BinaryWriter w = new BinaryWriter(File.Create(file)))
            {
                // type 0: little endian doubles, full matrix; name with its terminating NUL.
                Action<string, double[]> matrix = (name, values) =>
                {
                    // Each matrix header is five int32 values: type 0, rows equal to the value
                    // count, one column, 0, and the name length counted with its NUL.
                    w.Write(0); w.Write(values.Length); w.Write(1); w.Write(0); w.Write(name.Length + 1);
                    // BinaryWriter.Write(char[]) encodes with UTF-8 by default, so these ASCII
                    // names take one byte per character and match the length written before them.
                    w.Write((name + "\0").ToCharArray());
                    foreach (double v in values) w.Write(v);
                };
                matrix("Ay", new[] { 1.0, 2.0, 3.0 });
                matrix("By", new[] { -1.0, -2.0, -3.0 });
                matrix("Astart", new[] { 0.25 });
                matrix("Ainterval", new[] { 0.001 });
            }
            // The four matrices must yield two signals. Ay and By become channels, while Astart
            // and Ainterval give channel A its OffsetX 0.25 and ScaleX 0.001. Channel B has no
            // matching pair, so its ScaleX is NaN.
            Signal[] signals = SignalImport.FromMatlab4(file);
            Assert.Equal(2, signals.Length);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, ((SignalD)signals[0]).Data);
            Assert.Equal("Channel A", signals[0].Text);
            Assert.Equal(0.25, signals[0].OffsetX);
            Assert.Equal(0.001, signals[0].ScaleX);
            Assert.True(double.IsNaN(signals[1].ScaleX));
        }

        [Fact]
        public void ArithmeticAndReshaping()
        {
            SignalD d = new SignalD(new[] { 1.0, 2.0, 3.0, 4.0 });
            // The + and * operators on Signal return new signals. The unchanged d that follows
            // shows that neither operator writes into its operand.
            SignalD sum = (SignalD)((Signal)d + (Signal)new SignalD(new[] { 1.0, 1.0, 1.0, 1.0 }));
            Assert.Equal(new[] { 2.0, 3.0, 4.0, 5.0 }, sum.Data);
            Assert.Equal(new[] { 2.0, 4.0, 6.0, 8.0 }, ((SignalD)((Signal)d * 2.0)).Data);
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, d.Data);

            // Copies of a signal made from an array, and in-place sums, keep RangeY current.
            SignalD odd = new SignalD(new[] { 10.0, 30, 50, 70, 90 });
            // The clone keeps RangeY 10..90. Unary minus gives -90..-10 and SignalF × 2 gives
            // 20..180, so the derived range follows new data instead of being copied from the
            // source.
            Assert.Equal(new RangeD(10, 90), odd.Clone().RangeY);
            Assert.Equal(new RangeD(-90, -10), (-odd).RangeY);
            Assert.Equal(new RangeD(20, 180), (new SignalF(new[] { 10f, 30, 50, 70, 90 }) * 2f).RangeY);
            // Converting the negated doubles to SignalS only needs to come within 0.01 of
            // -10..-90, leaving room for the quantization of a 16-bit target.
            AssertNear(new[] { -10.0, -30, -50, -70, -90 }, new SignalS(-new SignalD(new[] { 10.0, 30, 50, 70, 90 })), 0.01);
            SignalS s16 = new SignalS(new short[] { 10, 30, 50, 70, 90 });
            SignalI s32 = new SignalI(new[] { 10, 30, 50, 70, 90 });
            SignalUS u16 = new SignalUS(new ushort[] { 10, 30, 50, 70, 90 });
            SignalL s64 = new SignalL(new long[] { 10, 30, 50, 70, 90 });
            foreach (Signal one in new Signal[] { s16, s32, u16, s64 })
                Assert.Equal(new RangeD(10, 90), one.RangeY);
            // Adding each signal to itself in place doubles 10..90 to 20..180, and RangeY must
            // report that at once. SignalL is left out of Add but joins the Subtract check, which
            // brings all four to 0..0.
            s16.Add(s16); s32.Add(s32); u16.Add(u16);
            foreach (Signal one in new Signal[] { s16, s32, u16 })
                Assert.Equal(new RangeD(20, 180), one.RangeY);
            s16.Subtract(s16); s32.Subtract(s32); u16.Subtract(u16); s64.Subtract(s64);
            foreach (Signal one in new Signal[] { s16, s32, u16, s64 })
                Assert.Equal(new RangeD(0, 0), one.RangeY);
            // Adding the scalar 5 to all-zero samples moves the range to exactly 5..5.
            s32.Add(5.0);
            Assert.Equal(new RangeD(5, 5), s32.RangeY);
            // Differences and sums of same-scale signals take the other signal's OffsetY along.
            foreach (Signal1[] ab in new[] {
                new Signal1[] { new SignalS(new short[] { 1, 2, 3 }), new SignalS(new short[] { 1, 1, 1 }) }, new Signal1[] { new SignalI(new[] { 1, 2, 3 }), new SignalI(new[] { 1, 1, 1 }) },
                new Signal1[] { new SignalUS(new ushort[] { 1, 2, 3 }), new SignalUS(new ushort[] { 1, 1, 1 }) }, new Signal1[] { new SignalSB(new sbyte[] { 1, 2, 3 }), new SignalSB(new sbyte[] { 1, 1, 1 }) },
                new Signal1[] { new SignalL(new long[] { 1, 2, 3 }), new SignalL(new long[] { 1, 1, 1 }) } })
            {
                // With OffsetY 10 the first signal reads 11, 12, 13, and with OffsetY 5 the second
                // reads 6 at every index. Subtracting gives each value minus 6, so the other
                // signal's offset takes part in the result.
                ab[0].OffsetY = 10;
                ab[1].OffsetY = 5;
                double[] a = Reals(ab[0]);
                Type t = ab[0].GetType();
                // GetMethod with the concrete type as its only parameter type picks the typed
                // Subtract overload, not one taking the base Signal.
                t.GetMethod("Subtract", new[] { t }).Invoke(ab[0], new object[] { ab[1] });
                AssertNear(a.Select(v => v - 6).ToArray(), ab[0], 1e-9);
                // SignalL is checked for Subtract only. For the other types, adding the same
                // signal back must restore the values read before.
                if (!(ab[0] is SignalL))
                {
                    t.GetMethod("Add", new[] { t }).Invoke(ab[0], new object[] { ab[1] });
                    AssertNear(a, ab[0], 1e-9);
                }
            }
            // Subtracting a signal whose ScaleY differs (2 against the default) throws
            // NotImplementedException. The same-scale path is the one the loop above relies on.
            Assert.Throws<NotImplementedException>(() => new SignalS(new short[3]).Subtract(new SignalS(new short[3]) { ScaleY = 2 }));

            // Traced: 2, 4, 6, 8 plus 1 gives 3, 5, 7, 9; times 2 gives 6, 10, 14, 18; divided by
            // 2 per sample gives 3, 5, 7, 9 again. Subtracting those values then leaves zeros.
            SignalF f = new SignalF(new[] { 2f, 4f, 6f, 8f });
            f.Add(1.0);
            f.Multiply(2.0);
            f.Divide(new SignalF(new[] { 2f, 2f, 2f, 2f }));
            Assert.Equal(new[] { 3f, 5f, 7f, 9f }, f.Data);
            f.Subtract(new SignalF(new[] { 3f, 5f, 7f, 9f }));
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, f.Data);

            SignalS s = new SignalS(new short[] { 1, 2, 3, 4, 5 }) { ScaleX = 0.1 };
            // Traced: TruncateLeft(2) drops 1 and 2; ExtendRight(2, 0) appends two zeros;
            // ExtendLeft(1, 9) prepends a 9; TruncateRight(3) drops the last three, leaving 9, 3,
            // 4.
            s.TruncateLeft(2);
            Assert.Equal(new short[] { 3, 4, 5 }, s.Data);
            s.ExtendRight(2, 0.0);
            Assert.Equal(new short[] { 3, 4, 5, 0, 0 }, s.Data);
            s.ExtendLeft(1, 9.0);
            Assert.Equal(new short[] { 9, 3, 4, 5, 0, 0 }, s.Data);
            s.TruncateRight(3);
            Assert.Equal(new short[] { 9, 3, 4 }, s.Data);
            // After Resize(4), RangeY 0..9 requires the new fourth sample to read 0.
            s.Resize(4);
            Assert.Equal(4, s.Data.Length);
            Assert.Equal(new RangeD(0, 9), s.RangeY);

            // Upsampling 4 samples at ScaleX 1 to 7 keeps the first value and expects ScaleX 3 /
            // 7: the span of 3 between the first and last sample, spread over 7.
            SignalD up = d.Resample(7);
            Assert.Equal(7, up.Data.Length);
            Assert.Equal(1.0, up.Data[0], 9);
            Assert.Equal(3.0 / 7, up.ScaleX, 9);
            // Downsampling 6 samples to 3 expects ScaleX 6 / 3 = 2, and 8 to 4 likewise 2.
            // Upsampling 3 to 4 expects (3 - 1) / 4 = 0.5, as in the SignalD case above.
            SignalD down = new SignalD(new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }).Resample(3);
            Assert.Equal(3, down.Data.Length);
            Assert.Equal(2.0, down.ScaleX, 9);
            SignalS downS = new SignalS(new short[] { 1, 2, 3, 4, 5, 6, 7, 8 }).Resample(4);
            Assert.Equal(4, downS.Data.Length);
            Assert.Equal(2.0, downS.ScaleX, 9);
            Assert.Equal(0.5, new SignalS(new short[] { 1, 2, 3 }).Resample(4).ScaleX, 6);
            Assert.Equal(2.0, new SignalF(new float[8]).Resample(4).ScaleX, 9);
            Assert.Equal(0.5, new SignalF(new float[3]).Resample(4).ScaleX, 6);
            // Resampling to the current length hands back the same samples.
            Assert.Equal(new[] { 1f, 2, 3 }, new SignalF(new[] { 1f, 2, 3 }).Resample(3).Data);
            // Each integer type keeps X 10..~12 and the Y offset, and downsamples 1000 to 100.
            foreach (Signal r in new Signal[] { new SignalS(new short[] { 0, 100, 200, 300, 400 }) { ScaleY = 0.01 },
                new SignalB(new byte[] { 0, 50, 100, 150, 200 }) { ScaleY = 0.02 }, new SignalI(new[] { 0, 100, 200, 300, 400 }) { ScaleY = 0.01 },
                new SignalL(new long[] { 0, 100, 200, 300, 400 }) { ScaleY = 0.01 }, new SignalSB(new sbyte[] { 0, 25, 50, 75, 100 }) { ScaleY = 0.04 },
                new SignalUS(new ushort[] { 0, 100, 200, 300, 400 }) { ScaleY = 0.01 } })
            {
                // X runs 10, 10.5 … 12 over five samples. OffsetY 5 lifts raw 0 to 5, so every
                // resample must keep Y low at 5 and X low at 10. Its last X may fall a little
                // short of 12, hence the window 11.6..12.0.
                r.ScaleX = 0.5;
                r.OffsetX = 10;
                r.OffsetY = 5;
                foreach (Signal n in new[] { r.Resample(9), r.Resample(3), r.Resample(5) })
                {
                    Assert.Equal(10.0, n.RangeX.Low, 9);
                    Assert.InRange(n.RangeX.High, 11.6, 12.0);
                    Assert.Equal(5.0, n.RangeY.Low, 6);
                    Assert.InRange(Reals(n).Max(), n.RangeY.High - 1, n.RangeY.High + 1e-9);
                }
                // Resample(5) of a five-sample signal must leave the values unchanged. After
                // Resize to 1000 samples, Resample(100) must give exactly 100.
                AssertNear(Reals(r), r.Resample(5), 1e-9);
                r.Resize(1000);
                Assert.Equal(100, r.Resample(100).Length);
            }

            // Each type cuts by index at the right X, scales and inverts its values with the offset.
            int[] signed = { 10, -20, 30, -40, 50, 6, -7, 8 };
            // Unsigned types take the absolute values so every type can hold the eight samples.
            // SignalF keeps its default Y scale while the rest get ScaleY 0.5 and OffsetY 1.
            foreach (Signal s8 in new Signal[] { new SignalB(signed.Select(v => (byte)Math.Abs(v)).ToArray()), new SignalSB(signed.Select(v => (sbyte)v).ToArray()),
                new SignalS(signed.Select(v => (short)v).ToArray()), new SignalUS(signed.Select(v => (ushort)Math.Abs(v)).ToArray()), new SignalI(signed),
                new SignalUI(signed.Select(v => (uint)Math.Abs(v)).ToArray()), new SignalL(signed.Select(v => (long)v).ToArray()),
                new SignalUL(signed.Select(v => (ulong)Math.Abs(v)).ToArray()), new SignalF(signed.Select(v => (float)v).ToArray()) })
            {
                s8.OffsetX = 3;
                s8.ScaleX = 0.25;
                if (!(s8 is SignalF)) { s8.ScaleY = 0.5; s8.OffsetY = 1; }
                double[] all = Reals(s8);
                // The (source, 2, 6) constructor copies indexes 2 to 5, end exclusive. X runs from
                // 3 + 2 × 0.25 = 3.5 to 3 + 5 × 0.25 = 4.25, and the values match positions 2 to 5
                // of the source.
                Signal part = (Signal)Activator.CreateInstance(s8.GetType(), s8, 2, 6);
                Assert.Equal(new RangeD(3.5, 4.25), part.RangeX);
                AssertNear(all.Skip(2).Take(4).ToArray(), part, 1e-9);
                AssertNear(all, (Signal)Activator.CreateInstance(s8.GetType(), s8, 0, 8), 1e-9);
                // Scaling by 2 from either side, dividing by 2 and Invert all act on the read
                // values, offset included. For example, raw 10 reads 6 and, inverted, must read
                // -6.
                AssertNear(all.Select(v => v * 2).ToArray(), s8 * 2, 1e-9);
                AssertNear(all.Select(v => v * 2).ToArray(), 2 * s8, 1e-9);
                AssertNear(all.Select(v => v / 2).ToArray(), s8 / 2, 1e-9);
                Signal inverted = s8.Clone();
                inverted.Invert();
                AssertNear(all.Select(v => -v).ToArray(), inverted, 1e-9);
            }
            // Raw 10, -20, 30 read as 10 × 0.5 + 1 = 6, -9 and 16. Minus 2.5 gives 3.5, -11.5,
            // 13.5, and the in-place steps trace 8.5 / -6.5 / 18.5, then twice that, then back.
            SignalSB sb = new SignalSB(new sbyte[] { 10, -20, 30 }) { ScaleY = 0.5, OffsetY = 1 };
            AssertNear(new[] { 3.5, -11.5, 13.5 }, (Signal)sb - 2.5, 1e-9);
            sb.Add(2.5);
            AssertNear(new[] { 8.5, -6.5, 18.5 }, sb, 1e-9);
            sb.Multiply(2.0);
            AssertNear(new[] { 17.0, -13, 37 }, sb, 1e-9);
            sb.Divide(2.0);
            AssertNear(new[] { 8.5, -6.5, 18.5 }, sb, 1e-9);

            // Conversions to another sample type keep the values within 1% of the span, or one raw
            // step of an 8-bit target, and leave the source as it was.
            Func<Signal, Signal> placed = one => { one.ScaleX = 0.25; one.OffsetX = 3; if (!(one is SignalF || one is SignalD)) { one.ScaleY = 0.5; one.OffsetY = 1; } return one; };
            SignalI from32 = (SignalI)placed(new SignalI(new[] { 53687091, 268435456, 536870912, 805306368, 1020054733 }));
            SignalS from16 = (SignalS)placed(new SignalS(new short[] { 1638, 8192, 16384, 24576, 31130 }));
            SignalUS fromU16 = (SignalUS)placed(new SignalUS(new ushort[] { 1638, 8192, 16384, 24576, 31130 }));
            SignalF fromF = (SignalF)placed(new SignalF(new[] { 50f, 250, 500, 750, 950 }));
            SignalD fromD = (SignalD)placed(new SignalD(new[] { 50.0, 250, 500, 750, 950 }));
            // Snapshots every source's values before conversion. The second AssertNear in the loop
            // uses tolerance 0 against this snapshot to show that a conversion leaves its source
            // untouched.
            Dictionary<Signal, double[]> before = new Signal[] { from32, from16, fromU16, fromF, fromD }.ToDictionary(one => one, Reals);
            foreach (Signal[] c in new[] {
                new Signal[] { from32, new SignalS(from32) }, new Signal[] { from32, new SignalB(from32) }, new Signal[] { from32, new SignalSB(from32) },
                new Signal[] { from32, new SignalUS(from32) }, new Signal[] { from32, new SignalUI(from32) }, new Signal[] { from32, new SignalUL(from32) },
                new Signal[] { from16, new SignalB(from16) }, new Signal[] { from16, new SignalUI(from16) }, new Signal[] { fromU16, new SignalUI(fromU16) },
                new Signal[] { fromF, new SignalB(fromF) }, new Signal[] { fromD, new SignalB(fromD) }, new Signal[] { fromF, new SignalUS(fromF) },
                new Signal[] { fromD, new SignalUS(fromD) }, new Signal[] { fromF, new SignalL(fromF) }, new Signal[] { fromD, new SignalL(fromD) } })
            {
                double[] values = before[c[0]];
                // The tolerance is the larger of 1% of the source's span and one raw step of the
                // target. For from16, the span is (31130 - 1638) × 0.5 = 14746, so values must
                // land within 147.46.
                AssertNear(values, c[1], Math.Max((values.Max() - values.Min()) / 100, Math.Abs(c[1].ScaleY)));
                AssertNear(values, c[0], 0);
            }
            // Negative values and each type's lowest sample come through into the unsigned types.
            SignalI lowest = new SignalI(new[] { int.MinValue, 5 << 24 });
            SignalS lowestS = new SignalS(new short[] { short.MinValue, 5 });
            foreach (Signal[] c in new[] {
                new Signal[] { lowest, new SignalB(lowest) }, new Signal[] { lowest, new SignalUS(lowest) }, new Signal[] { lowest, new SignalUI(lowest) },
                new Signal[] { lowest, new SignalUL(lowest) }, new Signal[] { lowestS, new SignalUS(lowestS) }, new Signal[] { lowestS, new SignalUI(lowestS) },
                new Signal[] { lowestS, new SignalUL(lowestS) }, new Signal[] { new SignalSB(new sbyte[] { -128, 127 }), new SignalB(new SignalSB(new sbyte[] { -128, 127 })) } })
                AssertNear(Reals(c[0]), c[1], 0);
            // The static Convert methods bind as method groups to Func<Signal, Signal>. For
            // SignalUL and SignalUS, -128 from a SignalSB must come through unchanged.
            foreach (Func<Signal, Signal> to in new Func<Signal, Signal>[] { SignalUL.Convert, SignalUS.Convert })
            {
                AssertNear(new[] { -128.0, 5 }, to(new SignalSB(new sbyte[] { -128, 5 })), 0);
                AssertNear(new[] { 0.0, 5 }, to(new SignalB(new byte[] { 0, 5 })), 0);
            }
            // Float and double sources holding -2, 0 and 3 must convert into SignalUI, SignalUL
            // and SignalB within one raw step of the target's own ScaleY.
            foreach (Signal wide in new Signal[] { new SignalF(new[] { -2f, 0, 3 }), new SignalD(new[] { -2.0, 0, 3 }) })
                foreach (Signal to in new Signal[] { SignalUI.Convert(wide), SignalUL.Convert(wide), SignalB.Convert(wide) })
                    AssertNear(new[] { -2.0, 0, 3 }, to, to.ScaleY);
            // A SignalF or SignalD made from an integer signal holds the values and converts back to them.
            foreach (Signal narrow in new Signal[] { new SignalS(new short[] { 10, 20, 30 }), new SignalSB(new sbyte[] { 10, 20, 30 }), new SignalB(new byte[] { 10, 20, 30 }),
                new SignalUS(new ushort[] { 10, 20, 30 }), new SignalI(new[] { 10, 20, 30 }), new SignalUI(new uint[] { 10, 20, 30 }),
                new SignalL(new long[] { 10, 20, 30 }), new SignalUL(new ulong[] { 10, 20, 30 }) })
            {
                // Raw 10, 20, 30 with ScaleY 0.5 and OffsetY 10 read 15, 20, 25. Widening to float
                // or double must keep them, and narrowing back to SignalS or SignalI must stay
                // within 0.01.
                narrow.ScaleY = 0.5;
                narrow.OffsetY = 10;
                foreach (Signal wide in new Signal[] { SignalF.Convert(narrow), SignalD.Convert(narrow) })
                {
                    AssertNear(new[] { 15.0, 20, 25 }, wide, 1e-6);
                    AssertNear(new[] { 15.0, 20, 25 }, SignalS.Convert(wide), 0.01);
                    AssertNear(new[] { 15.0, 20, 25 }, SignalI.Convert(wide), 0.01);
                }
            }

            SignalD ramp = new SignalD(new[] { 0.0, 1.0, 2.0, 3.0, 4.0 });
            // With double arguments, the constructor cuts by X, and X 2.0..3.0 keeps both endpoint
            // samples.
            Assert.Equal(new[] { 2.0, 3.0 }, new SignalD(ramp, 2.0, 3.0).Data);
            Assert.Equal(new[] { 2.0, 3.0, 4.0 }, new SignalD(ramp, 2.0, 4.0).Data);
            // The int literals select the index constructor instead: indexes 1 to 4 with end 5
            // exclusive, and OffsetX moves to the first kept index, 1. The SignalS cut from index
            // 3 likewise starts at X 3.
            SignalD tail = new SignalD(ramp, 1, 5);
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, tail.Data);
            Assert.Equal(1.0, tail.OffsetX);
            Assert.Equal(3.0, new SignalS(new SignalS(new short[] { 0, 1, 2, 3, 4 }), 3, 5).OffsetX);

            // Concatenating onto a clone appends 5 and 6 while d keeps its own four samples.
            SignalD joined = d.Clone();
            joined.Concatenate(new SignalD(new[] { 5.0, 6.0 }));
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }, joined.Data);
            // Signals of one scale and different offsets are joined at their values.
            AssertNear(new[] { 1.0, 2, 13 }, SignalSB.Concatenate(new SignalSB(new sbyte[] { 1, 2 }), new SignalSB(new sbyte[] { 3 }) { OffsetY = 10 }), 0.1);

            Assert.Equal(2.5, Signal.Average(d), 9);
            Assert.Equal(2.5, Signal.Average(new SignalS(new short[] { 1, 2, 3, 4 })), 9);
            // X 2.0..3.0 covers the samples at indexes 2 and 3, values 3 and 4, whose mean is 3.5.
            Assert.Equal(3.5, Signal.Average(new SignalS(new short[] { 1, 2, 3, 4 }), 2.0, 3.0), 9);
            SignalUL ul = new SignalUL(new ulong[] { 10, 20, 30, 40, 50, 6, 7, 8 }) { OffsetX = 3, ScaleX = 0.25, ScaleY = 0.5, OffsetY = 1 };
            // Read values are raw × 0.5 + 1: 6, 11, 16, 21, 26, 4, 4.5, 5. They sum to 93.5, and
            // 93.5 / 8 = 11.6875. X 3.25..4.0 maps to indexes 1 to 4, which read 11, 16, 21, 26
            // with a mean of 18.5.
            Assert.Equal(11.6875, Signal.Average(ul), 9);
            Assert.Equal(18.5, Signal.Average(ul, 3.25, 4.0), 9);
            Assert.Equal(18.5, Signal.Average(ul, new RangeD(3.25, 4.0)), 9);
            Assert.Equal(new RangeD(1, 4), d.RangeY);

            SignalI i = new SignalI(new[] { 1, 2 }) { ScaleY = 2 };
            // SignalD.Convert applies the source's ScaleY 2, so raw 1 and 2 become the data 2.0
            // and 4.0.
            SignalD widened = SignalD.Convert(i);
            Assert.Equal(new[] { 2.0, 4.0 }, widened.Data);

            // A ring buffer holding 2 of 4 samples keeps the last 4 of 7 at x 3..6, then wraps.
            SignalD ring = new SignalD(new double[4]) { Length = 2 };
            // The two held samples plus five written make seven. The last four, 3 to 6, stay at X
            // 3 to 6, so OffsetX becomes 3. Writing 7 and 8 then leaves 5 to 8.
            ring.WriteC(new[] { 2.0, 3, 4, 5, 6 });
            Assert.Equal(3.0, ring.OffsetX);
            ring.WriteC(new[] { 7.0, 8 });
            // DataInRange walks the held samples whose X lies in 6..8 and yields them as boxed
            // doubles, in order.
            System.Collections.IEnumerator held = ring.DataInRange(new RangeD(6, 8));
            List<object> inRange = new List<object>();
            while (held.MoveNext()) inRange.Add(held.Current);
            Assert.Equal(new object[] { 6.0, 7.0, 8.0 }, inRange);
            // Every array index converts, also those past the window's length.
            Assert.Equal(3.0, new SignalD(new double[4]) { Length = 2 }.ConvertX(3), 9);
            // Concatenating a wrapped ring appends its samples oldest first.
            SignalD head = new SignalD(new[] { 1.0 });
            // Concatenation must unwrap the ring, so 5, 6, 7, 8 follow the 1 oldest first. SignalF
            // must behave the same way.
            head.Concatenate(ring);
            Assert.Equal(new[] { 1.0, 5, 6, 7, 8 }, head.Data);
            SignalF ringF = new SignalF(new float[4]) { Length = 2 };
            ringF.WriteC(new[] { 2f, 3, 4, 5, 6 });
            ringF.WriteC(new[] { 7f, 8 });
            SignalF headF = new SignalF(new[] { 1f });
            headF.Concatenate(ringF);
            Assert.Equal(new[] { 1f, 5, 6, 7, 8 }, headF.Data);
        }

        [Fact]
        public void ResamplingRangeAndComplexSignalsIsRefusedInsteadOfRecursing()
        {
            // Range and complex signals must throw NotSupportedException from Resample.
            Assert.Throws<NotSupportedException>(() => new SignalRS(3, 1, 1, new RangeS[] { new RangeS(0, 1), new RangeS(1, 2), new RangeS(2, 3) }).Resample(2));
            Assert.Throws<NotSupportedException>(() => new ZignalD(new ZD[4]).Resample(2));
        }

        [Fact]
        public void GenerateWaveforms()
        {
            // ScaleX 0.0002 puts 100 samples into 0.02, one period at frequency 50. Sample 25 is a
            // quarter period in, where the sine peaks at the amplitude 2.
            SignalD d = SignalD.Generate(StandardSignalTypes.SineWave, 2.0, 50.0, 100);
            Assert.Equal(100, d.Data.Length);
            Assert.Equal(2.0, d.Data[25], 9);
            Assert.Equal(0.0002, d.ScaleX, 12);
            Assert.Same(StaticUnits.Time, d.UnitX);
            Assert.Same(StaticUnits.Voltage, d.UnitY);

            // Forty samples of frequency 10 again span one period, so sample 30 is three quarters
            // in, at -1. SquareWave is refused with ArgumentException.
            SignalF f = SignalF.Generate(StandardSignalTypes.SineWave, 1.0, 10.0, 40);
            Assert.Equal(-1f, f.Data[30], 5);
            Assert.Throws<ArgumentException>(() => SignalD.Generate(StandardSignalTypes.SquareWave, 1, 1, 10));
        }

        /// <summary>
        /// Builds one signal per sample type from the same integers, by default the index. The
        /// callers keep values at or below 119 or 100, which fit even sbyte and byte.
        /// </summary>
        static Signal[] Ramps(int n, Func<int, int> value = null)
        {
            int[] ramp = Enumerable.Range(0, n).Select(value ?? (i => i)).ToArray();
            return new Signal[] {
                new SignalD(ramp.Select(v => (double)v).ToArray()), new SignalF(ramp.Select(v => (float)v).ToArray()),
                new SignalS(ramp.Select(v => (short)v).ToArray()), new SignalI(ramp), new SignalB(ramp.Select(v => (byte)v).ToArray()),
                new SignalSB(ramp.Select(v => (sbyte)v).ToArray()), new SignalUS(ramp.Select(v => (ushort)v).ToArray()),
                new SignalUI(ramp.Select(v => (uint)v).ToArray()), new SignalL(ramp.Select(v => (long)v).ToArray()),
                new SignalUL(ramp.Select(v => (ulong)v).ToArray()) };
        }

        [Fact]
        public void DrawingPutsTheCurveWhereTheDataIs()
        {
            // 120 samples over 61 pixels take the MinMax and Average paths; 30 samples take the
            // path that joins every sample, whatever the method.
            foreach (int n in new[] { 120, 30 })
                foreach (Signal s in Ramps(n))
                    foreach (DrawingMethods method in n == 30 ? (DrawingMethods[])Enum.GetValues(typeof(DrawingMethods)) : new[] { DrawingMethods.MinMax, DrawingMethods.Average })
                        using (Bitmap bitmap = new Bitmap(61, 61))
                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            g.Clear(Color.White);
                            Rectangle canvas = new Rectangle(0, 0, 61, 61);
                            // X range and Y range are both 0..n-1 on a 61 × 61 canvas, so the ramp
                            // maps onto the diagonal where y = 60 - x. That is why dark pixels
                            // must lie within 2 of x + y = 60.
                            s.Draw(g, canvas, new RangeD(0, n - 1), new RangeD(0, n - 1), canvas, Pens.Black, method);
                            int on = 0, off = 0;
                            for (int x = 0; x < 61; x++)
                                for (int y = 0; y < 61; y++)
                                    if (bitmap.GetPixel(x, y).R < 128)
                                    {
                                        if (Math.Abs(60 - x - y) <= 2) on++;
                                        else off++;
                                    }
                            string what = s.GetType().Name + " " + method + " " + n + ": " + on + " on, " + off + " off";
                            // At least 50 dark pixels on the diagonal band and none anywhere else.
                            Assert.True(on >= 50 && off == 0, what);
                        }

            // A zoom onto X 1200..1800 of a step at 1000 shows only the high level.
            foreach (Signal s in Ramps(2000, i => i < 1000 ? 0 : 100))
                foreach (DrawingMethods method in new[] { DrawingMethods.MinMax, DrawingMethods.Average })
                    using (Bitmap bitmap = new Bitmap(61, 61))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        // The Y range -100..100 puts level 100 on the top row and level 0 near row
                        // 30. Any dark pixel from row 3 down would come from samples before X 1000
                        // leaking into the zoom.
                        s.Draw(g, new Rectangle(0, 0, 61, 61), new RangeD(1200, 1800), new RangeD(-100, 100), new Rectangle(0, 0, 61, 61), Pens.Black, method);
                        int low = 0;
                        for (int x = 0; x < 61; x++)
                            for (int y = 3; y < 61; y++)
                                if (bitmap.GetPixel(x, y).R < 128) low++;
                        Assert.True(low == 0, s.GetType().Name + " " + method + ": " + low + " pixels below the top");
                    }

            // A clip narrower than the canvas shows the same columns as a full redraw (the first
            // column also takes the step drawn from its left neighbour).
            RangeD[] steps = Enumerable.Range(0, 120).Select(i => new RangeD(i, i)).ToArray();
            foreach (Signal r in new Signal[] { new SignalRD(steps), new SignalRF(steps.Select(v => new RangeF((float)v.Low, (float)v.High)).ToArray()),
                new SignalRS(steps.Select(v => new RangeS((short)v.Low, (short)v.High)).ToArray()), new SignalRSB(steps.Select(v => new RangeSB((sbyte)v.Low, (sbyte)v.High)).ToArray()),
                new SignalL(Enumerable.Range(0, 120).Select(i => (long)i).ToArray()) })
                using (Bitmap full = new Bitmap(61, 61))
                using (Bitmap part = new Bitmap(61, 61))
                {
                    Rectangle canvas = new Rectangle(0, 0, 61, 61);
                    foreach (Bitmap b in new[] { full, part })
                        using (Graphics g = Graphics.FromImage(b))
                        {
                            g.Clear(Color.White);
                            // The part bitmap is drawn with a clip 10 pixels wide starting at x
                            // 30. Columns 31 to 39 must then match the full redraw pixel for
                            // pixel.
                            r.Draw(g, canvas, new RangeD(0, 119), new RangeD(0, 119), b == full ? canvas : new Rectangle(30, 0, 10, 61), Pens.Black, DrawingMethods.MinMax);
                        }
                    for (int x = 31; x < 40; x++)
                        for (int y = 0; y < 61; y++)
                            Assert.True(full.GetPixel(x, y).ToArgb() == part.GetPixel(x, y).ToArgb(), r.GetType().Name + " at " + x + "," + y);
                }

            // The Dots method with 120 samples over a 61-pixel canvas throws BrivaVikException.
            Assert.Throws<BrivaVikException>(() => Ramps(120)[0].Draw(Graphics.FromImage(new Bitmap(61, 61)),
                new Rectangle(0, 0, 61, 61), new RangeD(0, 119), new RangeD(0, 119), new Rectangle(0, 0, 61, 61), Pens.Black, DrawingMethods.Dots));
        }

        [Fact]
        public void ComplexXYTwoDimensionalAndRangeSignals()
        {
            ZignalD z = new ZignalD(new[] { new ZD(3, 4), new ZD(0, -2) }) { ScaleX = 0.5, OffsetX = 1 };
            // (3, 4) has magnitude 5, and (0, -2) has magnitude 2 with phase -π/2. Every derived
            // part keeps X 1 to 1 + 0.5 = 1.5.
            Assert.Equal(new[] { 5.0, 2.0 }, ZignalD.Magnitude(z).Data);
            Assert.Equal(-Math.PI / 2, ZignalD.Phase(z).Data[1], 9);
            Assert.Equal(3.0, ZignalD.Real(z).Data[0]);
            foreach (SignalD part in new[] { ZignalD.Magnitude(z), ZignalD.Phase(z), ZignalD.Real(z), ZignalD.Imaginary(z) })
                Assert.Equal(new RangeD(1, 1.5), part.RangeX);
            Assert.Equal(4, ((ZignalD)z.CloneEmpty(4)).Length);
            ZignalD z4 = new ZignalD(new ZD[4]) { OffsetX = 3, ScaleX = 0.25 };
            // CloneEmpty(5) keeps OffsetX 3 and ScaleX 0.25, so X runs 3 to 3 + 4 × 0.25 = 4, and
            // index 1 converts to 3.25.
            Assert.Equal(new RangeD(3, 4), z4.CloneEmpty(5).RangeX);
            Assert.Equal(3.25, z4.CloneEmpty(5).ConvertX(1), 9);
            foreach (Zignal cut in new Zignal[] { z4, new ZignalF(4) { OffsetX = 3, ScaleX = 0.25 } })
            {
                // Dropping one of four samples leaves three at X 3.25, 3.5 and 3.75, for both the
                // double and float complex types.
                cut.TruncateLeft(1);
                Assert.Equal(new RangeD(3.25, 3.75), cut.RangeX);
            }
            z4 = new ZignalD(new ZD[4]) { OffsetX = 3, ScaleX = 0.25 };
            // Cutting by X 3.25..3.5 leaves the two samples at those positions.
            z4.Truncate(3.25, 3.5);
            Assert.Equal(2, z4.Length);

            XYSignalD xy = new XYSignalD { Data = new[] { new PointD(0, 1), new PointD(1, 3), new PointD(2, 5) }, DataLength = 3 };
            Assert.Equal(new RangeD(1, 5), xy.RangeY);
            // Between (1, 3) and (2, 5), X 1.5 interpolates to 4.
            Assert.Equal(4.0, xy.GetY(1.5), 9);
            SignalD even = xy.ConvertToSignalD(2.0);
            // The values 1 to 4 are the line y = 2x + 1 at X 0, 0.5, 1 and 1.5.
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, even.Data);
            XYSignalD four = new XYSignalD(10);
            four.AddSamples(new[] { 3.0, 3.25, 3.5, 4.0 }, new[] { 1.0, 2, 5, -2 });
            Assert.Equal(4, four.Length);
            Assert.Contains("X[3.00,4.00,4points]", four.ToString().Replace(" ", ""));
            // X 3.5..4.0 covers the points reading 5 and -2.
            Assert.Equal(new RangeD(-2, 5), four.GetRangeY(3.5, 4.0));
            Assert.Equal(new RangeD(-2, 5), four.RangeY);
            // RangeY follows DataLength: with only the first two points counted, it shrinks to
            // 1..2 and widens again once the length is restored.
            four.DataLength = 2;
            Assert.Equal(new RangeD(1, 2), four.RangeY);
            four.DataLength = 4;
            four.Resize(3);
            // Resize(3) keeps the first three points, so X ends at 3.5.
            Assert.Equal(new RangeD(3, 3.5), four.RangeX);

            Signal2D grid = new Signal2D(2, 3, 1.0, 0.5, new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
            // With Y step 0.5 over three columns, RangeY is 0 to 3 × 0.5 = 1.5. TruncateY(0.5,
            // 1.5) keeps the columns at Y 0.5 and 1.0.
            Assert.Equal(new RangeD(1, 6), grid.RangeZ);
            Assert.Equal(new RangeD(0, 1.5), grid.RangeY);
            grid.TruncateY(0.5, 1.5);
            Assert.Equal(new double[,] { { 2, 3 }, { 5, 6 } }, grid.Data);
            Assert.Equal(5, ((Signal2D)grid.CloneEmpty(5)).Length);
            Signal2D wide = new Signal2D(4, 3, 0.25, 0.5, new double[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 }, { 10, 11, 12 } }) { OffsetX = 3 };
            // Rows sit at X 3, 3.25, 3.5, 3.75. The expected data keeps the rows at 3.25 and 3.5
            // only, and the range now starts at 3.25.
            wide.TruncateX(3.25, 3.75);
            Assert.Equal(new double[,] { { 4, 5, 6 }, { 7, 8, 9 } }, wide.Data);
            Assert.Equal(3.25, wide.RangeX.Low, 9);

            SignalRS rs = new SignalRS(3, 1, 2, new[] { new RangeS(0, 1), new RangeS(-2, 4), new RangeS(1, 1) });
            // The range -4..8 is twice the raw extremes -2..4. TruncateLeft(1) leaves two samples.
            Assert.Equal(new RangeD(-4, 8), rs.RangeY);
            rs.TruncateLeft(1);
            Assert.Equal(2, rs.Data.Length);
            Assert.Equal(new RangeD(0, 1), new SignalRD(new[] { new RangeD(0, 1) }).GetRangeY(0, 0));
            // A range sample reads as its midpoint, (2 + 5) / 2 = 3.5. Invert turns 2..5 into
            // -5..-2.
            Assert.Equal(3.5, new SignalRD(new[] { new RangeD(2, 5) }).GetValue(0));
            SignalRD inverted = new SignalRD(new[] { new RangeD(2, 5) });
            inverted.Invert();
            Assert.Equal(new RangeD(-5, -2), inverted.RangeY);
            // A wrapped window whose first piece holds one sample weighs it as one: (6 + 7 + 8) / 3.
            SignalRS ringRS = new SignalRS(new RangeS[4]) { Length = 2 };
            SignalRD ringRD = new SignalRD(new RangeD[4]) { Length = 2 };
            foreach (int[] part in new[] { new[] { 2, 3, 4, 5, 6 }, new[] { 7, 8 } })
            {
                // Both ring types receive 2 to 6 and then 7 and 8 as single-point ranges, so the
                // window holds 5 to 8, ending in a wrapped piece.
                ringRS.WriteC(part.Select(v => new RangeS((short)v, (short)v)).ToArray());
                ringRD.WriteC(part.Select(v => new RangeD(v, v)).ToArray());
            }
            Assert.Equal(7.0, ringRS.Average(new RangeD(6, 8)), 9);
            Assert.Equal(7.0, ringRD.Average(new RangeD(6, 8)), 9);
            Assert.Equal(2, new SignalRF(2).Data.Length);
            Assert.Equal(2, new SignalRSB(2).Data.Length);

            // Range signals: cuts by index at the right X, Y ranges of every sample, Scale with the offset.
            RangeF[] floats = { new RangeF(1.2f, 3.7f), new RangeF(6, 8.5f), new RangeF(-4, 0) };
            // The range -4..8.5 spans every sample's low and high. The two-argument form halves
            // it, and the (3, 1, floats) form leaves it unchanged.
            Assert.Equal(new RangeD(-4, 8.5), new SignalRF(floats).RangeY);
            Assert.Equal(new RangeD(-2, 4.25), new SignalRF(floats, 1, 0.5).RangeY);
            Assert.Equal(new RangeD(-4, 8.5), new SignalRF(3, 1, floats).RangeY);
            RangeD[] doubles = { new RangeD(1.2, 3.7), new RangeD(6, 8.5), new RangeD(-4, 0) };
            Assert.Equal(new RangeD(-4, 8.5), new SignalRD(3, 1, doubles).RangeY);
            RangeS[] shorts = Enumerable.Range(0, 6).Select(i => new RangeS((short)-i, (short)i)).ToArray();
            RangeSB[] sbytes = Enumerable.Range(0, 6).Select(i => new RangeSB((sbyte)-i, (sbyte)i)).ToArray();
            foreach (Signal r in new Signal[] { new SignalRS(shorts), new SignalRSB(sbytes), new SignalRD(shorts.Select(v => new RangeD(v.Low, v.High)).ToArray()),
                new SignalRF(shorts.Select(v => new RangeF(v.Low, v.High)).ToArray()) })
            {
                r.OffsetX = 3;
                r.ScaleX = 0.25;
                // The cut from index 2 to 5 spans X 3 + 2 × 0.25 = 3.5 to 3 + 4 × 0.25 = 4.
                Assert.Equal(new RangeD(3.5, 4), ((Signal)Activator.CreateInstance(r.GetType(), r, 2, 5)).RangeX);
                // Four held samples and six more make ten.
                Signal joined = r.Clone();
                joined.Length = 4;
                joined.Concatenate(r);
                Assert.Equal(10, joined.Length);
            }
            foreach (Signal r in new Signal[] { new SignalRS(new[] { new RangeS(-2, 4) }), new SignalRSB(new[] { new RangeSB(-2, 4) }) })
            {
                // Raw -2..4 with OffsetY 1 reads -1..5, and scaling by 2 gives -2..10, so the
                // product includes the offset.
                r.OffsetY = 1;
                Assert.Equal(new RangeD(-2, 10), (r * 2).RangeY);
            }
        }

        [Fact]
        public void SignalsSurviveTheDebuggersBinaryTransport()
        {
            // The signal is generated so that its units and range are set before serialization.
            // The copy must keep data, scale, text and RangeY.
            SignalD d = SignalD.Generate(StandardSignalTypes.SineWave, 1.0, 50.0, 64);
            d.Text = "probe";
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, d);
                stream.Position = 0;
                SignalD copy = (SignalD)formatter.Deserialize(stream);
                Assert.Equal(d.Data, copy.Data);
                Assert.Equal(d.ScaleX, copy.ScaleX);
                Assert.Equal("probe", copy.Text);
                // Assert.Same requires the deserialized unit to be the shared StaticUnits.Voltage
                // object, not a fresh copy.
                Assert.Same(StaticUnits.Voltage, copy.UnitY);
                Assert.Equal(d.RangeY, copy.RangeY);
            }

            Signal[] ranges = { new SignalRS(new[] { new RangeS(-2, 4), new RangeS(1, 3) }), new SignalRD(new[] { new RangeD(-2, 4), new RangeD(1, 3) }),
                new SignalRF(new[] { new RangeF(-2, 4), new RangeF(1, 3) }), new SignalRSB(new[] { new RangeSB(-2, 4), new RangeSB(1, 3) }) };
            foreach (Signal s in ranges)
                using (MemoryStream stream = new MemoryStream())
                {
                    formatter.Serialize(stream, s);
                    stream.Position = 0;
                    Signal copy = (Signal)formatter.Deserialize(stream);
                    // Each range type must survive the same round trip. Sample 1, the range 1..3,
                    // reads as its midpoint 2, and the overall range stays -2..4.
                    Assert.Equal(2.0, ((Signal1)copy).GetValue(1), 9);
                    Assert.Equal(new RangeD(-2, 4), copy.RangeY);
                }
        }
    }
}
