/*
 * Destroys a file's contents before deleting it. Three overwrite passes run in 512-byte blocks,
 * two of fresh random bytes and a final one of 0xFF, then two read-back passes compare every block
 * with the last pattern. On success the file is closed and deleted and ZeroizeDoneEvent is raised
 * with its name; any exception raises ZeroizeErrorEvent instead. Both events are invoked without a
 * null check, so each needs a subscriber before ZeroizeFile is called.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace KPUApp.Models
{
    class Zeroize
    {
        public Zeroize(){}

        public void ZeroizeFile(string filename)
        {
            FileStream fileStream = null;
            try
            {
                // A path that does not exist is ignored silently, and neither event fires.
                if (File.Exists(filename))
                {
                    // Attributes such as read-only are cleared first so that the later open for
                    // writing and the delete can succeed.
                    File.SetAttributes(filename, FileAttributes.Normal);
                    var fileLength = new FileInfo(filename).Length;
                    double chunkSize = 512;

                    // The block count rounds up, so only whole 512-byte blocks are written. A
                    // 1000-byte file gives ceil(1000/512) = 2 blocks, or 1024 bytes, and an empty
                    // file gives 0, so nothing is written.
                    var fileSizeInChunks = Math.Ceiling(fileLength / chunkSize);

                    var pattern = new byte[512];
                    var fileVerify = new byte[512];

                    var rng = new RNGCryptoServiceProvider();

                    fileStream = new FileStream(filename, FileMode.Open);

                    for (int i = 0; i < 3; i++)
                    {
                        fileStream.Position = 0;

                        if (i == 0 || i == 1) rng.GetBytes(pattern);
                        else if (i == 2) for (int j = 0; j < chunkSize; j++) pattern[j] = 255;
                        else for (int j = 0; j < chunkSize; j++) pattern[j] = 255;

                        for (int j = 0; j < fileSizeInChunks; j++)
                        {
                            fileStream.Write(pattern, 0, pattern.Length);
                        }
                    }

                    // Verification compares each block against pattern, which after the last
                    // pass holds all 0xFF. A mismatch throws, closes the file, ends up in
                    // ZeroizeErrorEvent, and leaves the file undeleted.
                    for (int j = 0; j < 2; j++)
                    {
                        fileStream.Position = 0;
                        for (int i = 0; i < fileSizeInChunks; i++)
                        {
                            fileStream.Read(fileVerify, 0, 512);
                            for (int k = 0; k < 512; k++)
                            {
                                if (pattern[k] != fileVerify[k])
                                    throw new ArgumentException("File overwrite failed", "original");
                            }
                        }
                    }

                    fileStream.Close();
                    File.Delete(filename);
                    ZeroizeDone(filename);
                }
            }
            catch (Exception e)
            {
                fileStream?.Close();
                ZeroizeError(e);
            }
        }

        public event ZeroizeDoneEventHandler ZeroizeDoneEvent;
        private void ZeroizeDone(string filename)
        {
            ZeroizeDoneEventArgs args = new ZeroizeDoneEventArgs(filename);
            ZeroizeDoneEvent.Invoke(args);
        }

        public event ZeroizeErrorEventHandler ZeroizeErrorEvent;
        private void ZeroizeError(Exception e)
        {
            ZeroizeErrorEvent.Invoke(new ZeroizeErrorEventArgs(e));
        }

    }

    public class ZeroizeDoneEventArgs : EventArgs
    {
        public ZeroizeDoneEventArgs(string filename)
        {
            File = filename;
        }
        public string File { get; }
    }

    public class ZeroizeErrorEventArgs : EventArgs
    {
        public ZeroizeErrorEventArgs(Exception error)
        {
            ZeroizeError = error;
        }

        public Exception ZeroizeError { get; }
    }
}
