namespace Assets.Scripts.Core.Network
{
    using System;
    using System.Buffers.Binary;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    using global::Core;

    /// <summary>
    /// One packet on the wire. A frame is a 4-byte big-endian length followed by the body:
    /// flags (1 byte, bit 0 = content encrypted), code (2-byte big-endian length + UTF-8),
    /// type (int32 big-endian), senderid (int32 big-endian), then the content bytes (UTF-8 JSON,
    /// or IV + AES cipher text when encrypted). Contents are encrypted with the session Key once it
    /// is set, except for "CRT" packets, which carry the key exchange itself and always travel
    /// plain.
    /// </summary>
    public class MessagePacket
    {
        public const int MaxBodyLength = 16 * 1024 * 1024;
        private const byte FlagEncrypted = 1;

        /// <summary>
        /// Session key of the client's connection; null until the key exchange.
        /// </summary>
        public static string Key;

        public string Code { get; set; }

        public int Type { get; set; }

        public int senderid { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Push routing key, the same for any case of the code: "XDG_2" for ("xdg", 2).
        /// </summary>
        public string Command
        {
            get
            {
                return BuildCommand(Code, Type);
            }
        }

        public static string BuildCommand(string code, int type)
        {
            return (code ?? string.Empty).ToUpper() + "_" + type;
        }

        /// <summary>
        /// 32 random bytes in base64, fresh for every connection.
        /// </summary>
        public static string GenerateKeyCrypto()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        }

        public static bool IsKeyExchange(string code)
        {
            return string.Equals(code, "CRT", StringComparison.OrdinalIgnoreCase);
        }

        public byte[] Pack()
        {
            return Pack(Key);
        }

        /// <summary>
        /// The whole frame, length prefix included.
        /// </summary>
        public byte[] Pack(string key)
        {
            byte[] code = Encoding.UTF8.GetBytes(Code ?? string.Empty);
            byte[] content = Encoding.UTF8.GetBytes(Content ?? string.Empty);
            bool encrypted = !string.IsNullOrEmpty(key) && !IsKeyExchange(Code);
            if (encrypted)
            {
                content = PacketCipher.Encrypt(content, key);
            }

            int bodyLength = 1 + 2 + code.Length + 4 + 4 + content.Length;
            byte[] frame = new byte[4 + bodyLength];
            Span<byte> span = frame;
            BinaryPrimitives.WriteInt32BigEndian(span, bodyLength);
            span[4] = encrypted ? FlagEncrypted : (byte)0;
            BinaryPrimitives.WriteUInt16BigEndian(span.Slice(5), (ushort)code.Length);
            code.CopyTo(span.Slice(7));
            int offset = 7 + code.Length;
            BinaryPrimitives.WriteInt32BigEndian(span.Slice(offset), Type);
            BinaryPrimitives.WriteInt32BigEndian(span.Slice(offset + 4), senderid);
            content.CopyTo(span.Slice(offset + 8));
            return frame;
        }

        public static MessagePacket Unpack(byte[] body)
        {
            return Unpack(body, Key);
        }

        /// <summary>
        /// Parses a frame body (without its length prefix). An encrypted body needs the key it was
        /// packed with.
        /// </summary>
        public static MessagePacket Unpack(byte[] body, string key)
        {
            if (body == null || body.Length < 11)
            {
                throw new InvalidDataException("Packet body too short");
            }

            ReadOnlySpan<byte> span = body;
            bool encrypted = (span[0] & FlagEncrypted) != 0;
            int codeLength = BinaryPrimitives.ReadUInt16BigEndian(span.Slice(1));
            if (3 + codeLength + 8 > body.Length)
            {
                throw new InvalidDataException("Packet code length out of range");
            }

            MessagePacket packet = new MessagePacket();
            packet.Code = Encoding.UTF8.GetString(body, 3, codeLength);
            int offset = 3 + codeLength;
            packet.Type = BinaryPrimitives.ReadInt32BigEndian(span.Slice(offset));
            packet.senderid = BinaryPrimitives.ReadInt32BigEndian(span.Slice(offset + 4));
            byte[] content = span.Slice(offset + 8).ToArray();
            if (encrypted)
            {
                if (string.IsNullOrEmpty(key))
                {
                    throw new CryptographicException("Encrypted packet " + packet.Code + "/" + packet.Type + " but no session key");
                }

                content = PacketCipher.Decrypt(content, key);
            }

            packet.Content = Encoding.UTF8.GetString(content);
            return packet;
        }

        /// <summary>
        /// Reads one frame body from the stream; null when the stream ends cleanly before a frame.
        /// </summary>
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] header = new byte[4];
            if (!ReadFully(stream, header, true))
            {
                return null;
            }

            int length = BinaryPrimitives.ReadInt32BigEndian(header);
            if (length <= 0 || length > MaxBodyLength)
            {
                throw new InvalidDataException("Bad frame length " + length);
            }

            byte[] body = new byte[length];
            ReadFully(stream, body, false);
            return body;
        }

        private static bool ReadFully(Stream stream, byte[] buffer, bool endAllowed)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    if (read == 0 && endAllowed)
                    {
                        return false;
                    }

                    throw new EndOfStreamException("Connection closed inside a frame");
                }

                read += n;
            }

            return true;
        }

        public override string ToString()
        {
            return Code + "/" + Type + " sid=" + senderid + " " + Content;
        }
    }
}
