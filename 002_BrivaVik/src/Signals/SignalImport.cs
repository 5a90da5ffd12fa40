/*
 * Reads signals from two file formats into Signal objects. FromCSV takes a comma-separated text
 * file with an optional name line and an optional unit header. It collects each column into a list
 * of doubles and turns every column after the first into a SignalD, whose x scale and offset come
 * from the first column and its unit. FromMatlab4 walks a binary file record by record, reading a
 * header and a name for each and acting on the name: data channels become typed signals, and start
 * and interval records set the x offset and scale of channels already read. Both throw an
 * exception on malformed input they detect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;
using BrivaVik.Units;

namespace BrivaVik.Signals
{
    /// <summary>
    /// Provides methods for importing signals.
    /// </summary>
    public static class SignalImport
    {
        /// <summary>
        /// Imports a <c>Signal[]</c> from a csv file.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Signal[] FromCSV(string filename)
        {
            // open the file for reading 
            using (StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read), Encoding.GetEncoding(1252)))
            {
                // Read the first line, maybe a signal name
                string line = sr.ReadLine().Trim();


                // Char.IsNumber tests only the first character, so a line that does not start with
                // a digit is taken as the name line and skipped; the same test on the next line
                // decides whether a unit header follows.
                if (!Char.IsNumber(line[0]))
                {
                    line = sr.ReadLine().Trim();
                }
                // UnitStrs stays null when no header line comes before the data.
                string[] UnitStrs = null;
                if (!Char.IsNumber(line[0]))
                {
                    UnitStrs = line.Split(new char[] { ',' });
                    line = sr.ReadLine().Trim();
                }

                // skip empty lines
                while (line == "")
                    line = sr.ReadLine().Trim();

                // get channel count from first line after header
                string[] li = line.Split(new char[] { ',' });

                // Create value Lists
                List<double>[] a = new List<double>[li.Length];
                // One list per column; the first data line fixes the column count, and every later
                // line must match it.
                for (int i = 0; i < a.Length; i++)
                    a[i] = new List<double>();

                do
                {
                    // Check lentth of collumns
                    if (li.Length != a.Length)
                        throw new Exception("SignalImport.FromCSV(): Excpected " + a.Length + " values got " + li.Length + " values.");

                    // parse lines into double arrays
                    for (int i = 0; i < a.Length; i++)
                    {
                        li[i] = li[i].Trim();

                        // A row whose first field is blank is skipped whole, because the break
                        // happens at i = 0 before anything is added; that row still has to pass
                        // the column-count check above.
                        if (li[0] == "")
                            break;

                        double d;
                        // Parsing uses the invariant culture's number format, as the export
                        // writes it, and any field that fails to parse aborts the whole import.
                        if (double.TryParse(li[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                            a[i].Add(d);
                        else
                            throw new Exception("SignalImport.FromCSV(): Could not parse double from \"" + li[i] + "\"");
                    }
                    // next line
                    li = sr.EndOfStream ? null : sr.ReadLine().Trim().Split(new char[] { ',' });

                } while (li != null);

                // The first column is the x axis. This step needs the unit header line to be
                // present.
                var unit0 = ParseUnit(UnitStrs[0]);
                // The x step is the difference of the first two x values, so at least two data
                // rows are needed and later x values are never read; for x values 2.0 and 2.5 with
                // a unit value of 0.001, ScaleX is 0.5 × 0.001 = 0.0005 and OffsetX is 0.002.
                var d0 = a[0][1] - a[0][0];

                // The first column is the x axis, so n columns give n - 1 signals.
                var sigs = new SignalD[a.Length - 1];

                for (int i = 0; i < sigs.Length; i++)
                {
                    sigs[i] = new SignalD(a[i + 1].ToArray());
                    sigs[i].UnitX = unit0.Base;
                    sigs[i].ScaleX = d0 * unit0.Value;
                    sigs[i].OffsetX = a[0][0] * unit0.Value;

                    // Header cell i + 1 belongs to signal i, and its unit value is handed to Scale
                    // on that signal.
                    var uni = ParseUnit(UnitStrs[i + 1]);
                    sigs[i].UnitY = uni.Base;
                    sigs[i].Scale(uni.Value);
                }

                return sigs;
            }
        }

        /// <summary>
        /// A unit header cell is stripped of spaces, tabs, quotes and parentheses, so "(ms)"
        /// becomes "ms". It holds a quantity, as SignalExport writes it, a unit such as "ms", or
        /// nothing for a plain number.
        /// </summary>
        private static Unit ParseUnit(string cell)
        {
            string text = cell.Trim(new char[] { ' ', '\t', '(', ')', '"' });
            // A cell that matches a known quantity name takes precedence over parsing it as an SI
            // unit.
            foreach (UnitBase unitBase in StaticUnits.Units)
                if (unitBase.Quantity == text)
                    return unitBase.Create(1);
            // An empty cell gets the SI unit created with argument 1; any other text is left to
            // SIUnit.Parse.
            return text == "" ? StaticUnits.SIUnit.Create(1) : StaticUnits.SIUnit.Parse(text);
        }

        /// <summary>
        /// Peels whitespace and one matching outer pair of (), [] or {} per pass, repeating until a
        /// pass removes nothing; "( [1,2] )" loses the parentheses, then the brackets, and yields
        /// "1,2".
        /// </summary>
        private static string TrimBrackets(string str)
        {
            string s = (string)str.Clone();

            bool removed = true;

            while (removed)
            {
                removed = false;

                s = TrimWhiteSpace(s);
                // An all-whitespace or fully peeled string ends the loop before s[0] is indexed.
                if (s.Length == 0)
                    break;


                if (s[0] == '(' && s[s.Length - 1] == ')')
                {
                    s = s.Substring(1, s.Length - 2);
                    removed = true;
                }
                else if (s[0] == '[' && s[s.Length - 1] == ']')
                {
                    s = s.Substring(1, s.Length - 2);
                    removed = true;
                }
                else if (s[0] == '{' && s[s.Length - 1] == '}')
                {
                    s = s.Substring(1, s.Length - 2);
                    removed = true;
                }
            }

            return s;
        }

        /// <summary>
        /// Only spaces and tabs count as whitespace here, unlike string.Trim.
        /// </summary>
        private static string TrimWhiteSpace(string str)
        {
            if (str == null) throw new ArgumentNullException("str");
            if (str == "") return "";
            string s = (string)str.Clone();

            int i;
            for (i = 0; i < s.Length; i++)
                if (!IsWhitespace(s[i]))
                    break;
            s = s.Substring(i);

            for (i = (s.Length - 1); i >= 0; i--)
                if (!IsWhitespace(s[i]))
                    break;


            // After the first loop an all-whitespace input is already empty, so the backward loop
            // ends at -1 and the empty string is returned.
            if (i < 0)
                return "";

            s = s.Substring(0, i + 1);

            return s;
        }

        private static bool IsWhitespace(char ch)
        {
            if (ch == ' ')
                return true;
            if (ch == '\t')
                return true;
            return false;
        }

        /// <summary>
        /// Imports <c>Signal[]</c> from Matlab4 file.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Signal[] FromMatlab4(string filename)
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(filename), Encoding.ASCII))
                return FromMatlab4(br);
        }
        private static Signal[] FromMatlab4(BinaryReader br)
        {
            // Records are read back to back until the position reaches the stream length, which
            // also bounds the name lengths and row counts checked below.
            long ne = br.BaseStream.Length;

            List<Signal> signals = new List<Signal>();

            while (br.BaseStream.Position < ne)
            {
                MatlabHeader mh = new MatlabHeader(br);

                // Not supported.
                if (mh.DataFormat != 0)
                    throw new BrivaVikFileErrorException("Matlab file data format unsupported: " + mh.DataFormat);

                // The name length counts a final character that is dropped when the string is
                // built, so a length of 1 gives an empty name; lengths beyond the remaining bytes
                // are refused.
                if (mh.NameLength < 1 || mh.NameLength > ne - br.BaseStream.Position)
                    throw new BrivaVikFileErrorException("Matlab file name length invalid: " + mh.NameLength);

                string str = new string(br.ReadChars(mh.NameLength), 0, mh.NameLength - 1);

                // A two-character name ending in 'y' is a data channel whose first character is
                // its letter, as in "Ay".
                if (str.Length == 2 && str[1] == 'y')
                {
                    // load data

                    Signal sig;
                    switch (mh.DataType)
                    {
                        case Precission.Unsigned8:
                            // Each data type reads elements of its own byte size, and CheckedRows
                            // gets that size so the row count cannot exceed the bytes left.
                            var bsig = new SignalB(CheckedRows(br, (long)mh.Rows, 1, ne));
                            sig = bsig;
                            for (int i = 0; i < bsig.Data.Length; i++)
                                bsig.Data[i] = br.ReadByte();
                            break;
                        case Precission.Unsigned16:
                            var usig = new SignalUS(CheckedRows(br, (long)mh.Rows, 2, ne));
                            sig = usig;
                            for (int i = 0; i < usig.Data.Length; i++)
                                usig.Data[i] = br.ReadUInt16();
                            break;
                        case Precission.Signed16:
                            var ssig = new SignalS(CheckedRows(br, (long)mh.Rows, 2, ne));
                            sig = ssig;
                            for (int i = 0; i < ssig.Data.Length; i++)
                                ssig.Data[i] = br.ReadInt16();
                            break;
                        case Precission.Signed32:
                            var isig = new SignalI(CheckedRows(br, (long)mh.Rows, 4, ne));
                            sig = isig;
                            for (int i = 0; i < isig.Data.Length; i++)
                                isig.Data[i] = br.ReadInt32();
                            break;
                        case Precission.Single:
                            var fsig = new SignalF(CheckedRows(br, (long)mh.Rows, 4, ne));
                            sig = fsig;
                            for (int i = 0; i < fsig.Data.Length; i++)
                                fsig.Data[i] = br.ReadSingle();
                            break;
                        case Precission.Double:
                            var dsig = new SignalD(CheckedRows(br, (long)mh.Rows, 8, ne));
                            sig = dsig;
                            for (int i = 0; i < dsig.Data.Length; i++)
                                dsig.Data[i] = br.ReadDouble();
                            break;
                        default:
                            throw new BrivaVikFileErrorException("Matlab file data type unsupported: " + mh.DataType);
                    }
                    sig.Text = "Channel " + str[0];

                    // The x offset and scale start as NaN and stay so unless a matching start or
                    // interval record follows.
                    sig.OffsetX = double.NaN;
                    sig.ScaleX = double.NaN;

                    signals.Add(sig);

                    continue;
                }

                if (str.Length == 2 && str[1] == 'x')
                {
                    throw new BrivaVikFileErrorException("ETS data is currently not supported.");
                }

                if (str.Length == 6 && str.EndsWith("start"))
                {
                    if (mh.DataType == Precission.Double && mh.Rows == 1)
                    {
                        // The channel letter maps to a position in the list of signals read so
                        // far, 'A' to 0 and 'C' to 2. A channel's data record must therefore come
                        // before its start record, and the mapping matches only when channels
                        // appear in letter order from A.
                        int idx = (int)str[0] - 'A';
                        if (idx < 0 || idx >= signals.Count)
                            throw new BrivaVikFileErrorException("Could not read offset (channel " + str[0] + ") from file.");
                        signals[idx].OffsetX = br.ReadDouble();
                        continue;
                    }
                    else
                        throw new BrivaVikFileErrorException("Could not read offset (channel " + str[0] + ") from file.");
                }

                // An interval record follows the same rules and sets ScaleX instead of OffsetX.
                if (str.Length == 9 && str.EndsWith("interval"))
                {
                    if (mh.DataType == Precission.Double && mh.Rows == 1)
                    {
                        int idx = (int)str[0] - 'A';
                        if (idx < 0 || idx >= signals.Count)
                            throw new BrivaVikFileErrorException("Could not read scale (channel " + str[0] + ") from file.");
                        signals[idx].ScaleX = br.ReadDouble();
                        continue;
                    }
                    else
                        throw new BrivaVikFileErrorException("Could not read scale (channel " + str[0] + ") from file.");
                }

                // Any other name stops the import, so no record is ever skipped.
                throw new BrivaVikFileErrorException("Unknown header: " + str);
            }

            return signals.ToArray();
        }

        /// <summary>
        /// Rejects negative counts, counts above int.MaxValue, and counts whose elements would not
        /// fit in the bytes left; with 100 bytes remaining and 8-byte doubles, at most 100 / 8 = 12
        /// rows are allowed.
        /// </summary>
        private static int CheckedRows(BinaryReader br, long rows, int size, long ne)
        {
            if (rows < 0 || rows > int.MaxValue || rows > (ne - br.BaseStream.Position) / size)
                throw new BrivaVikFileErrorException("Matlab file row count invalid: " + rows);
            return (int)rows;
        }
    }
}
