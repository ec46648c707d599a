/*
 * Represents a signed mixed number as unsigned whole, numerator and denominator plus a sign char,
 * as in "-1 5/16". It can be built from parts, parsed from text, or approximated from a double by
 * a continued-fraction search bounded by a maximum denominator. Constructors that take parts or
 * text validate the denominator and then reduce the value, carrying an improper numerator into the
 * whole part, dividing out the greatest common divisor and turning negative zero into '+'.
 * Arithmetic builds new reduced instances; < and > compare through double, while == compares the
 * four stored fields. A static helper formats meters as feet and inches.
 */
using System;
using System.Text;

namespace Renraro
{
    public class PFraction
    {
        /*
            constructors:
                31.345                  (double)
                2 14.757                (whole, numerator, denominator)
                '- 1 5/16'              (sign, whole, numerator, denominator)
                '+Whole Numerator / Denominator'
        */

        #nullable enable
        private uint whole;
        public uint Whole { get { return whole; } }

        private uint numerator;
        public uint Numerator { get { return numerator; } }

        private uint denominator;
        public uint Denominator { get { return denominator; } }

        /// <summary>
        /// Only '-' means negative; any other char passed to a constructor is stored as is and
        /// treated as positive by the double conversion and by formatting.
        /// </summary>
        private char sign = '+';
        public char Sign { get { return sign; } }

        public PFraction( uint whole, uint numerator, uint denominator, char sign = '+' )
        {
            this.whole = whole;
            this.numerator = numerator;
            this.denominator = denominator;
            this.sign = sign;

            // Validation comes before reduce because ReduceFraction divides by the denominator.
            validate();
            reduce();
        }

        public PFraction( uint numerator, uint denominator, char sign = '+' )
            : this( 0, numerator, denominator, sign )
        { }

        /// <summary>
        /// A whole number is stored with numerator 0 over denominator 1.
        /// </summary>
        public PFraction( uint whole, char sign = '+' )
            : this( whole, 0, 1, sign )
        { }

        /// <summary>
        /// No validate call here; the approximation starts from denominator 1.
        /// </summary>
        public PFraction( double value, uint maxDenominator = 64, double accuracyPct = 0.0001 )
        {
            if ( value < 0 )
                sign = '-';
            value = Math.Abs( value );

            // Truncation splits, for example, 2.75 into whole 2 and 0.75, which is then
            // approximated as a fraction.
            whole = (uint)value;
            CalculateApproximateFraction( value - whole, out numerator, out denominator, maxDenominator, accuracyPct );

            reduce();
        }

        public PFraction( string fraction )
        {
            denominator = 1;
            try {
                // An empty string fails on s[0]; that and every other parse failure is rethrown
                // below as a PException.
                string s = fraction.Trim();
                if ( s[ 0 ] == '-' ) {
                    sign = '-';
                    s = s.Substring( 1 );
                }

                // Accepted forms: "7" gives whole 7, "5/16" gives 5/16, and "1 5/16" gives whole 1
                // plus 5/16, whole and numerator separated by whitespace.
                string[] sa = s.Split( '/' );
                if ( sa.Length > 1 ) {
                    denominator = uint.Parse( sa[ 1 ] );
                    sa = sa[ 0 ].Trim().Split();
                    if ( sa.Length > 1 ) {
                        numerator = uint.Parse( sa[ 1 ] );
                        whole = uint.Parse( sa[ 0 ] );
                    }
                    else {
                        numerator = uint.Parse( sa[ 0 ] );
                    }
                }
                else {
                    whole = uint.Parse( sa[ 0 ] );
                }
            }
            catch ( Exception ex ) {
                // validate runs outside this try, so a zero denominator raises its own PException
                // rather than "Not a fraction".
                throw new PException( string.Format( "Not a fraction '{0}'", fraction ), ex );
            };

            validate();
            reduce();
        }

        private void validate()
        {
            if ( denominator == 0 )
                throw new PException( "The denominator part of a fraction cannot be 0" );
        }

        private void reduce()
        {
            ReduceFraction( ref whole, ref numerator, ref denominator );

            // Normalizes negative zero, so "-0" and "0" compare equal under ==.
            if ( whole == 0 && numerator == 0 && sign == '-' )
                sign = '+';
        }

