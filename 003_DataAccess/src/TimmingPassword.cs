/*
 * Turns a login name and the current hour into a numeric code, and a code into a numeric password
 * string. Both steps reduce a SHA-256 hex string (or, in V2, the decimal text) to the sum of its
 * UTF-8 byte values times one constant, so the result depends only on which characters occur, not
 * their order.
 */
namespace DataAccess
{
    using System;
    using System.Text;

    public class TimmingPassword
    {
        public static long GetCodeOfUserAndTime(string loginName, DateTime time)
        {
            // The time parts are appended as plain numbers with no separators or zero padding, so
            // the code stays the same for every call within one hour.
            string sourceArray = Crypto.GetHash_SHA256(loginName + time.Year.ToString() + time.Month.ToString() + time.Day.ToString() + time.Hour.ToString());
            byte[] bytes = Encoding.UTF8.GetBytes(sourceArray);
            long num = 0L;
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                // The hex string has 64 ASCII characters, so the sum stays small enough for int
                // arithmetic before it is widened to long.
                num += bytes[i] * 0x525;
            }
            return num;
        }

        public static string GetPasswordOfCode(long Code)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Crypto.GetHash_SHA256(Code.ToString()));
            long num = 0L;
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                num += bytes[i] * 0x525L;
            }
            return num.ToString();
        }

        public static string GetPasswordOfCodeV2(long Code)
        {
            // Unlike GetPasswordOfCode, the digits of the code are summed directly without
            // hashing; a negative code also adds the byte of its minus sign.
            byte[] bytes = Encoding.UTF8.GetBytes(Code.ToString());
            long num = 0L;
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                num += bytes[i] * 0x525L;
            }
            return num.ToString();
        }

        /// <summary>
        /// Checks only against GetPasswordOfCode, not the V2 variant, using exact ordinal string
        /// equality.
        /// </summary>
        public static bool VerifyCodePassword(long Code, string password)
        {
            if (GetPasswordOfCode(Code) == password)
            {
                return true;
            }
            return false;
        }
    }
}
