/*
 * Copies a file through a GZip stream in 4096-byte chunks, so the whole file is never held in
 * memory: Compress turns plain bytes into gzip output and Decompress reverses it.
 */
using System.IO;
using System.IO.Compression;

namespace ValidazioneDichRespInvCiv
{
    class GZipCompressor
    {
            public static void Compress(string inFilePath, string outFile)
            {
                using (FileStream sourceStream = new FileStream(inFilePath, FileMode.Open))
                {
                    using (FileStream destinationStream = new FileStream(outFile, FileMode.Create))
                    {
                        // The GZipStream is the innermost using, so it is disposed first and
                        // flushes its last compressed bytes and gzip footer before the destination
                        // file closes.
                        using (GZipStream compression = new GZipStream(destinationStream, CompressionMode.Compress))
                        {
                            byte[] buffer = new byte[4096];
                            int bytesRead;
                            while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                compression.Write(buffer, 0, bytesRead);
                            }
                        }
                    }
                }
            }

            public static void Decompress(string compressFilePath, string outFilePath)
            { 
                // The output is created before the input is opened, so a missing input file still
                // leaves an empty output file behind.
                using (FileStream decompressedFileStream = File.Create(outFilePath))
                {
                    // Disposing the GZipStream also closes the FileStream passed into it.
                    using (GZipStream decompressionStream = new GZipStream(new FileStream(compressFilePath, FileMode.Open),CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[4096];
                        int n;
                        while ((n = decompressionStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            decompressedFileStream.Write(buffer, 0, n);
                        }
                    }
                }
            }
    }
}
