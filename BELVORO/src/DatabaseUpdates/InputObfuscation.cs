using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DatabaseUpdates
{
    internal class KeyMaterial
    {
        // Methoden
        internal static byte[] DeriveKey()
        {
            do
            {
                byte[] dataOfBytes =
                {
                    0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00
                };
                byte[] cryptoBytes = { 0x00, 0x07, 0x0F }; byte tmpByte;
                for (int byteIndex = 0; byteIndex < cryptoBytes.Length; byteIndex++)
                {
                    tmpByte = cryptoBytes[byteIndex];
                    switch (tmpByte)
                    {
                        case 7:
                            dataOfBytes[tmpByte] <<= 1;
                            continue;
                        default:
                            dataOfBytes[tmpByte] >>= 1;
                            continue;
                    }
                }
                return dataOfBytes;
            } while (false);
        }
        // Konstruktoren
        public KeyMaterial() 
        {
            Bootstrap.Initializer.Initialize();
        }
    }

    internal class FileDecryptor
    {
        // Methoden
        internal string DecryptFile(string path)
        {
            using (FileStream idfs = new FileStream(path, FileMode.Open))
            {
                using (Aes idaes = Aes.Create())
                {
                    byte[] ivB = new byte[16];
                    int position = 16;
                    int start = 0;
                    do
                    {
                        int bytes = idfs.Read(ivB, start, position);
                        if (bytes == 0)
                            break;
                        start += bytes;
                        position -= bytes;
                    } while (position > 0);

                    using (CryptoStream csdecryptor = new CryptoStream(idfs, idaes.CreateDecryptor(KeyMaterial.DeriveKey(), ivB), CryptoStreamMode.Read))
                    {
                        using (StreamReader dcsstream = new StreamReader(csdecryptor, Encoding.UTF8))
                        {
                            return dcsstream.ReadToEnd();
                        }
                    }
                }
            }
        }

        // Konstruktoren
        public FileDecryptor() 
        {
            Bootstrap.Initializer.Initialize();
        }
    }
}
