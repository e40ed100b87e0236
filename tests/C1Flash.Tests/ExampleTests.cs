/*
 * Runs the C1FlashExample program's entry point in process, with a temp file name as its only
 * argument, and expects it to return 0. It then reads the file back with SwfReader and checks the
 * header, the single frame, the first tag's code and that five shapes are defined and placed. The
 * file is removed whether the checks pass or not.
 */
using System.IO;
using System.Reflection;
using Xunit;

namespace C1Flash.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void ExampleWritesTheCanvasToTheFileNamedOnItsCommandLine()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".swf");
            try
            {
                MethodInfo main = Assembly.Load("C1FlashExample").EntryPoint;
                Assert.Equal(0, main.Invoke(null, new object[] { new[] { file } }));
                var swf = SwfReader.FromFile(file);
                Assert.Equal(8000, swf.Width);
                Assert.Equal(1, swf.FrameCount);
                Assert.Equal(9, swf.Tags[0].Code);
                Assert.Equal(5, swf.OfCode(32).Count);
                Assert.Equal(5, swf.OfCode(26).Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
