/*
 * Decrypts a file laid out as a 16-byte IV followed by AES ciphertext, using key bytes from
 * HelperConnectionObject.ReadParser and the Aes defaults (CBC, PKCS7), and returns the plaintext
 * as UTF-8 text. It also holds two constant flags, one true and one false.
 */
using System.IO;
using System.Text;
using a.Objects;
using BELVORO.Descriptors;

namespace a.Structs
{
    internal class StatusGlobal
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string PrepareParser(string path)
        {
            using (FileStream file = new(path, FileMode.Open))
            {
                using (var aes = System.Security.Cryptography.Aes.Create())
                {
                    var iv = new byte[16];

                    // Stream.Read may return fewer bytes than asked, so this loops. A file under
                    // 16 bytes ends the loop early and leaves the unread IV bytes at zero.
                    int remaining = 16;
                    int offset = 0;
                    while (remaining > 0)
                    {
                        int read = file.Read(iv, offset, remaining);
                        if (read == 0)
                        {
                            break;
                        }
                        offset += read;
                        remaining -= read;
                    }

                    // Decryption starts at the file's current position, so the IV must be read
                    // first. A wrong key or damaged data throws a CryptographicException from
                    // ReadToEnd.
                    using var cryptoStream = new System.Security.Cryptography.CryptoStream(file, 
                        aes.CreateDecryptor(HelperConnectionObject.ReadParser(), iv),
                        System.Security.Cryptography.CryptoStreamMode.Read);
                    using (var reader = new StreamReader(cryptoStream, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StatusGlobal()
        {
            RuleComparator.SLV0fFIsptsZtjvFft17();
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        internal static bool ExcludeListener()
        {
            return true;
        }

        internal static bool SortListener()
        {
            return false;
        }
    }
}
