using System.Text;
using Xunit;

namespace DependNetLib.Tests
{
    public class DesUtilTests
    {
        [Fact]
        public void DesEncryptMatchesOpenSslAndDecryptsBack()
        {
            // openssl enc -des-cbc -K 3132333435363738 -iv 0000000000000000 -base64
            Assert.Equal("b165v6Y6Ds27Uk4br7XYrUxWsfYLLcdo", DesUtil.DesEncrypt("资源库 library", "12345678"));
            Assert.Equal("资源库 library", DesUtil.DesDecrypt("b165v6Y6Ds27Uk4br7XYrUxWsfYLLcdo", "12345678"));
        }

        [Fact]
        public void StringKeyIsCutOrPaddedWithStarsToEightCharacters()
        {
            // openssl with -K 313233342a2a2a2a ("1234****")
            Assert.Equal("0+V6bucLaZI=", DesUtil.DesEncrypt("hello", "1234"));
            Assert.Equal("uhbGoCVxJa8=", DesUtil.DesEncrypt("hello", "123456789xyz"));
        }

        [Fact]
        public void ByteKeyDecryptsWhatTheSameStringKeyEncrypted()
        {
            var key = Encoding.UTF8.GetBytes("12345678");
            Assert.Equal("uhbGoCVxJa8=", DesUtil.DesEncryptByte("hello", key));
            Assert.Equal("hello", DesUtil.DesDecryptByte("uhbGoCVxJa8=", key));
        }

        [Fact]
        public void EmptyInputOrKeyGivesNull()
        {
            Assert.Null(DesUtil.DesEncrypt("", "12345678"));
            Assert.Null(DesUtil.DesDecrypt("uhbGoCVxJa8=", null));
            Assert.Null(DesUtil.DesEncryptByte("hello", new byte[0]));
        }
    }
}
