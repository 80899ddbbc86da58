/*
 * Decrypts a file whose first 16 bytes are the AES initialization vector and returns the rest as
 * UTF-8 text; the two static checks return fixed values.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using BELVORO.Pages;
using BELVORO.Roles;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;

namespace BELVORO.Workers;
internal class DicIdentifierWorker
{
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string RegisterIdentifier(string filePath)
        {
                using FileStream fileStream = new FileStream(filePath, FileMode.Open);
                using Aes aes = Aes.Create();
                // AES works on 16-byte blocks, so the IV must be exactly this size.
                byte[] iv = new byte[16];
                int bytesRead = 16;
                int offset = 0;
                // Read may return fewer bytes than asked, so this loop keeps reading until 16
                // arrive or the file ends; a shorter file leaves the remaining IV bytes zero.
                while (bytesRead > 0)
                {
                        int read = fileStream.Read(iv, offset, bytesRead);
                        if (read == 0)
                                break;

                        offset += read;
                        bytesRead -= read;
                }
                using CryptoStream cryptoStream = new CryptoStream(
                            fileStream,
                            aes.CreateDecryptor(AlgoPolicyRole.QueryIdentifier(), iv),
                            CryptoStreamMode.Read);
                using StreamReader streamReader = new StreamReader(cryptoStream, Encoding.UTF8);
                // The stream now sits past the IV, so only the following bytes are decrypted,
                // using AlgoPolicyRole.QueryIdentifier() as the key.
                return streamReader.ReadToEnd();

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DicIdentifierWorker()
        {
                // This runs on every construction, before any instance method can be called.
                ProccesorInfoPage.SLV0fFIsptsZtjvFft17();
        }
        internal static bool LogoutIssuer()
        {
                return true;
        }
        internal static bool StartIssuer()
        {
                return false;

        }
}
