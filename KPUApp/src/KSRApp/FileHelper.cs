using System.IO;
using System.Linq;

namespace KSRApp.Helpers
{
    public static class FileHelper
    {
        // A file is binary when its first block holds a NUL or another control byte that text
        // does not use.
        public static bool isBinary(string path)
        {
            var buffer = new byte[4096];
            int count;
            using (var stream = File.OpenRead(path))
                count = stream.Read(buffer, 0, buffer.Length);
            return buffer.Take(count).Any(b => b < 0x20 && b != '\r' && b != '\n' && b != '\t' && b != '\f');
        }
    }
}
