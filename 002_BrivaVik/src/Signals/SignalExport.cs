namespace BrivaVik.Signals {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Globalization;



    /// <summary>
    /// Provides a static class that can be used to export Signal data.
    /// </summary>
    public static class SignalExport {
        /// <summary>
        /// Exports the Signal to a comma separated value (CSV) file using the specified X and Y titles.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="xTitle">Text of the first row of the X column.</param>
        /// <param name="yTitle">Text of the first row of the Y column.</param>
        /// <param name="s">Signal to export.</param>
        /// <see cref="ToDelimitedTextFile(string, string, string, char, Signal)"/>
        public static void ToCSV(string filename, string xTitle, string yTitle, Signal s) {
            ToDelimitedTextFile(filename, xTitle, yTitle, ',', s);
        }
        /// <summary>
        /// No X title is given, so the X header cell is written as empty quotes.
        /// </summary>
        public static void ToCSV(string filename, IList<Signal1> s) {
            ToDelimitedTextFile(filename, string.Empty, ',', s);
        }
        public static void ToCSV(string filename, params Signal1[] s) {
            ToDelimitedTextFile(filename, string.Empty, ',', s);
        }
        /// <summary>
        /// Exports the Signal to a comma separated value (CSV) file using the specified titles.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="xTitle">Text of the first row of the X column.</param>
        /// <param name="s">Signal to export.</param>
        /// <see cref="ToDelimitedTextFile(string, string, char, IList{Signal1})"/>
        public static void ToCSV(string filename, string xTitle, params Signal1[] s) {
            ToDelimitedTextFile(filename, xTitle, ',', s);
        }
        public static void ToCSV(string filename, string xTitle, IList<Signal1> s) {
            ToDelimitedTextFile(filename, xTitle, ',', s);
        }
        public static void ToCSV(string filename, XYSignalD s) {
            ToDelimitedTextFile(filename, ',', s);
        }
        public static void ToCSV(String filename, params XYSignalD[] s) {
            ToDelimitedTextFile(filename, ',', s);
        }



        /// <summary>
        /// Exports the Signal to a tab separated value (TSV) file using the specified X and Y titles.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="xTitle">Text of the first row of the X column.</param>
        /// <param name="yTitle">Text of the first row of the Y column.</param>
        /// <param name="s">Signal to export.</param>
        /// <see cref="ToDelimitedTextFile(string, string, string, char, Signal)"/>
        public static void ToTSV(string filename, string xTitle, string yTitle, Signal s) {
            ToDelimitedTextFile(filename, xTitle, yTitle, '\t', s);
        }
        /// <summary>
        /// Exports the Signal to a tab separated value (TSV) file using the specified titles.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="xTitle">Text of the first row of the X column.</param>
        /// <param name="s">Signal to export.</param>
        /// <see cref="ToDelimitedTextFile(string, string, char, IList{Signal1})"/>
        public static void ToTSV(string filename, string xTitle, params Signal1[] s) {
            ToDelimitedTextFile(filename, xTitle, '\t', s);
        }



        /// <summary>
        /// Exports the Signal to a delimited text file using the specified X  and Y titles and delimitor.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="xTitle">Text of the first row of the X column.</param>
        /// <param name="yTitle">Text of the first row of the Y column.</param>
        /// <param name="delimitor">Character to use in the file to separate the X and Y values.</param>
        /// <param name="s">Signal to export.</param>
        public static void ToDelimitedTextFile(string filename, string xTitle, string yTitle, char delimitor, Signal s) {
            int i;
            StreamWriter sw = null;
            try {
                sw = File.CreateText(filename);
                // The header is written before the type check. An unsupported signal therefore
                // leaves a file that holds only this row, and the finally block still closes it.
                sw.WriteLine("\"" + xTitle + "\"" + delimitor + "\"" + yTitle + "\"");
                if (s is SignalS) {
                    SignalS sig = (SignalS)s;
                    for (i = 0; i < s.Data.Length; i++) {
                        // X is OffsetX + i * ScaleX, and Y is OffsetY + Data[i] * ScaleY. For
                        // example, OffsetX 0.5, ScaleX 0.1 and i 3 give X 0.8. Data 200, ScaleY
                        // 0.01 and OffsetY -1 give Y 1.
                        sw.WriteLine((sig.OffsetX + i * sig.ScaleX).ToString(CultureInfo.InvariantCulture) + delimitor +
                            (sig.OffsetY + sig.Data[i] * sig.ScaleY).ToString(CultureInfo.InvariantCulture));
                    }
                } else if (s is SignalUS) {
                    SignalUS sig = (SignalUS)s;
                    for (i = 0; i < s.Data.Length; i++) {
                        // For SignalUS, conversion is left to the signal's own ConvertX and
                        // GetValue.
                        sw.WriteLine(sig.ConvertX(i).ToString(CultureInfo.InvariantCulture) + delimitor + sig.GetValue(i).ToString(CultureInfo.InvariantCulture));
                    }
                } else {
                    throw new NotSupportedException("Signals of type \"" + s.GetType().Name +
                        "\" are not supported.");
                }
            }
            finally {
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Exports the Signals to a delimited text file using the specified X title and delimitor.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="xTitle">Text of the first row of the X column.</param>
        /// <param name="delimitor">Character to use to separate values in the file.</param>
        /// <param name="l">Signals to export.</param>
        public static void ToDelimitedTextFile(string filename, string xTitle, char delimitor, IList<Signal1> l) {
            if (!CheckOffsetScaleAndDataLength(l)) {
                // The check also rejects lists whose non-null signals differ in Length.
                throw new ArgumentException("Signals must have the same OffsetX and ScaleX");
            }
            using (StreamWriter sw = File.CreateText(filename)) {
                int i1;
                // Index of the first non-null signal. Its ConvertX and Length drive every data
                // row. That is sound only because the check above requires matching OffsetX,
                // ScaleX and Length across the non-null signals.
                int index = -1;
                string str = "\"" + xTitle + "\"";
                for (i1 = 0; i1 < l.Count; i1++) {
                    string s = "";
                    if (l[i1] != null) {
                        s = l[i1].Text;
                        if (index == -1) {
                            index = i1;
                        }
                    }
                    str += delimitor + "\"" + s + "\"";
                }
                sw.WriteLine(str.ToString());
                // The X axis is shared, so its unit row uses the first non-empty X quantity found.
                // If none is found, the cell is left as empty quotes.
                string quantity = "";
                for (int i = 0; i < l.Count; i++) {
                    if (l[i] != null && l[i].UnitX != null && l[i].UnitX.Quantity != null && l[i].UnitX.Quantity != "") {
                        quantity = l[i].UnitX.Quantity;
                        break;
                    }
                }
                str = "\"" + quantity + "\"";
                for (int i = 0; i < l.Count; i++) {
                    string quantityY = "";
                    // Y quantities are written per signal. A null signal or a missing unit gives
                    // an empty quoted cell, so the unit row lines up with the title row.
                    if (l[i] != null && l[i].UnitY != null && l[i].UnitY.Quantity != null) {
                        quantityY = l[i].UnitY.Quantity;
                    }
                    str += delimitor + "\"" + quantityY + "\"";
                }
                sw.WriteLine(str.ToString());
                // Each row holds one shared X value followed by one Y column per list entry, so
                // all signals are sampled at the same index i.
                for (int i = 0; i < l[index].Length; i++) {
                    str = l[index].ConvertX(i).ToString(CultureInfo.InvariantCulture);
                    for (int j = 0; j < l.Count; j++) {
                        if (l[j] != null) {
                            str = str + delimitor + l[j].GetValue(i).ToString(CultureInfo.InvariantCulture);
                        } else {
                            // A null signal still gets an empty cell, which keeps later columns
                            // under their header titles.
                            str += delimitor + "";
                        }
                    }
                    sw.WriteLine(str);
                }
            }
        }

        public static void ToDelimitedTextFile(string filename, char delimitor, params XYSignalD[] s) {
            using (StreamWriter sw = File.CreateText(filename)) {
                if (s.Length > 0) {
                    // The first signal's header is written without a null check. Null entries
                    // after it are left out of both the header and the rows. Their columns are
                    // dropped rather than left empty.
                    string str = "\"" + s[0].UnitX.Quantity + "\"" + delimitor + "\"" + s[0].UnitY.Quantity + "\"";

                    for (int i = 1; i < s.Length; i++) {
                        if (s[i] != null) {
                            str += delimitor + "\"" + s[i].UnitX.Quantity + "\"" + delimitor + "\"" + s[i].UnitY.Quantity + "\"";
                        }
                    }
                    sw.WriteLine(str);

                    // The row count follows s[0]. A shorter signal yields empty quoted pairs for
                    // the extra rows, and samples past s[0]'s length are not written.
                    for (int i = 0; i < s[0].Length; i++) {
                        str = GetTimeAndValueFromIndex(s[0], i, delimitor);
                        for (int j = 1; j < s.Length; j++) {
                            if (s[j] != null) {
                                str += delimitor + GetTimeAndValueFromIndex(s[j], i, delimitor);
                            }
                        }
                        sw.WriteLine(str);
                    }
                }
            }
        }

        public static void ToDelimitedTextFile(string filename, char delimitor, XYSignalD s) {
            using (StreamWriter sw = File.CreateText(filename)) {
                sw.WriteLine("\"" + s.UnitX.Quantity + "\"" + delimitor + "\"" + s.UnitY.Quantity + "\"");
                for (int i = 0; i < s.DataLength; i++) {
                    sw.WriteLine(GetTimeAndValueFromIndex(s, i, delimitor));
                }
            }
        }

        /// <summary>
        /// Gets the string of for a signal T and V.
        /// </summary>
        /// <param name="s">The signal.</param>
        /// <param name="sample">The sample.</param>
        /// <param name="delimitor">The delimitor.</param>
        private static string GetTimeAndValueFromIndex(XYSignal s, int sample, char delimitor) {
            if (s is XYSignalD) {
                // The cast selects the XYSignalD overload rather than recursing into this one. Any
                // other XYSignal type yields an empty pair.
                return GetTimeAndValueFromIndex((XYSignalD)s, sample, delimitor);
            } else {
                return "\"\"" + delimitor + "\"\"";
            }
        }

        /// <summary>
        /// Gets the string of for a signal D time and V.
        /// </summary>
        /// <param name="s">The signal.</param>
        /// <param name="sample">The sample.</param>
        /// <param name="delimitor">The delimitor.</param>
        private static string GetTimeAndValueFromIndex(XYSignalD s, int sample, char delimitor) {
            // An index outside the data gives a pair of empty quoted cells, so signals of
            // different lengths keep their column positions.
            if (sample >= 0 && sample < s.DataLength) {
                return
                    "\"" + s.Data[sample].X + "\"" +
                    delimitor +
                    "\"" + s.Data[sample].Y + "\"";
            } else {
                return "\"\"" + delimitor + "\"\"";
            }
        }

        /// <summary>
        /// Checks that every non-null signal shares ScaleX, OffsetX and Length. NaN marks "no value
        /// seen yet", so the first non-null signal sets the reference values. Null entries are
        /// skipped, and an empty or all-null list passes.
        /// </summary>
        private static bool CheckOffsetScaleAndDataLength(IList<Signal1> s) {
            double scaleX = double.NaN;
            double offsetX = double.NaN;
            double length = double.NaN;
            for (int i = 0; i < s.Count; i++) {
                if (s[i] != null) {
                    if (double.IsNaN(scaleX)) {
                        scaleX = s[i].ScaleX;
                    } else if (scaleX != s[i].ScaleX) {
                        return false;
                    }
                    if (double.IsNaN(offsetX)) {
                        offsetX = s[i].OffsetX;
                    } else if (offsetX != s[i].OffsetX) {
                        return false;
                    }
                    if (double.IsNaN(length)) {
                        length = s[i].Length;
                    } else if (length != s[i].Length) {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Exports the Signal to a delimited text file using the signal texts as titles and the specified delimitor.
        /// </summary>
        /// <param name="filename">Full path to the file to write.</param>
        /// <param name="delimitor">Character to use to separate values in the file.</param>
        /// <param name="s">Signal to export.</param>
        public static void ToDelimitedTextFile(string filename, char delimitor, params Signal1[] s) {
            using (StreamWriter sw = File.CreateText(filename)) {
                int i, j;
                string str;

                // Requires at least one non-null signal, since s[0] is read directly. Each signal
                // gets its own X and Y column pair, with titles prefixed "[X] " and "[Y] ".
                str = "\"[X] " + s[0].Text + "\"" + delimitor + "\"[Y] " + s[0].Text + "\"";
                for (i = 1; i < s.Length; i++) {
                    str = str + delimitor + "\"[X] " + s[i].Text + "\"" + delimitor + "\"[Y] " + s[i].Text + "\"";
                }
                sw.WriteLine(str);
                // Rows follow the first signal's length. Each signal's X is computed from its own
                // offset and scale, so unequal spacing is allowed here.
                for (i = 0; i < s[0].Data.Length; i++) {
                    if (s[0].Data.Length > i) {
                        str = (s[0].OffsetX + i * s[0].ScaleX).ToString(CultureInfo.InvariantCulture) + delimitor + s[0].GetValue(i).ToString(CultureInfo.InvariantCulture);
                    } else {
                        str = delimitor.ToString();
                    }
                    for (j = 1; j < s.Length; j++) {
                        if (s[j].Data.Length > i) {
                            str = str + delimitor + (s[j].OffsetX + i * s[j].ScaleX).ToString(CultureInfo.InvariantCulture) + delimitor + s[j].GetValue(i).ToString(CultureInfo.InvariantCulture);
                        } else {
                            // A signal shorter than the current row gets two empty cells, keeping
                            // its X/Y pair aligned.
                            str = str + delimitor + delimitor;
                        }
                    }
                    sw.WriteLine(str);
                }
            }
        }
    }
}
