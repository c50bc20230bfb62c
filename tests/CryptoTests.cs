/*
 * Checks that an MD5 password hash verifies the same password and rejects one differing only in
 * letter case.
 */
using DataAccess;
using Xunit;

namespace Tests
{
    public class CryptoTests
    {
        [Fact]
        public void HashedPasswordVerifiesAndAWrongOneDoesNot()
        {
            string hash = Crypto.HashPassword_MD5("s3cret");
            Assert.True(Crypto.VerifyHashedPassword_MD5(hash, "s3cret"));
            Assert.False(Crypto.VerifyHashedPassword_MD5(hash, "S3cret"));
        }
    }
}
