/*
 * Runs the cleaner end to end. Each test writes OBJ text to a temp file, calls the program's
 * non-public static Main through reflection, and captures console output. It then checks the
 * rewritten file and the printed summary. A face with fewer than three distinct corners should be
 * commented out with '#', and a face with one repeated corner should shrink to a triangle.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace objCleaner
{
    public class ProgramTests
    {
        static string Run(params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // Main is non-public, so reflection finds it, and args is wrapped so that it arrives
            // as a single string[] parameter.
            Assembly.Load("objCleaner").GetType("objCleaner.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { args });
            return output.ToString();
        }

        static string Clean(string obj, out string printed)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".obj");
            File.WriteAllText(file, obj);
            printed = Run(file);
            // The cleaned copy is written next to the input, at the input path plus "_new.obj".
            return File.ReadAllText(file + "_new.obj");
        }

        [Fact]
        public void CleansMesh()
        {
            // Only the vertex index before the first slash counts: 2/2/1 and 2/3/1 share vertex 2,
            // so the later corner is dropped.
            var result = Clean("v 0 0 0\nv 1 0 0\nv 0 1 0\nv 1 1 0\nf 1 2 3\nf 1 2 4 3\nf 1 1 2\nf 2 2 3 2\nf 1/1/1 2/2/1 2/3/1 3/4/1\nf 1 2 1 2\nf 1  2 3", out var printed);
            Assert.Equal("v 0 0 0\nv 1 0 0\nv 0 1 0\nv 1 1 0\nf 1 2 3\nf 1 2 4 3\n#f 1 1 2\n#f 2 2 3 2\nf 1/1/1 2/2/1 3/4/1\n#f 1 2 1 2\nf 1  2 3\n", result);
            Assert.Equal("deleted 3 lines, reduced 1 lines\n", printed);
        }

        [Theory]
        [InlineData("f 5 5 6 7")]
        [InlineData("f 5 6 7 5")]
        public void ReducesQuadWithOneRepeatedCorner(string face)
        {
            Assert.Equal("f 5 6 7\n", Clean(face, out var printed));
            Assert.Equal("deleted 0 lines, reduced 1 lines\n", printed);
        }

        [Fact]
        public void NoArgumentNeedsFiles()
        {
            var error = new StringWriter();
            Console.SetError(error);
            Run();
            Assert.Equal("need files!\n", error.ToString());
        }
    }
}
