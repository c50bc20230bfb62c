/*
 * Produces and checks two kinds of stored digests: an unsalted lowercase-hex SHA-256 of a string,
 * and a salted PBKDF2 (Rfc2898DeriveBytes) password hash packed into Base64. Each verifier
 * recomputes the digest from the candidate input and compares it with the stored one, so hashing
 * and verifying must keep the same salt size, iteration count, subkey length and byte layout.
 */
namespace DataAccess
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;

    public static class Crypto
    {
        /// <summary>
        /// These match the literals 0x3e8, 0x20 and 0x10 used below; changing one side alone stops
        /// existing stored hashes from verifying.
        /// </summary>
        private const int PBKDF2IterCount = 1000;
        private const int PBKDF2SubkeyLength = 0x20;
        private const int SaltSize = 0x10;

        public static string GetHash_SHA256(string input)
        {
            byte[] bytes = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 32-byte digest always yields
                // a 64-character string.
                builder.Append(bytes[i].ToString("x2"));
            }
            return builder.ToString();
        }

        public static string HashPassword_MD5(string password)
        {
            byte[] destinationArray;
            byte[] bytes;
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }
            // Passing a salt size makes Rfc2898DeriveBytes generate a fresh random 16-byte salt,
            // so hashing the same password twice gives different strings.
            using (Rfc2898DeriveBytes bytes2 = new Rfc2898DeriveBytes(password, 0x10, 0x3e8))
            {
                destinationArray = bytes2.Salt;
                bytes = bytes2.GetBytes(0x20);
            }
            // Layout of the 49 bytes: byte 0 stays zero as a format marker, bytes 1 to 16 hold the
            // salt, bytes 17 to 48 hold the 32-byte subkey.
            byte[] dst = new byte[0x31];
            Buffer.BlockCopy(destinationArray, 0, dst, 1, 0x10);
            Buffer.BlockCopy(bytes, 0, dst, 0x11, 0x20);
            return Convert.ToBase64String(dst);
        }

        /// <summary>
        /// The same reference, including both null, counts as equal; otherwise every byte is
        /// visited with no early exit, so the loop's running time does not depend on where the
        /// first mismatch lies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization)]
        private static bool ByteArraysEqual(byte[] a, byte[] b)
        {
            if (a == b)
            {
                return true;
            }
            if ((a == null) || (b == null))
            {
                return false;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            bool flag = true;
            for (int i = 0; i < a.Length; i++)
            {
                flag &= a[i] == b[i];
            }
            return flag;
        }

        /// <summary>
        /// The comparison ignores case, so a stored hash in uppercase hex still matches the
        /// lowercase output of GetHash_SHA256.
        /// </summary>
        public static bool VerifyHash_SHA256(string hash, string input)
        {
            string hash_SHA = GetHash_SHA256(input);
            return (StringComparer.OrdinalIgnoreCase.Compare(hash_SHA, hash) == 0);
        }

        /// <summary>
        /// A null stored hash returns false but a null password throws; text that is not valid
        /// Base64 makes Convert.FromBase64String throw a FormatException.
        /// </summary>
        public static bool VerifyHashedPassword_MD5(string hashedPassword, string password)
        {
            byte[] buffer3;
            if (hashedPassword == null)
            {
                return false;
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }
            byte[] a = Convert.FromBase64String(hashedPassword);
            // Anything but exactly 49 bytes with a zero marker byte is rejected without deriving a
            // key.
            if ((a.Length != 0x31) || (a[0] != 0))
            {
                return false;
            }
            byte[] dst = new byte[0x10];
            Buffer.BlockCopy(a, 1, dst, 0, 0x10);
            byte[] b = new byte[0x20];
            Buffer.BlockCopy(a, 0x11, b, 0, 0x20);
            // The subkey is re-derived with the stored salt and the same 1000 iterations, so only
            // the original password reproduces the stored 32 bytes.
            using (Rfc2898DeriveBytes bytes2 = new Rfc2898DeriveBytes(password, dst, 0x3e8))
            {
                buffer3 = bytes2.GetBytes(0x20);
            }
            return ByteArraysEqual(b, buffer3);
        }
    }
}
