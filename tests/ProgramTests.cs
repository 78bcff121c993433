using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace objCleaner
{
    public class ProgramTests
    {
        static string Run(string[] args, TextWriter output, TextWriter error)
        {
            Console.SetOut(output);
            Console.SetError(error);
            Assembly.Load("objCleaner").GetType("objCleaner.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { args });
            return output.ToString();
        }

        static string Clean(string obj, out string printed)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".obj");
            File.WriteAllText(file, obj);
            printed = Run(new[] { file }, new StringWriter(), new StringWriter());
            return File.ReadAllText(file + "_new.obj");
        }

        [Fact]
        public void CleansMesh()
        {
            var result = Clean("v 0 0 0\nv 1 0 0\nv 0 1 0\nv 1 1 0\nf 1 2 3\nf 1 2 4 3\nf 1 1 2\nf 2 2 3 2\nf 1/1/1 2/2/1 2/3/1 3/4/1", out var printed);
            Assert.Equal("v 0 0 0\nv 1 0 0\nv 0 1 0\nv 1 1 0\nf 1 2 3\nf 1 2 4 3\n#f 1 1 2\n#f 2 2 3 2\nf 1/1/1 2/2/1 3/4/1\n", result);
            Assert.Equal("deleted 2 lines, reduced 1 lines\n", printed);
        }

        [Theory]
        [InlineData("f 5 5 6 7", "f 5 6 7\n")]
        [InlineData("f 5 6 7 5", "f 5 6 7\n")]
        public void ReducesQuadWithOneRepeatedCorner(string face, string expected)
        {
            Assert.Equal(expected, Clean(face, out var printed));
            Assert.Equal("deleted 0 lines, reduced 1 lines\n", printed);
        }

        [Fact]
        public void NoArgumentNeedsFiles()
        {
            var error = new StringWriter();
            Run(new string[0], new StringWriter(), error);
            Assert.Equal("need files!\n", error.ToString());
        }
    }
}
