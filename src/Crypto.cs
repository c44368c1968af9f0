using System;
using System.Security.Cryptography;

namespace Vault___Secure_File_Storage
{
    //AES with a 256 bit key derived from the passcode (PBKDF2 over a random salt), in GCM mode with a fresh
    //nonce for each file. Stored bytes: salt, nonce, tag, ciphertext. Another passcode fails the tag check.
    public static class Crypto
    {
        const int SaltSize = 16;
        const int NonceSize = 12;
        const int TagSize = 16;
        const int Header = SaltSize + NonceSize + TagSize;

        static AesGcm Cipher(string passcode, byte[] salt)
        {
            return new AesGcm(Rfc2898DeriveBytes.Pbkdf2(passcode, salt, 100000, HashAlgorithmName.SHA256, 32), TagSize);
        }

        //Base64 of a file's bytes in, Base64 of the bytes to store out
        public static string Encrypt(string data, string passcode)
        {
            var plain = Convert.FromBase64String(data);
            var stored = new byte[Header + plain.Length];
            RandomNumberGenerator.Fill(stored.AsSpan(0, SaltSize + NonceSize));
            using (var aes = Cipher(passcode, stored[..SaltSize]))
            {
                aes.Encrypt(stored.AsSpan(SaltSize, NonceSize), plain, stored.AsSpan(Header), stored.AsSpan(SaltSize + NonceSize, TagSize));
            }
            return Convert.ToBase64String(stored);
        }

        //Reverses Encrypt; throws a CryptographicException when the passcode is not the one it was stored with
        public static string Decrypt(string data, string passcode)
        {
            var stored = Convert.FromBase64String(data);
            var plain = new byte[stored.Length - Header];
            using (var aes = Cipher(passcode, stored[..SaltSize]))
            {
                aes.Decrypt(stored.AsSpan(SaltSize, NonceSize), stored.AsSpan(Header), stored.AsSpan(SaltSize + NonceSize, TagSize), plain);
            }
            return Convert.ToBase64String(plain);
        }
    }
}
