/*
 * Stores an enum in a binary stream as a 32-bit integer and rebuilds it from that integer, so
 * writer and reader must agree on the enum type.
 */
using System;
using System.IO;

namespace Common
{
    public static class BinaryReaderWriterExtention
    {
        public static void WriteEnum<T>(this BinaryWriter binaryWriter, T value) where T : struct
        {
            if (typeof(T).IsEnum)
            {
                binaryWriter.Write(Convert.ToInt32(value));
            }
            else
            {
                throw new ArgumentException("value", "value must be Enum");
            }
        }
        public static T ReadEnum<T>(this BinaryReader binaryReader) where T : struct
        {
            if (typeof(T).IsEnum)
            {
                // Enum.ToObject accepts numbers that match no defined member.
                return (T)Enum.ToObject(typeof(T), binaryReader.ReadInt32());
            }
            else
            {
                throw new TypeAccessException("T");
            }
        }
    }
}
