/*
 * Partitions a capture into one file a record, numbered with the __N convention beside the
 * source. BinarySplitter cuts a binary file into the records TagParser reads (a 0x01 or 0x02 byte,
 * 0xb0, then a big-endian length counting the whole record) and writes each as name__N.bin.
 * TextSplitter cuts a parsed text file at its "FileSize=" markers and writes each part as
 * name__N.txt. Each raises BinaryFileSplitterDoneEvent with the source name, or
 * BinaryFileSplitterErrorEvent with the exception.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace KPUApp.Models
{
    class BinaryFileSplitter
    {
        public event BinaryFileSplitterDoneEventHandler BinaryFileSplitterDoneEvent;
        public event BinaryFileSplitterErrorEventHandler BinaryFileSplitterErrorEvent;

        public void BinarySplitter(string filename)
        {
            try
            {
                byte[] buffer = File.ReadAllBytes(filename);
                int count = 0;
                for (int i = 0; i < buffer.Length - 4; i++)
                {
                    if ((buffer[i] == 0x01 || buffer[i] == 0x02) && buffer[i + 1] == 0xb0)
                    {
                        int len = buffer[i + 2] * 256 + buffer[i + 3];
                        if (len > 0 && i + len <= buffer.Length)
                        {
                            byte[] record = new byte[len];
                            Buffer.BlockCopy(buffer, i, record, 0, len);
                            File.WriteAllBytes(PartName(filename, count++, ".bin"), record);
                            i = i + len - 1;
                        }
                    }
                }
                BinaryFileSplitterDoneEvent?.Invoke(new BinaryFileSplitterDoneEventArgs(filename));
            }
            catch (Exception e)
            {
                BinaryFileSplitterErrorEvent?.Invoke(new BinaryFileSplitterErrorEventArgs(e));
            }
        }

        public void TextSplitter(string filename)
        {
            try
            {
                string text = File.ReadAllText(filename);
                var parts = new List<string>();
                int start = 0;
                int next;
                while ((next = text.IndexOf("FileSize=", start + 1, StringComparison.Ordinal)) > 0)
                {
                    parts.Add(text.Substring(start, next - start));
                    start = next;
                }
                parts.Add(text.Substring(start));
                for (int i = 0; i < parts.Count; i++)
                    File.WriteAllText(PartName(filename, i, ".txt"), parts[i]);
                BinaryFileSplitterDoneEvent?.Invoke(new BinaryFileSplitterDoneEventArgs(filename));
            }
            catch (Exception e)
            {
                BinaryFileSplitterErrorEvent?.Invoke(new BinaryFileSplitterErrorEventArgs(e));
            }
        }

        private static string PartName(string filename, int count, string extension) =>
            Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "__" + count + extension);
    }

    public class BinaryFileSplitterDoneEventArgs : EventArgs
    {
        public BinaryFileSplitterDoneEventArgs(string filename)
        {
            File = filename;
        }

        public string File { get; }
    }

    public class BinaryFileSplitterErrorEventArgs : EventArgs
    {
        public BinaryFileSplitterErrorEventArgs(Exception error)
        {
            BinaryFileSplitterError = error;
        }

        public Exception BinaryFileSplitterError { get; }
    }
}
