/*
 * Decodes a fixed 20-byte record of five unsigned 32-bit fields from a binary stream. The
 * constructor fills the fields in declaration order, and the properties expose them, splitting the
 * first field into decimal digits.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BrivaVik.Signals {
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct MatlabHeader {
        private UInt32 type, mrows, ncols, imagf, namlen;

        public Format DataFormat {
            // Takes the thousands digit of type. For example, type 1020 gives (1020 - 20) / 1000 =
            // 1, and no property reads the hundreds digit.
            get { return ((Format) (int) ((type % 10000 - type % 1000) / 1000)); }
        }

        public Precission DataType {
            // Takes the tens digit, so 1020 gives (20 - 0) / 10 = 2, and the units digit below
            // gives 0.
            get { return ((Precission) (int) ((type % 100 - type % 10) / 10)); }
        }

        public SType MatrixType {
            get { return ((SType) (int) (type % 10)); }
        }

        public UInt32 Rows {
            get { return mrows; }
            set { mrows = value; }
        }

        public UInt32 Columns {
            get { return ncols; }
            set { ncols = value; }
        }

        public bool ImaginaryData {
            // Any stored value other than exactly 1 reads as false.
            get { return (imagf == 1); }
            set { imagf = (UInt32) (value ? 1 : 0); }
        }

        public int NameLength {
            get { return ((int) namlen); }
            set { namlen = (UInt32) value; }
        }

        /// <summary>
        /// Each read consumes four little-endian bytes, so the stream advances 20 bytes in field
        /// order.
        /// </summary>
        public MatlabHeader(BinaryReader br) {
            this.type = br.ReadUInt32();
            this.mrows = br.ReadUInt32();
            this.ncols = br.ReadUInt32();
            this.imagf = br.ReadUInt32();
            this.namlen = br.ReadUInt32();
        }
    }

}
