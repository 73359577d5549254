using System;
using System.IO;
using System.Text;

namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// Little-endian reads and writes of the setup file's fields, and the script's text forms of
    /// multi-string and binary values.
    /// </summary>
    internal class FileTools
    {
        /// <summary>
        /// Text is stored one byte a character.
        /// </summary>
        static readonly Encoding Ansi = Encoding.GetEncoding(28591);

        /// <summary>
        /// Separates the strings of a multi-string value in the script.
        /// </summary>
        const string Break = "{break}";

        public static short ReadInt16(BinaryReader reader) { return reader.ReadInt16(); }
        public static int ReadInt32(BinaryReader reader) { return reader.ReadInt32(); }
        public static uint ReadUInt32(BinaryReader reader) { return reader.ReadUInt32(); }
        public static byte[] ReadBytes(BinaryReader reader, int count) { return reader.ReadBytes(count); }
        public static void WriteInt16(BinaryWriter writer, short value) { writer.Write(value); }
        public static void WriteInt32(BinaryWriter writer, int value) { writer.Write(value); }
        public static void WriteUInt32(BinaryWriter writer, uint value) { writer.Write(value); }
        public static void WriteBytes(BinaryWriter writer, byte[] value) { writer.Write(value); }

        /// <summary>
        /// Reads count bytes as text, trailing nulls dropped.
        /// </summary>
        public static string ReadString(BinaryReader reader, int count) {
            return Ansi.GetString(reader.ReadBytes(count)).TrimEnd('\0');
        }

        /// <summary>
        /// Reads text up to and past its null.
        /// </summary>
        public static string ReadString(BinaryReader reader) {
            MemoryStream text = new MemoryStream();
            for (byte b = reader.ReadByte(); b != 0; b = reader.ReadByte()) {
                text.WriteByte(b);
            }
            return Ansi.GetString(text.ToArray());
        }

        /// <summary>
        /// Writes the text and its null.
        /// </summary>
        public static void WriteString(BinaryWriter writer, string value) {
            writer.Write(Ansi.GetBytes(value));
            writer.Write((byte)0);
        }

        /// <summary>
        /// Writes exactly count bytes: the text cut or padded with nulls.
        /// </summary>
        public static void WriteString(BinaryWriter writer, string value, int count) {
            byte[] bytes = new byte[count];
            byte[] text = Ansi.GetBytes(value);
            Array.Copy(text, bytes, Math.Min(count, text.Length));
            writer.Write(bytes);
        }

        /// <summary>
        /// Bytes WriteString(writer, value) puts down, null included.
        /// </summary>
        public static short StringLength(string value) {
            return (short)(Ansi.GetByteCount(value) + 1);
        }

        /// <summary>
        /// Script text "a{break}b" to the strings a and b.
        /// </summary>
        public static string[] String2MultiString(string value) {
            return value.Split(new string[] { Break }, StringSplitOptions.None);
        }

        /// <summary>
        /// The strings back to script text; an empty last string, the end mark, is left out.
        /// </summary>
        public static string MultiString2String(string[] value) {
            int count = value.Length;
            if (count > 0 && value[count - 1] == "") {
                count--;
            }
            return String.Join(Break, value, 0, count);
        }

        /// <summary>
        /// Hex text, two digits a byte (spaces ignored), e.g. "1A FF" gives 0x1A, 0xFF.
        /// </summary>
        public static byte[] String2ByteArray(string value) {
            value = value.Replace(" ", "");
            byte[] bytes = new byte[value.Length / 2];
            for (int i = 0; i < bytes.Length; i++) {
                bytes[i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
