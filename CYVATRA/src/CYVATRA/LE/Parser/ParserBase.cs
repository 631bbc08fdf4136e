/*
 * Turns a raw byte buffer from a device into a ParseResult, or returns null when no number can be
 * read. ParserBase gives every parser the same entry point; ParserShccTv reads plain text up to
 * the first space, while ParserTiProtocol reads a framed packet with a two-byte header, flag,
 * family and type bytes, and a length-prefixed run of digits. Both parsers turn comma bytes into a
 * dot and parse with the invariant culture, so a decimal comma from the device still gives a
 * number.
 */
using System.Globalization;
using System.Text;


namespace CYVATRA.LE.Parser
{
    abstract class ParserBase
    {
        public abstract ParseResult parseData(byte[] value, int length, bool parseExtra);      
    }

    class ParserShccTv : ParserBase
    {
        public override ParseResult parseData(byte[] value, int length, bool parseExtra)
        {
            ParseResult res = null;
            StringBuilder sb = new StringBuilder();

            int symbolsCnt = 0;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    // A space ends the number, and symbolsCnt then gives the space's index, which
                    // the unit check uses to find the bytes after it.
                    if (value[i] == 32) break;
                    if (value[i] == 44)
                    {
                        sb.Append('.');
                    }
                    else
                    {
                        sb.Append((char)value[i]);
                    }
                    symbolsCnt++;
                }
            }


            double parsedValue = 0;

            // For the bytes "1,25 MM" with length 7, sb holds "1.25" and symbolsCnt is 4, so bytes
            // 5 and 6 are checked for "MM".
            if (double.TryParse(sb.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue))
            {
                bool inches = true;

                // "MM" after the space marks millimetres; without it the value is in inches.
                if ((symbolsCnt + 2 < length) && (symbolsCnt + 2 < value.Length) &&
                    value[symbolsCnt + 1] == 'M' && value[symbolsCnt + 2] == 'M')
                {
                    inches = false;
                }

                res = new ParseResult(0, 0, false, inches, parsedValue);
            }
            return res;
        }
    }

    class ParserTiProtocol : ParserBase
    {
        public override ParseResult parseData(byte[] value, int length, bool parseExtra)
        {
            ParseResult res = null;

            uint xPos = 0;
            uint flags = 0;
            uint family = 0;
            uint type = 0;
            uint digCount = 0;
            double parsedValue = 0;

            bool isHoldEnabled = false;
            bool isUnitMm = false;

            if (value == null) return res;
            if (length > value.Length) length = value.Length;

            // A packet shorter than 8 bytes or without the 0x1E 0x2C header returns null.
            if ((length < 8) || (value[0] != 0x1e) || (value[1] != 0x2c)) return res;

            xPos = 2;

            flags = value[xPos++];
            family = value[xPos++];
            type = value[xPos++];
            // These two bytes are skipped, so the digit count is always read at index 7.
            xPos++;
            xPos++;


            digCount = value[xPos++];

            StringBuilder sb = new StringBuilder();
            // A count of zero, above 10, or running past length leaves sb empty, so TryParse fails
            // and null is returned.
            if ((digCount > 0) && (digCount <= 10) && (xPos + digCount <= length))
            {
                for (int i = 0; i < digCount; i++)
                {
                    if (value[i + xPos] == 0x2c)
                    {
                        sb.Append('.');
                    }
                    else
                        sb.Append((char)(value[i + xPos]));
                }
                xPos += digCount;
            }
            

            if (double.TryParse(sb.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue))
            {
                // Flag bits: 4 negates the value, 2 sets hold, 1 means millimetres; for example,
                // flags 0x05 gives a negative value in millimetres.
                if ((4 & flags) != 0)
                {
                    parsedValue *= -1.0;
                }

                if ((2 & flags) != 0)
                {
                    isHoldEnabled = true;
                }

                if ((1 & flags) != 0)
                {
                    isUnitMm = true;
                }

                // ParseResult takes the inch flag, so millimetres pass as false.
                res = new ParseResult(family, type, isHoldEnabled, !isUnitMm, parsedValue);
                
                // The series count is read at a fixed offset of five bytes before the end, and
                // only when bytes remain after the digits.
                if ((parseExtra) && ((xPos) < length))
                {
                    res.seriesCnt = value[length - 5];
                }
            }
            return res;
        }
    }

}
