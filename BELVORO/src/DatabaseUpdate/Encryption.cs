/*
 * Decrypts a file whose first 16 bytes are the AES IV and returns the rest as a UTF-8 string.
 * KeyProvider builds the 16-byte key by bit-shifting chosen bytes of a fixed array. FileDecryptor
 * reads the IV, then streams the remaining bytes through a decrypting CryptoStream.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace DatabaseUpdate;

internal class KeyProvider {
  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static byte[] DeriveDecryptionKey() {
    byte[] steps = new byte[3]{ (byte) 0, (byte) 7, (byte) 15 };
    byte[] key = new byte[16]
    {
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0
    };
    // Each entry of steps is an index into key: byte 7 is shifted left one bit, the others right
    // one bit.
    for (int index = 0; index < steps.Length; ++index)
    {
      byte step = steps[index];
      if (step == (byte) 7)
        key[step] = (byte) (key[step] << 1);
      else
        key[step] = (byte) (key[step] >> 1);
    }
    return key;
  }
}

internal class FileDecryptor {
  [MethodImpl(MethodImplOptions.NoInlining)]
  internal string DecryptFile(string filePath) {
    using (FileStream baseStream = new FileStream(filePath, FileMode.Open))
    {
      using (Aes aes = Aes.Create())
      {
        byte[] iv = new byte[16];
        int remaining = 16;
        int offset = 0;
        // Read can return fewer bytes than asked, so loop until 16 arrive; at end of file the
        // unread IV bytes stay zero.
        while (remaining > 0)
        {
          int count = baseStream.Read(iv, offset, remaining);
          if (count != 0)
          {
            offset += count;
            remaining -= count;
          }
          else
            break;
        }
        // The file position now sits just after the IV, so only the bytes that follow are
        // decrypted.
        using (CryptoStream cryptoStream = new CryptoStream(baseStream, aes.CreateDecryptor(KeyProvider.DeriveDecryptionKey(), iv), CryptoStreamMode.Read))
        {
          using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
            return reader.ReadToEnd();
        }
      }
    }
  }
}
