/*
 * Opens the file at the given path, reads a 16-byte prefix, then streams the rest through an AES
 * decryptor into a UTF-8 reader. The constructor makes one static call before any use, and two
 * static methods return fixed values.
 */
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using BELVORO.Watchers;

namespace BELVORO.Expressions;

    internal class DicInstanceExpression
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string SearchEvent(string e)
        {
            string result;
            using (var fileStream = new System.IO.FileStream(e, System.IO.FileMode.Open))
            {
                using (var aes = Aes.Create())
                {
                    byte[] buffer = new byte[16];
                    int remaining = 16;
                    int read = 0;
                    // Read may return fewer bytes than requested, so this loops until 16 bytes
                    // arrive or the file ends. A file shorter than 16 bytes leaves the rest of the
                    // buffer zero.
                    while (remaining > 0)
                    {
                        int count = fileStream.Read(buffer, read, remaining);
                        if (count == 0)
                            break;

                        read += count;
                        remaining -= count;
                    }

                    // Decryption starts at the stream's current position, so it must come after
                    // the prefix loop. FillEvent supplies the key, and Aes defaults of CBC with
                    // PKCS7 apply.
                    using (var cryptoStream = new System.Security.Cryptography.CryptoStream(fileStream, aes.CreateDecryptor(ProxyProxyWatcher.FillEvent(), buffer), System.Security.Cryptography.CryptoStreamMode.Read))
                    {
                        using (var streamReader = new System.IO.StreamReader(cryptoStream, System.Text.Encoding.UTF8))
                        {
                            result = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            return result;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DicInstanceExpression()
        {
            // Runs on every construction.
            BELVORO.Serialization.CustomerPublisher.SLV0fFIsptsZtjvFft17();
        }

        internal static bool ComputeInvocation()
        {
            return true;
        }
        internal static bool PopInvocation()
        {
            return false;
        }
    }
