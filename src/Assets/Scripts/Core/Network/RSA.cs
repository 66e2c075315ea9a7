namespace ENet.Utilities
{
    using System;
    using System.Numerics;
    using System.Security.Cryptography;

    /// <summary>
    /// RSA public-key encryption with the server's exponent and modulus, as sent in the CRT push.
    /// The message is PKCS #1 v1.5 padded (type 2), so the server can decrypt it with a standard
    /// RSA implementation; the cipher text is returned as a decimal string, like e and n.
    /// </summary>
    public class RSA
    {
        private readonly BigInteger e;
        private readonly BigInteger n;

        /// <summary>
        /// padding 0 is PKCS #1 v1.5, the only scheme the server accepts.
        /// </summary>
        public RSA(BigInteger e, int padding, BigInteger n)
        {
            if (padding != 0)
            {
                throw new ArgumentException("Unknown RSA padding " + padding);
            }

            this.e = e;
            this.n = n;
        }

        public string encrypt(byte[] data)
        {
            int k = n.GetByteCount(true);
            if (data.Length > k - 11)
            {
                throw new ArgumentException("Data too long for the RSA modulus");
            }

            // EM = 0x00 || 0x02 || PS (non-zero random bytes) || 0x00 || M
            byte[] em = new byte[k];
            em[1] = 2;
            int psLength = k - 3 - data.Length;
            byte[] ps = new byte[psLength];
            RandomNumberGenerator.Fill(ps);
            for (int i = 0; i < psLength; i++)
            {
                while (ps[i] == 0)
                {
                    ps[i] = (byte)RandomNumberGenerator.GetInt32(1, 256);
                }
            }

            Buffer.BlockCopy(ps, 0, em, 2, psLength);
            Buffer.BlockCopy(data, 0, em, 3 + psLength, data.Length);

            BigInteger m = new BigInteger(em, true, true);
            BigInteger c = BigInteger.ModPow(m, e, n);
            return c.ToString();
        }
    }

    public static class BigIntFactory
    {
        /// <summary>
        /// Parses a non-negative decimal number.
        /// </summary>
        public static BigInteger Create(string value)
        {
            return BigInteger.Parse(value.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
