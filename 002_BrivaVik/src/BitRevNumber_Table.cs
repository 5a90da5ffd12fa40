/*
 * Yields the same bit-reversed sequence as BitRevNumber through a shared table of byte reversals.
 * Counts up to 256 shift the reversed index down, while larger counts reverse the counter's low
 * byte into the top bits and keep the reversed upper bits in _baseNumber, updated byte by byte on
 * each wrap.
 */
using System;

namespace BrivaVik
{
    public struct BitRevNumber_Table
    {
        private readonly uint _count;
        private readonly int _countBits;
        /// <summary>
        /// Built once with 256 entries and shared by every instance, so _tableBits is 8.
        /// </summary>
        private static uint[] _table;
        private static int _tableBits;

        private uint _baseNumber;
        private uint _number;
        private uint _index;
        private int _shift;

        public static implicit operator uint(BitRevNumber_Table n)
        {
            return n._number;
        }

        public static BitRevNumber_Table operator ++(BitRevNumber_Table n)
        {
            n.inc();
            return n;
        }

        private static void initializeTable(uint count)
        {
            uint y;
            uint i;

            y = 0;
            _table = new uint[count];

            i = 0;
            while (i < count)
            {
                _table[i] = y;

                uint bit = count;
                while ((y & (bit >>= 1)) != 0)
                    y &= ~bit;

                y |= bit;
                i++;
            }
            _tableBits = (int)Math.Log(_table.Length, 2);
        }

        public BitRevNumber_Table(uint count)
        {
            if (_table == null)
                initializeTable(256);

            this._count = count;
            this._countBits = (int)Math.Log(count, 2);
            _baseNumber = 0;
            _number = 0;
            _index = 0;
            // Negative below 256, so count 8 gives 3 - 8 = -5.
            _shift = _countBits - _tableBits;
        }

        void inc()
        {
            if (_count <= _table.Length)
            {
                if ((_index = _index + 1) == _count)
                    _index = 0;

                // Shifting the 8-bit reversal right by -_shift keeps the reversal of the low
                // _countBits bits, so index 1 with count 8 gives 128 >> 5 = 4.
                _number = _table[_index] >> -_shift;
                return;
            }

            if ((_index = _index + 1) != (uint)_table.Length)
            {
                _number = _table[_index] << _shift | _baseNumber;
                return;
            }

            // The low byte has wrapped, so the reversed upper bits are aligned to the top of the
            // word, and the table turns their top byte back into the next counter byte as a plain
            // value.
            _baseNumber <<= ((sizeof(uint) * 8) - (_countBits - _tableBits));
            _index = _table[_baseNumber >> ((sizeof(uint) * 8) - (_tableBits))];

            // A byte reaching 256 carries into the next byte, for up to three bytes above the low
            // one, and when all of them wrap _baseNumber returns to 0.
            if ((_index = _index + 1) == (uint)_table.Length)
            {
                _index = _table[(_baseNumber >> ((sizeof(uint) * 8) - (_tableBits + _tableBits))) & (_table.Length - 1)];

                if ((_index = _index + 1) == (uint)_table.Length)
                {
                    _index = _table[(_baseNumber >> ((sizeof(uint) * 8) - _tableBits - _tableBits - _tableBits)) & (_table.Length - 1)];

                    if ((_index = _index + 1) == (uint)_table.Length)
                        _baseNumber = 0;
                    else
                        _baseNumber = _table[_index] << ((sizeof(uint) * 8) - _tableBits - _tableBits - _tableBits);
                }
                else
                {
                    _baseNumber <<= (_tableBits + _tableBits);
                    _baseNumber = (_baseNumber >> (_tableBits + _tableBits)) | (uint)(_table[_index] << ((sizeof(uint) * 8) - (_tableBits + _tableBits)));
                }
            }
            else
            {
                _baseNumber <<= _tableBits;
                _baseNumber = (_baseNumber >> _tableBits) | (_table[_index] << ((sizeof(uint) * 8) - _tableBits));
            }
            // With count 1024 at the 256th step, _baseNumber is 0x80000000, and shifting it right
            // 30 gives 2, which is bit 8 reversed within 10 bits.
            _baseNumber >>= (int)((sizeof(uint) * 8) - (_countBits - _tableBits));
            
            _index = 0;
            _number = _table[_index] << _shift | _baseNumber;
        }

        public override string ToString()
        {
            return _number.ToString();
        }
    }
}
