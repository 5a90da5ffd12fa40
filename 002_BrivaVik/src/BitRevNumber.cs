/*
 * Steps a value through 0..count-1 in bit-reversed order for a power-of-two count; count 8 gives
 * 0, 4, 2, 6, 1, 5, 3, 7, then wraps to 0.
 */
namespace BrivaVik
{
    public struct BitRevNumber
    {
        private readonly uint _count;
        private uint _number;

        public static implicit operator uint(BitRevNumber n)
        {
            return n._number;
        }

        public static BitRevNumber operator ++(BitRevNumber n)
        {
            n.inc();
            return n;
        }

        public BitRevNumber(uint count)
        {
            _count = count;
            _number = 0;
        }

        /// <summary>
        /// Adds one at bit count/2 and carries toward bit 0; from 7 every bit clears and the number
        /// wraps to 0.
        /// </summary>
        void inc()
        {
            var bit = _count;
            var number = _number;

            while ((_number & (bit >>= 1)) != 0)
                number &= ~bit;

            number |= bit;
            _number = number;
        }

        public override string ToString()
        {
            return _number.ToString();
        }
    }
}
