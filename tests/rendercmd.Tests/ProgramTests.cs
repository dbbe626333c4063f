using System;
using System.IO;
using Xunit;

namespace rendercmd.Tests
{
    public class ProgramTests
    {
        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            var original = Console.Out;
            Console.SetOut(output);
            try
            {
                typeof(CmdLinkDto).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }

        [Fact]
        public void NoArgumentsPrintsNothing()
        {
            Assert.Equal("", Run());
        }

        [Fact]
        public void NoRunningClientPrintsMinusSeven()
        {
            Assert.Equal("-7", Run("1", "hello").Trim());
        }
    }
}
