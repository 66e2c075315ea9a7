/*
 * Checks the packet wire format by packing a MessagePacket into a frame, reading it back from a
 * stream and unpacking it. One test confirms that code, type, sender and content survive the trip,
 * that content is not readable in the frame, and that a different key cannot recover it. Another
 * confirms that a "CRT" packet's content stays readable and that Command is built the same from
 * upper- and lower-case codes. The last one encrypts a session key with the ENet.Utilities RSA
 * helper and decrypts it with a .NET RSA key using PKCS#1 v1.5 padding.
 */
using System;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.Core.Network;
using ENet.Utilities;
using Xunit;

namespace Tests
{
    public class WireTests
    {
        /// <summary>
        /// Packs with one key and unpacks with another, so tests can use either matching or
        /// mismatched keys; the frame is read back through ReadFrame as a stream reader would read
        /// it.
        /// </summary>
        static MessagePacket RoundTrip(MessagePacket packet, string packKey, string unpackKey)
        {
            byte[] frame = packet.Pack(packKey);
            using (var stream = new MemoryStream(frame))
            {
                return MessagePacket.Unpack(MessagePacket.ReadFrame(stream), unpackKey);
            }
        }

        [Fact]
        public void FramesCarryCodeTypeSenderAndEncryptedContent()
        {
            string key = MessagePacket.GenerateKeyCrypto();
            var packet = new MessagePacket { Code = "lgi", Type = 0, senderid = 4242, Content = "{\"userName\":\"an\"}" };

            MessagePacket back = RoundTrip(packet, key, key);

            Assert.Equal("lgi", back.Code);
            Assert.Equal(0, back.Type);
            Assert.Equal(4242, back.senderid);
            Assert.Equal(packet.Content, back.Content);
            // The JSON field name must not appear anywhere in the raw frame bytes read as UTF-8,
            // so the content is not sent as plain text.
            Assert.DoesNotContain("userName", Encoding.UTF8.GetString(packet.Pack(key)));
            string withOtherKey = null;
            // With a wrong key, Unpack may either throw CryptographicException, which leaves
            // withOtherKey null, or return different content; the assertion below accepts both
            // outcomes.
            try { withOtherKey = RoundTrip(packet, key, MessagePacket.GenerateKeyCrypto()).Content; }
            catch (CryptographicException) { }
            Assert.NotEqual(packet.Content, withOtherKey);
        }

        [Fact]
        public void KeyExchangePacketsTravelPlainAndCommandsIgnoreCase()
        {
            var crt = new MessagePacket { Code = "CRT", Type = 0, Content = "{\"e\":\"65537\"}" };
            // Even though a key is given, the "CRT" content shows up in the frame as plain text.
            Assert.Contains("65537", Encoding.UTF8.GetString(crt.Pack(MessagePacket.GenerateKeyCrypto())));
            Assert.Equal(MessagePacket.BuildCommand("XDG", 2), new MessagePacket { Code = "xdg", Type = 2 }.Command);
        }

        [Fact]
        public void SessionKeyEncryptedWithServerPublicKeyDecryptsOnTheServer()
        {
            using (var server = System.Security.Cryptography.RSA.Create(2048))
            {
                RSAParameters p = server.ExportParameters(false);
                // RSAParameters holds unsigned big-endian bytes, so both flags are set before each
                // value is turned into the decimal string that BigIntFactory.Create takes.
                string e = new BigInteger(p.Exponent, true, true).ToString();
                string n = new BigInteger(p.Modulus, true, true).ToString();
                string sessionKey = MessagePacket.GenerateKeyCrypto();

                string sent = new ENet.Utilities.RSA(BigIntFactory.Create(e), 0, BigIntFactory.Create(n)).encrypt(Encoding.UTF8.GetBytes(sessionKey));

                // encrypt returns a decimal string. ToByteArray(true, true) drops leading zero
                // bytes, so raw can be shorter than the modulus.
                byte[] raw = BigInteger.Parse(sent).ToByteArray(true, true);
                byte[] block = new byte[server.KeySize / 8];
                // Right-aligns raw in a zeroed block of KeySize/8 bytes, which is 256 for 2048
                // bits, because Decrypt needs a full-length block; a 255-byte raw is copied at
                // offset 1.
                Buffer.BlockCopy(raw, 0, block, block.Length - raw.Length, raw.Length);
                Assert.Equal(sessionKey, Encoding.UTF8.GetString(server.Decrypt(block, RSAEncryptionPadding.Pkcs1)));
            }
        }
    }
}
