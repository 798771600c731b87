using System;
using System.Collections.Generic;
using System.Numerics;

namespace Common
{
    public class Fraction
    {
        /// <summary>
        /// Fraction class, this class has properties denumerator and numerator
        /// </summary>
        private BigInteger pNumerator;
        private BigInteger pDenumerator;
        public Fraction()
        {
            // Zero is stored as 0/1, the form MinFraction produces for any zero numerator.
            this.Numerator = 0;
            this.Denumerator = 1;
        }
        public Fraction(decimal d)
        {
            Fraction SetFraction= new Fraction();
            // Byte 2 of the fourth decimal.GetBits element is the decimal's scale, the count of
            // digits after the point, from 0 to 28.
            int DecimalPosition = Convert.ToInt32(BitConverter.GetBytes(decimal.GetBits(d)[3])[2]);
            // Scales 0 to 5 get an exact power-of-ten denominator, e.g. 0.5m gives 5/10, while
            // scales 6 to 28 go through the continued-fraction approximation.
            if (DecimalPosition < 6)
            {
                // Multiplying by 10^scale gives an exact whole decimal, which converts to
                // BigInteger without loss.
                SetFraction.Numerator = (BigInteger)(d * (decimal)Math.Pow(10, DecimalPosition));
                // At most 10^5 here, so the int conversion cannot overflow.
                SetFraction.Denumerator = Convert.ToInt32(Math.Pow(10, (double)DecimalPosition));
            }
            else
            {
                double NumberSign = 1;
                if (d < 0)
                    NumberSign = -1;
                // GetFraction works on the magnitude and the sign is put back on the numerator
                // alone, keeping the denominator positive.
                SetFraction = GetFraction(Math.Abs(d));
                SetFraction.Numerator = SetFraction.Numerator * (BigInteger)NumberSign;
            }
            // These setters do no reduction, so 1.25m stays 125/100 until an operator reduces it.
            Numerator = SetFraction.Numerator;
            Denumerator = SetFraction.Denumerator;
        }
        private Fraction GetFraction(decimal d)
        {
            // Each pass records the integer part of LastFraction as a term and then inverts the
            // remaining fractional part, giving at most 21 terms.
            decimal LastFraction = d;
            List<BigInteger> GetFractionList = new List<BigInteger>();
            for (int i = 0; i <= 20; i++)
            {
                // The BigInteger decimal constructor truncates, so this is the integer part of the
                // current remainder.
                GetFractionList.Add(new BigInteger(LastFraction));
                double NewFraction = GetContinuedFraction(GetFractionList).ToDouble();
                // The comparison is in double, so expansion stops once the convergent matches d to
                // double precision.
                if ((double)d == NewFraction)
                    break;
                try
                {
                    // A zero fractional part makes this divide by zero; the catch ends the
                    // expansion with the terms gathered so far.
                    LastFraction = 1 / (LastFraction - decimal.Truncate(LastFraction));
                }
                catch (Exception)
                {
                    break;
                }
            }
            return GetContinuedFraction(GetFractionList);
        }
        /// <summary>
        /// Return continued fraction equavalent
        /// Continued fraction of following example:
        /// 3 + 1/(5+1/7)
        /// Returns a new equavalent fraction
        /// </summary>
        private Fraction GetContinuedFraction(List<BigInteger> d)
        {
            // The terms are folded from the last one back, e.g. [3,5,7]: start 7/1, then 5 + 1/7 =
            // 36/7, then 3 + 7/36 = 115/36.
            Fraction GetCF = new Fraction();
            GetCF.Numerator = d[(d.Count - 1)];
            GetCF.Denumerator = 1;
            for (int i = d.Count - 2; i >= 0; i--)
            {
                // Once the running value has a zero denominator it is kept unchanged for all
                // remaining terms.
                if (GetCF.Denumerator == 0)
                    continue;
                GetCF = new Fraction(d[i], 1) + (1 / GetCF);
            }
            return GetCF;
        }
        /// <summary>
        /// The sign moves to the numerator and the result is reduced, e.g. (4, -6) becomes -4/6 and
        /// then -2/3.
        /// </summary>
        public Fraction(BigInteger teller_value, BigInteger nevner_value)
        {
            Numerator = teller_value;
            Denumerator = nevner_value;
            if (Denumerator < 0)
            {
                Numerator *= -1;
                Denumerator *= -1;
            }
            Fraction NewFraction = new Fraction();
            NewFraction.Numerator = Numerator;
            NewFraction.Denumerator = Denumerator;
            NewFraction = MinFraction(NewFraction);
            Numerator = NewFraction.Numerator;
            Denumerator = NewFraction.Denumerator;
        }
        /// <summary>
        /// Both setters are public and skip the sign and reduction steps, which the helpers use for
        /// unreduced intermediate values.
        /// </summary>
        public BigInteger Numerator { get => pNumerator; set => pNumerator = value; }
        public BigInteger Denumerator { get => pDenumerator; set => pDenumerator = value; }
        public static Fraction operator -(Fraction N1)
        {
            var lengd = new Fraction(-1 * N1.Numerator, N1.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;
        }
        /// <summary>
        /// Both sides are brought to the denominator d1*d2, e.g. 1/2 + 1/3 gives 3/6 + 2/6 = 5/6.
        /// </summary>
        public static Fraction operator +(Fraction N1, Fraction N2)
        {
            Fraction FNumber1 = new Fraction();
            Fraction FNumber2 = new Fraction();
            FNumber1.Numerator = N1.Numerator * N2.Denumerator;
            FNumber1.Denumerator = N1.Denumerator * N2.Denumerator;
            FNumber2.Numerator = N2.Numerator * N1.Denumerator;
            FNumber2.Denumerator = N2.Denumerator * N1.Denumerator;
            Fraction lengd = new Fraction(FNumber1.Numerator + FNumber2.Numerator, FNumber1.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;

        }
        /// <summary>
        /// The integer is scaled to N2's denominator, e.g. 2 + 1/3 gives 6/3 + 1/3 = 7/3.
        /// </summary>
        public static Fraction operator +(BigInteger N1, Fraction N2)
        {
            Fraction FNumber1 = new Fraction();
            Fraction FNumber2 = new Fraction();
            FNumber1.Numerator = (N1 * N2.Denumerator);
            FNumber1.Denumerator = (N2.Denumerator);
            FNumber2.Numerator = N2.Numerator;
            FNumber2.Denumerator = N2.Denumerator;
            Fraction lengd = new Fraction(FNumber1.Numerator + FNumber2.Numerator, FNumber1.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;

        }
        /// <summary>
        /// This is repeated multiplication N2 times from 1/1, so (2/3)^3 = 8/27, and any N2 of zero
        /// or below returns 1/1.
        /// </summary>
        public static Fraction operator ^(Fraction N1, int N2)
        {
            Fraction ReturnFraction = new Fraction(1, 1);
            for (int i = 0; i <= N2 - 1; i++)
                ReturnFraction *= N1;
            ReturnFraction = MinFraction(ReturnFraction);
            return ReturnFraction;
        }
        /// <summary>
        /// This is cross-multiplication as in +, e.g. 1/2 - 1/3 gives 3/6 - 2/6 = 1/6.
        /// </summary>
        public static Fraction operator -(Fraction N1, Fraction N2)
        {
            Fraction FNumber1 = new Fraction();
            Fraction FNumber2 = new Fraction();
            FNumber1.Numerator = N1.Numerator * N2.Denumerator;
            FNumber1.Denumerator = N1.Denumerator * N2.Denumerator;
            FNumber2.Numerator = N2.Numerator * N1.Denumerator;
            FNumber2.Denumerator = N2.Denumerator * N1.Denumerator;
            Fraction lengd = new Fraction(FNumber1.Numerator - FNumber2.Numerator, FNumber1.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;

        }
        /// <summary>
        /// For example, 1 - 1/4 gives 4/4 - 1/4 = 3/4.
        /// </summary>
        public static Fraction operator -(BigInteger N1, Fraction N2)
        {
            Fraction FNumber1 = new Fraction();
            Fraction FNumber2 = new Fraction();
            FNumber1.Numerator = (N1 * N2.Denumerator);
            FNumber1.Denumerator = (1 * N2.Denumerator);
            FNumber2.Numerator = N2.Numerator;
            FNumber2.Denumerator = N2.Denumerator;
            Fraction lengd = new Fraction(FNumber1.Numerator - FNumber2.Numerator, FNumber1.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;

        }
        /// <summary>
        /// For example, 5/2 - 1 gives 5/2 - 2/2 = 3/2.
        /// </summary>
        public static Fraction operator -(Fraction N1, BigInteger N2)
        {
            Fraction FNumber1 = new Fraction();
            Fraction FNumber2 = new Fraction();
            FNumber1.Numerator = N1.Numerator;
            FNumber1.Denumerator = N1.Denumerator;
            FNumber2.Numerator = (N2 * N1.Denumerator);
            FNumber2.Denumerator = (N1.Denumerator);
            Fraction lengd = new Fraction(FNumber1.Numerator - FNumber2.Numerator, FNumber1.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;

        }
        public static Fraction operator *(Fraction N1, Fraction N2)
        {
            Fraction lengd = new Fraction(N1.Numerator * N2.Numerator,
                N1.Denumerator * N2.Denumerator);
            lengd = MinFraction(lengd);
            return lengd;
        }
        /// <summary>
        /// This multiplies by the reciprocal, with N2's sign moved into the result's numerator so
        /// the denominator stays non-negative, e.g. (1/2)/(-3/4) gives -4/6, reduced to -2/3. A
        /// zero N2 yields a zero denominator without throwing.
        /// </summary>
        public static Fraction operator /(Fraction N1, Fraction N2)
        {
            var temp = 1;
            var TempNumerator = new BigInteger();
            if (N2.Numerator < 0)
            {
                temp = -1;
                TempNumerator = N2.Numerator * -1;
            }
            else
            {
                TempNumerator = (N2.Numerator);
            }
            Fraction lengd = new Fraction(temp * N1.Numerator * N2.Denumerator, N1.Denumerator * TempNumerator);
            return lengd;
        }
        public static Fraction operator /(double N1, Fraction N2)
        {
            var temp = 1;
            var TempNumerator = new BigInteger();
            if (N2.Numerator < 0)
            {
                temp = -1;
                TempNumerator = N2.Numerator * -1;
            }
            else
            {
                TempNumerator = (N2.Numerator);
            }
            // The product N1 times the denominator is formed in double and truncated to
            // BigInteger, e.g. 1/(3/4) gives 4/3.
            Fraction lengd = new Fraction((BigInteger)(temp * Convert.ToDouble(N1 * (double)N2.Denumerator)), TempNumerator);
            return lengd;
        }
        /// <summary>
        /// This divides both parts by their GCD in place and returns the same object. After one
        /// division the GCD is 1, so the loop's second pass only confirms it. For example, 0/4
        /// becomes 0/1 and 5/0 becomes 1/0.
        /// </summary>
        static Fraction MinFraction(Fraction FratNumber)
        {
            BigInteger GCD = new BigInteger();
            do
            {
                GCD = BigInteger.GreatestCommonDivisor(FratNumber.Numerator, FratNumber.Denumerator);
                // A GCD of 0 happens only for 0/0, which would otherwise divide by zero.
                if (GCD == 0) break;
                FratNumber.Numerator = (FratNumber.Numerator / GCD);
                FratNumber.Denumerator = (FratNumber.Denumerator / GCD);
            }
            while (GCD != 1);

            return FratNumber;
        }
        public double ToDouble()
        {
            int LengdNumerator = 0;
            int LengdDenumerator = 0;
            int PreciseNumber = 0;

            LengdNumerator = GetNumberOfDigits(this.Numerator);
            LengdDenumerator = GetNumberOfDigits(this.Denumerator);

            // Math.Log10(Double.MaxValue) is about 308.25, so this is 307, the most digits that
            // convert to double without overflow.
            PreciseNumber = (int)Math.Log10(Double.MaxValue) - 1;

            double _fraction = 0;
            // When both parts have at most 307 digits the division is done directly in double.
            if (PreciseNumber >= LengdDenumerator && PreciseNumber >= LengdNumerator)
            {
                _fraction = (double)this.Numerator /
                      (double)this.Denumerator;
            }
            else
            if (PreciseNumber < LengdNumerator && PreciseNumber < LengdDenumerator)
            {
                // When both parts are too long, each is cut to 307 leading digits and the result
                // is rescaled, e.g. 310 and 309 digits drop 3 and 2 digits, so the quotient is
                // multiplied by 10^1.
                int NumeratorLengdCount = 0;
                int DenumeratorLengdCount = 0;
                NumeratorLengdCount = LengdNumerator - PreciseNumber;
                DenumeratorLengdCount = LengdDenumerator - PreciseNumber;
                BigInteger ScaledNumerator = this.Numerator / BigInteger.Pow(10, NumeratorLengdCount);
                BigInteger ScaledDenumerator = this.Denumerator / BigInteger.Pow(10, DenumeratorLengdCount);
                _fraction = (double)ScaledNumerator /
                    (double)ScaledDenumerator;
                _fraction *= Math.Pow(10, (NumeratorLengdCount - DenumeratorLengdCount));
            }
            else
            if (PreciseNumber < LengdDenumerator)
            {
                // Only the denominator is cut, and the quotient is divided by the dropped power of
                // ten.
                int DenumeratorLengdCount = 0;
                DenumeratorLengdCount = LengdDenumerator - PreciseNumber;
                BigInteger ScaledDenumerator = this.Denumerator / BigInteger.Pow(10, DenumeratorLengdCount);
                _fraction = (double)this.Numerator /
                    (double)ScaledDenumerator;
                _fraction /= Math.Pow(10, DenumeratorLengdCount);
            }
            else
            if (PreciseNumber < LengdNumerator)
            {
                // Only the numerator is cut, and the quotient is multiplied by the dropped power
                // of ten.
                int NumeratorLengdCount = 0;
                NumeratorLengdCount = LengdNumerator - PreciseNumber;
                BigInteger ScaledNumerator = this.Numerator / BigInteger.Pow(10, NumeratorLengdCount);
                _fraction = (double)ScaledNumerator /
                    (double)this.Denumerator;
                _fraction *= Math.Pow(10, NumeratorLengdCount);
            }
            return _fraction;
        }

        /// <summary>
        /// The digit count is floor(log10|d|) + 1, e.g. 999 gives 3 and 1000 gives 4, and zero
        /// counts as one digit.
        /// </summary>
        private int GetNumberOfDigits(BigInteger d)
        {
            int result = 0;
            if (d < 0)
                d *= -1;
            if (d == 0)
                result = 1;
            else
                result = (int)(BigInteger.Log10((BigInteger)d) + 1);
            return result;
        }
        /// <summary>
        /// Fractions with a denominator other than 1 print only the integer quotient, truncated
        /// toward zero, so 7/2 gives "3" and -7/2 gives "-3".
        /// </summary>
        public override string ToString()
        {
            string ReturnString = "";
            if (Numerator == 0)
                ReturnString = "0";
            else if (Denumerator == 1)
                ReturnString = Numerator.ToString();
            else
                ReturnString = Convert.ToString((Numerator / Denumerator).ToString());
            return ReturnString;
        }
    }
}
