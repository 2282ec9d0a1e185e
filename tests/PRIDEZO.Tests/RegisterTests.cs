/*
 * Checks Register's machine codes and serial check. Code 1 is non-empty and stable, code 2 is code
 * 1 as UTF-8 in Base64, and code 3 has length 20. A serial that is not Base64 and one that decodes
 * but does not match get different refusal messages.
 */
using System;
using PRIDEZO.Common;
using Xunit;

namespace PRIDEZO.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void MachineCodeIsStableAndTwentyBytes()
        {
            string code = Register.GetMachineCode1();
            Assert.False(string.IsNullOrEmpty(code));
            Assert.Equal(code, Register.GetMachineCode1());
            Assert.Equal(20, Register.GetMachineCode3().Length);
            Assert.Equal(code, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Register.GetMachineCode2())));
        }

        [Fact]
        public void CheckRegisterCodeRefusesBadAndWrongCodes()
        {
            Assert.Equal("“序列号”不正确！不符合规则！", Register.CheckRegisterCode("not base64!"));
            Assert.Equal("“序列号”不正确！", Register.CheckRegisterCode(Convert.ToBase64String(new byte[40])));
        }
    }
}
