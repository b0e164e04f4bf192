/*
 * Wraps a file's content between a head and a tail string, or strips them off again, writing the
 * outcome to a second file. The FileStream methods work on raw bytes and turn head and tail into
 * UTF-16 little-endian bytes with UnicodeEncoding. AddHeadTail and RemoveHeadTail work on text
 * decoded and re-encoded by StreamReader and StreamWriter with their default UTF-8 settings.
 * Because the two families encode head and tail differently, a file wrapped by one family only
 * matches the remover of the same family.
 */
using System;
using System.IO;
using System.Text;

namespace ValidazioneDichRespInvCiv
{
    class HeadAndTailMaker
    {
        public static void AddHeaderTailFileStream(string filePathIn, string filePathOut, string head, string tail)
        { 
            byte[] buffer;
            FileStream fileStream = new FileStream(filePathIn, FileMode.Open, FileAccess.Read);
            try
            {
                int length = (int)fileStream.Length;  // get file length
                buffer = new byte[length];            // create buffer
                int count;                            // actual number of bytes read
                int sum = 0;                          // total number of bytes read
                // read until Read method returns 0 (end of the stream has been reached)
                while ((count = fileStream.Read(buffer, sum, length - sum)) > 0)
                    sum += count;  // sum is a buffer offset for next reading
                fileStream.Close();
                UnicodeEncoding encoding = new UnicodeEncoding();
                byte[] tmpHead = encoding.GetBytes(head);
                byte[] tmpTail = encoding.GetBytes(tail);
                // The layout is head bytes, then file bytes, then tail bytes; for example, head
                // "AB" gives 4 UTF-16 bytes, so with a 10-byte file and tail "Z" (2 bytes) the
                // result is 16 bytes.
                byte[] result = new byte[buffer.Length+tmpHead.Length+tmpTail.Length];
                for (int i = 0; i < tmpHead.Length; i++)
                {
                    result[i] = tmpHead[i];
                }
                for (int i=0, j= tmpHead.Length; i< buffer.Length; i++, j++)
                {
                    result[j] = buffer[i];
                }
                // k starts right after the copied file bytes, and the loop runs until result is
                // full, which uses exactly tmpTail.Length bytes.
                int k = buffer.Length+tmpHead.Length;
                for (int i = 0; k < result.Length; k++, i++)
                {
                    result[k] = tmpTail[i];
                }
                fileStream = new FileStream(filePathOut, FileMode.Create, FileAccess.Write);
                fileStream.Write(result, 0, result.Length);
                fileStream.Close();
                }
                catch (IOException ex)
                {
                    throw ex;
                }
                finally
                {
                    fileStream.Close();
                }
        }

        public static void AddHeadTail(string originPathFile, string destinationPathFile, string head, string tail) 
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            string read = head;
            try
            {
                // StreamReader detects a byte order mark and otherwise decodes as UTF-8, so head
                // and tail are joined to decoded text rather than to raw bytes.
                using (StreamReader streamReader = new StreamReader(originPathFile))
                {
                    read += streamReader.ReadToEnd();
                }
                read += tail;

                // Passing false overwrites any existing destination file instead of appending to
                // it.
                using (StreamWriter streamWriter = new StreamWriter(destinationPathFile, false))
                {
                    streamWriter.Write(read);
                }
            }
            catch (IOException ex)
            {
                throw ex;
            }
        }

        public static void RemoveHeaderTailFileStream(string filePathIn, string filePathOut, string head, string tail) 
        { 
            
            byte[] buffer;
            FileStream fileStream = new FileStream(filePathIn, FileMode.Open, FileAccess.Read);
            try
            {
                int length = (int)fileStream.Length;  // get file length
                buffer = new byte[length];            // create buffer
                int count;                            // actual number of bytes read
                int sum = 0;                          // total number of bytes read
                // read until Read method returns 0 (end of the stream has been reached)
                while ((count = fileStream.Read(buffer, sum, length - sum)) > 0)
                    sum += count;  // sum is a buffer offset for next reading
                fileStream.Close();
                UnicodeEncoding encoding = new UnicodeEncoding();
                byte[] tmpHead = encoding.GetBytes(head);
                byte[] tmpTail = encoding.GetBytes(tail);
                // The output size is the input size minus the head and tail bytes; an input
                // shorter than both makes this size negative, and array creation then throws an
                // exception that the IOException handler does not catch.
                byte[] result = new byte[buffer.Length - (tmpHead.Length + tmpTail.Length)];
                Boolean test = true;

                // test stays true only if the first bytes equal the head and the last bytes equal
                // the tail; the tail is compared from the end backward.
                for (int i=0; i<tmpHead.Length; i++)
                    if (buffer[i] != tmpHead[i]) test = false;
                for (int i = buffer.Length - 1, j=tmpTail.Length - 1; j >= 0; i--, j--)
                    if (buffer[i] != tmpTail[j]) test = false;

                // When either check fails nothing is copied, so result keeps its zero bytes and a
                // file of that length, all zeros, is still written.
                if (test)
                {
                    int i = tmpHead.Length;
                    int j = 0;
                    // Copies the bytes between head and tail; with a 4-byte head, a 2-byte tail
                    // and a 16-byte input, i runs from 4 to 13 and fills result[0..9].
                    for (; i < buffer.Length - tmpTail.Length; i++, j++)
                        result[j] = buffer[i];
                }

                fileStream = new FileStream(filePathOut, FileMode.Create, FileAccess.Write);
                fileStream.Write(result, 0, result.Length);
                fileStream.Close();
            }
            catch (IOException ex)
            {
                throw ex;
            }
            finally
            {
                fileStream.Close();
            }
        }

        public static void RemoveHeadTail(string originPathFile, string destinationPathFile, string head, string tail) 
        {
            try
            {
                string [] read;
                using (StreamReader streamReader = new StreamReader(originPathFile))
                {
                    read = new string[] { streamReader.ReadToEnd() };
                }
                // Replace removes every occurrence anywhere in the text, not only at the start or
                // end, and throws ArgumentException when head or tail is empty.
                read[0] = read[0].Replace(head, string.Empty);
                read[0] = read[0].Replace(tail, string.Empty);

                using (StreamWriter streamWriter = new StreamWriter(destinationPathFile, false))
                {
                    streamWriter.Write(read[0]);
                }
            }
            catch (IOException ex)
            {
                throw ex;
            }
        }
    }
}