        public PFraction Reduce( uint maxDenominator = 64, double accuracyPct = 0.0001 )
        {
            // Rebuilds the value through double, so the result can be an approximation when the
            // exact denominator exceeds maxDenominator.
            return new PFraction( (double)this, maxDenominator, accuracyPct );
        }

        public override string ToString()
        {
            return format( whole, numerator, denominator, sign );
        }

        public override bool Equals( object obj )
        {
            // Equals and GetHashCode keep reference semantics, unlike the field-wise == operator.
            return base.Equals( obj );
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Examples: (1,5,16,'-') gives "-1 5/16"; (0,3,4,'+') gives "3/4"; (2,0,1,'+') gives "2";
        /// zero gives "0" with no sign.
        /// </summary>
        private static string format( uint whole, uint numerator, uint denominator, char sign )
        {
            string result = "";
            if ( whole > 0 )
                result += whole.ToString();

            if ( numerator > 0 && whole > 0 )
                result += " ";
            if ( numerator > 0 )
                result += string.Format( "{0}/{1}", numerator, denominator );

            if ( whole == 0 && numerator == 0 ) {
                result = "0";
            }
            else if ( sign == '-' ) {
                result = sign.ToString() + result;
            }

            return result;
        }

        #region operators
        public static explicit operator double( PFraction a )
        {
            double b = (double)a.numerator / a.denominator + a.whole;
            if ( a.sign == '-' )
                b *= -1;
            return b;
        }

        public static explicit operator PFraction( double a )
        {
            return new PFraction( a, 64, 0.0001 );
        }

        public static explicit operator PFraction( string a )
        {
            return new PFraction( a );
        }

        public static PFraction operator *( PFraction arg1, PFraction arg2 )
        {
            // Expands (w1 + n1/d1)(w2 + n2/d2) into four products summed as magnitudes, since
            // every term is built with '+', and then applies the sign rule. Example: 1 1/2 × 2/3
            // sums 0, 2/3, 0/2 and 2/6, which reduces to 1.
            PFraction result = new PFraction( arg1.whole * arg2.whole );
            result += new PFraction( arg1.whole * arg2.numerator, arg2.denominator );
            result += new PFraction( arg2.whole * arg1.numerator, arg1.denominator );
            result += new PFraction( arg1.numerator * arg2.numerator, arg1.denominator * arg2.denominator );

            result.sign = ( arg1.sign == arg2.sign ? '+' : '-' );
            return result;
        }

        public static PFraction operator /( PFraction arg1, PFraction arg2 )
        {
            // Multiplies by the reciprocal: w + n/d inverted is d/(w·d + n), keeping the divisor's
            // sign, so 1 1/2 becomes 2/3. A zero divisor produces denominator 0, which validate
            // rejects.
            return arg1 * new PFraction( 0, arg2.denominator, arg2.whole * arg2.denominator + arg2.numerator, arg2.sign );
        }

        public static PFraction operator +( PFraction a, PFraction b )
        {
            // this is the key thing .. one denominator
            uint denominator = a.denominator * b.denominator;

            // Same signs: whole parts add and numerators cross-multiply over d1·d2, so 1/2 + 1/3
            // gives 5/6.
            if ( a.sign == b.sign ) {
                char resultSign = a.sign;
                uint result_whole = a.whole + b.whole;

                uint result_numerator = a.numerator * b.denominator + b.numerator * a.denominator;

                return new PFraction( result_whole, result_numerator, denominator, resultSign );
            }
            else {
                // we do not have to reduce, because only the second or the first term can have 
                // a whole number, and if so then the numerator is smaller then denominator and 
                // since we remove whole numbers here one term will always have a numerator and 
                // the other not.

                // add- & subtraction rules are the same so we must compare terms, not signs
                // we cannot have whole numbers with different signs so we multiply terms with the common denominator
                long value = ( (long)a.numerator * (long)b.denominator ) + (long)a.whole * (long)denominator;
                // Different signs: both magnitudes, whole parts included, are scaled to the common
                // denominator and subtracted. Example: 1/2 + (−3/4) gives denominator 8 and value
                // 4 − 6 = −2, which becomes 2/8, reduced to 1/4 with b's sign '-'.
                value -= ( (long)b.numerator * (long)a.denominator ) + (long)b.whole * (long)denominator;
                // A positive difference means a's magnitude dominates, so a's sign wins; zero or a
                // negative difference takes b's sign, and a zero result is reset to '+' by reduce.
                char sign = value > 0 ? a.sign : b.sign;

                return new PFraction( 0, (uint)Math.Abs( value ), denominator, sign );
            }
        }

        public static PFraction operator -( PFraction a, PFraction b )
        {
            // Subtraction adds b with its sign flipped.
            PFraction c = new PFraction( b.whole, b.numerator, b.denominator,
                (b.sign == '+' ? '-' : '+') );
            return a + c;
        }

        public static bool operator >( PFraction a, PFraction b )
        {
            // Ordering goes through the double value, so unlike == it ignores how the parts are
            // stored.
            return (double)a > (double)b;
        }

        public static bool operator <( PFraction a, PFraction b )
        {
            return (double)a < (double)b;
        }

        /// <summary>
        /// Field-wise comparison works because every constructor reduces: 2/4 is stored as 1/2.
        /// ReferenceEquals makes two nulls equal.
        /// </summary>
        public static bool operator ==( PFraction a, PFraction b )
        {
            if ( ReferenceEquals( a, b ) )
                return true;
            if ( a is null || b is null )
                return false;
            if ( a.sign != b.sign )
                return false;
            if ( a.whole != b.whole )
                return false;
            if ( a.numerator != b.numerator )
                return false;
            if ( a.denominator != b.denominator )
                return false;

            return true;
        }

        public static bool operator !=( PFraction a, PFraction b )
        {
            return !( a == b );
        }

        #endregion
        #region static/extra

        /// <summary>
        /// Any failure of the string constructor, including null input, yields false with a null
        /// fraction.
        /// </summary>
        public static bool TryParse( string value, out PFraction? fraction )
        {
            bool result;
            try {
                fraction = new PFraction( value );
                result = true;
            }
            catch {
                fraction = null;
                result = false;
            }
            return result;
        }

        public static bool TryParse( object? value, out PFraction? fraction )
        {
            fraction = null;
            if ( value == null )
                return false;

            Type type = value.GetType();
            if ( type.IsValueType ) {
                try {
                    // this is the best way to recognize 20.4M and 435.43e6 recognised as double
                    double doubleValue = Convert.ToDouble( value );
                    fraction = (PFraction)doubleValue;
                    return true;
                }
                catch {
                }
            }
            else if ( type == typeof( string ) ) {
                var fr = value as string;
                return TryParse( fr, out fraction );
            }
            return false;
        }

        public static void ReduceFraction( ref uint whole, ref uint numerator, ref uint denominator )
        {
            // Examples: 7/4 gives whole2 1, so whole gains 1 and the numerator becomes 3 (3/4 is
            // already reduced); 6/8 divides by gcd 2 to give 3/4; 0/8 has gcd 8 and becomes 0/1.
            uint whole2 = numerator / denominator;
            if ( whole2 > 0 ) {
                whole += whole2;
                numerator -= whole2 * denominator;
            }
            if ( numerator != 1 ) {
                uint gcd = CalculateGreatestCommonDivisor( numerator, denominator );
                if ( gcd > 1 ) {
                    numerator /= gcd;
                    denominator /= gcd;
                }
            }
        }

        public static uint CalculateGreatestCommonDivisor( uint n1, uint n2 )
        {
            return Convert.ToUInt32( CalculateGreatestCommonDivisorINT( (int)n1, (int)n2 ) );
        }

        public static int CalculateGreatestCommonDivisorINT( int n1, int n2 )
        {
            /**************** by WIki ****************
            function gcd(a, b)
                if b == 0
                    return a
                else
                    return gcd(b, a mod b)
            ******************************************/
            if ( n2 == 0 )
                return n1;
            // Euclid's algorithm: (12,18) → (18,12) → (12,6) → (6,0), giving 6.
            return CalculateGreatestCommonDivisorINT( n2, ( n1 % n2 ) );
        }

        public static void CalculateApproximateFraction( double value, out uint numerator, out uint denominator,
                uint maxDenominator = 64, double accuracyPct = 0.0001, StringBuilder info = null )
        {
            /* note ! the equation for 0.999 (can be written with as many 9's as one want) places 
             * the numerator after the decimal point. So if there is room enough increase 
             * maxDenominator to let the numerator idealy be 0 after the decimal point
             */

            /* inspired by C# Cookbook - fractions */

            // sign disregarded
            value = Math.Abs( value );

            if ( info != null ) {
                info.AppendFormat( "Value to find approximate fraction for: {0}  [maxDenominator={1}, accuracyPct={2}]\r\n", value, maxDenominator, accuracyPct );
            }

            // Continued-fraction convergents: lastLastApprox/lastApprox hold the last two
            // numerators, seeded 1 and 0, and approx/approx_2 the last two denominators, seeded 0
            // and 1, for the recurrence x(k) = a·x(k−1) + x(k−2).
            uint lastLastApprox = 1;
            uint lastApprox = 0;
            uint approx = 0;
            uint approx_2 = 1;

            numerator = 0;
            denominator = 1;

            double press = value;
            double div;
            double retryDivider = double.NaN;
            for ( int i = 2; i < 1000; ++i ) {
                // The next continued-fraction term is the integer part of the current remainder.
                uint l_2 = (uint)Math.Floor( press );
                approxNext( l_2, ref lastLastApprox, ref lastApprox );
                approxNext( l_2, ref approx, ref approx_2 );

                // Stops before accepting a convergent whose denominator exceeds maxDenominator, so
                // the previous convergent stays in the out parameters.
                if ( Math.Abs( approx ) > maxDenominator )
                    break;

                div = (double)lastLastApprox / approx;

                // Stops when a convergent repeats the previous one, since no further progress is
                // being made.
                if ( div == retryDivider )
                    break;

                double diff = Math.Abs( Math.Abs( value ) - Math.Abs( div ) );
                diff /= Math.Abs( value );
                double pCt = 100 * diff;

                if ( info != null ) {
                    info.AppendFormat( "{0}/{1} = {2}          [ DIFF = {3:00.0000000000} % ]\r\n", lastLastApprox, approx, div, pCt );
                }

                numerator = lastLastApprox;
                denominator = approx;

                // Trace for 0.75: term 0 gives 0/1, 100% off; the remainder becomes 1/0.75, and
                // its term 1 gives 1/1, about 33% off; the search continues until the error is
                // below accuracyPct, the value is hit exactly, or a limit above stops it.
                if ( pCt < accuracyPct || div == value )
                    break;

                retryDivider = div;
                // The remainder's fractional part is inverted to produce the next term.
                press = 1 / ( press - l_2 );
            }
        }

        private static void approxNext( uint l2, ref uint n, ref uint nprevious )
        {
            // Compute next "n" as "(l_2 * n) + n(-1)". 
            uint next = ( l2 * n ) + nprevious;

            // A round trip.  Store n(-1) first for
            // next iteration of recurrence. 
            nprevious = n;
            // The previous value moves into nprevious before n advances, so the next step sees the
            // last two convergent parts.
            n = next;
        }

        private const double FEETPERMETER = 3.2808;
        private const double INCHESPERMETER = 39.37;

        public static string ConvertMeterToFootInch( double value, uint maxFractionDenominator = 64 )
        {
            char sign = value >= 0 ? '+' : '-';
            value = Math.Abs( value );

            // meter to feet and inch
            double fi = value * FEETPERMETER;

            // The feet are the truncated whole; the remaining fraction of a foot is converted back
            // to meters and then to inches. Example: 1 m is 3.2808 ft, so 3' plus 0.2808 ft, which
            // is about 3.37 inches for PFraction to approximate.
            uint feet = (uint)fi;

            double fractionCalc = fi - feet;
            fractionCalc = fractionCalc / FEETPERMETER * INCHESPERMETER;

            PFraction fraction = new PFraction( fractionCalc, maxFractionDenominator );

            string result = "";
            if ( sign == '-' )
                result += sign.ToString();

            if ( feet > 0 )
                result += feet.ToString() + "'";

            if ( (double)fraction > 0 ) {
                // A space is added only when something other than a lone sign precedes it: "-"
                // gets none, while "-3'" and "3'" do.
                if ( result.Length > 1 && result[ 0 ] == '-' || ( result.Length > 0 && result[ 0 ] != '-' ) )
                    result += " ";
                result += fraction + "\"";
            }

            return result;
        }
        #endregion

    }
#nullable restore
}
