namespace Core
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Encrypts packet contents with the session key agreed in the CRT key exchange. The AES-256
    /// key is the SHA-256 of the UTF-8 session key; each call uses a fresh random IV, written in
    /// front of the cipher text.
    /// </summary>
    public static class PacketCipher
    {
        private const int IvSize = 16;

        public static byte[] Encrypt(byte[] data, string sessionKey)
        {
            using (Aes aes = CreateAes(sessionKey))
            {
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc(data, aes.IV, PaddingMode.PKCS7);
                byte[] result = new byte[IvSize + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, IvSize);
                Buffer.BlockCopy(cipher, 0, result, IvSize, cipher.Length);
                return result;
            }
        }

        public static byte[] Decrypt(byte[] data, string sessionKey)
        {
            if (data.Length < IvSize)
            {
                throw new CryptographicException("Encrypted content is shorter than its IV");
            }

            using (Aes aes = CreateAes(sessionKey))
            {
                byte[] iv = new byte[IvSize];
                Buffer.BlockCopy(data, 0, iv, 0, IvSize);
                return aes.DecryptCbc(new ReadOnlySpan<byte>(data, IvSize, data.Length - IvSize), iv, PaddingMode.PKCS7);
            }
        }

        private static Aes CreateAes(string sessionKey)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(sessionKey));
            return aes;
        }
    }
}
