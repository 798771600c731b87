/*
 * Packs license data into encrypted byte sequences and reads it back. License objects are
 * XML-serialized, encoded as UTF-16 and Serpent-encrypted with a key chosen by license type.
 * Parsing decrypts with the same type's key and tries the current XML shape before the old one.
 * Helpers also pack a string dictionary as base64 of a count-prefixed binary layout, which
 * LicenseDataBase uses for its extra fields. Others decrypt CAST5 text given either as base64 or
 * as letter pairs, and split a newline-separated license string into LicenseData fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Org.BouncyCastle.Crypto;
using Common.Converter;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using System.Linq;

namespace Common.Converter
{
    public static class Crypting
    {
        /// <summary>
        /// Encryption here uses this field, but SerpentDecryption goes through Converter and so
        /// uses Converter.MEncoding. Both are UTF-16 unless one of them is changed.
        /// </summary>
        public static Encoding encoding = Encoding.Unicode;
        /// <summary>
        /// Per-type Serpent keys chosen by GetEncryptionKey. Licenses already issued can only be
        /// read back with the same key strings and the same encoding.
        /// </summary>
        public const string singleComputerSerpentEncryptKey = "1111222233334444";
        public const string trialSerpentEncryptKey = "1111222233334444";
        public const string floatingSerpentEncryptKey = "282828";
        public const string dongleSerpentEncryptKey = "1111222233335555";
        public const string singleComputerCAST5DecryptKey = "1111";
        public static byte[] SerpentEncryption(byte[] plain, string key)
        {
            var instance = new Converter(new SerpentEngine(), encoding);
            instance.SetPadding(new ISO7816d4Padding());
            return instance.Encrypt(plain, key);
        }
        public static string SerpentDecryption(byte[] databytes, string key)
        {
            return Converter.SerpentDecryption(databytes, key);
        }
        /// <summary>
        /// Each pair of letters becomes one byte: the first letter minus 'A' is the high nibble and
        /// the second letter minus 'A' is the low nibble. For example, "BA" gives (1&lt;&lt;4)+0 =
        /// 16 and "PP" gives 15*16+15 = 255. Spaces and newlines are removed first. A null input or
        /// an odd count of letters throws inside the loop and yields an empty array.
        /// </summary>
        public static byte[] FromLettersOnly(string input)
        {
            try
            {
                var bytes = new List<byte>();
                string s = input.Replace(" ", "").Replace("\n", "");
                for (int i = 0; i < s.Length; i += 2)
                {
                    var firstByte = (byte)((s[i] - 'A') << 4);
                    var secondByte = (byte)(s[i + 1] - 'A');
                    bytes.Add((byte)(firstByte + secondByte));
                }

                return bytes.ToArray();
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Layout: an Int32 count, then each key and value as BinaryWriter length-prefixed strings,
        /// all encoded as base64. A null dictionary is written as count 0, which gives 4 zero
        /// bytes, so even empty input returns a non-empty base64 string.
        /// </summary>
        public static string ConvertToString(Dictionary<string, string> input)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            if (input != null)
            {
                bw.Write(input.Count);
                foreach (var kvp in input)
                {
                    bw.Write(kvp.Key);
                    bw.Write(kvp.Value);
                }
            }
            else
            {
                bw.Write(0);
            }
            // Rewinds the stream and reads every written byte back before the writer and reader
            // are closed.
            ms.Position = 0;
            var br = new BinaryReader(ms);
            var data = br.ReadBytes((int)ms.Length);
            bw.Close();
            br.Close();
            ms.Close();
            return ConvertBytesToBase64String(data);
        }
        /// <summary>
        /// Reverses ConvertToString. Null, malformed base64 or truncated data is swallowed, and the
        /// entries read so far are returned. An empty string has no count to read and yields an
        /// empty dictionary. A repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> ConvertFromString(string input)
        {
            var result = new Dictionary<string, string>();
            MemoryStream ms = null;
            BinaryReader br = null;
            try
            {
                ms = new MemoryStream(ConvertBase64StringToBytes(input));
                br = new BinaryReader(ms);
                var count = br.ReadInt32();
                for (var i = 0; i < count; ++i)
                {
                    result[br.ReadString()] = br.ReadString();
                }
            }
            catch (Exception) { }
            finally
            {
                br?.Close();
                ms?.Close();
            }
            return result;
        }
        /// <summary>
        /// Null and empty arrays both map to an empty string.
        /// </summary>
        public static string ConvertBytesToBase64String(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return "";
            }
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// An empty string gives an empty array, null throws, and anything else must be valid
        /// base64.
        /// </summary>
        public static byte[] ConvertBase64StringToBytes(string text)
        {
            switch (text)
            {
                case "":
                    return new byte[0];
                case null:
                    throw new ArgumentNullException("convertion 64 base string error");
                default:
                    return Convert.FromBase64String(text);
            }
        }
        /// <summary>
        /// Decrypts CAST5 text with UTF-16 handling and reports success instead of throwing. Any
        /// failure, such as bad base64, a wrong key or bad padding, returns false with an empty
        /// output.
        /// </summary>
        public static bool CAST5Decrypt(string input, string key, out string output)
        {
            try
            {
                var instance = new Converter(new Cast5Engine(), encoding);
                instance.SetPadding(new ISO7816d4Padding());
                // Except leaves the distinct characters of the input that are not a space, a
                // newline or 'A' to 'P'. If any remain, the input is read as base64; if only those
                // characters occur, it is read as letter pairs. For example, "BAPP" takes the
                // letter path and gives the bytes 16 and 255.
                var sendingstring = input.Except(new char[] { ' ', '\n', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P' });
                var raw = sendingstring.Any() ? Convert.FromBase64String(input) : FromLettersOnly(input);
                var striname = instance.Decrypt(raw, key);
                output = new string(encoding.GetChars(striname));
                
                return true;
            }
            catch (Exception)
            {
                output = "";
                return false;
            }
        }
        public static bool ParseLicenseString(string licenseString, ref LicenseData result)
        {
            try
            {
                var strings = licenseString.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                result.Contacts = new List<ContactPerson>()
                {
                    new ContactPerson {
                        Name = strings[0], Email = strings[1]
                    }
                };
                result.CompanyName = strings[2];
                result.ProductVersion = strings[3];
                result.ProductType = strings[4];
                result.CaeProgram = (CaeProgram)Int32.Parse(strings[6]);
                result.Module = (Module)Int32.Parse(strings[7]);
                var unlimitedStringIndex = 15;
                switch (result.Type)
                {
                    case LicenseType.Dongle:
                        result.AdditionalFields["Serial"] = strings[8];
                        unlimitedStringIndex = 9;
                        break;
                    case LicenseType.SingleComputer:
                    case LicenseType.Trial:
                    case LicenseType.FloatingWebClient:
                        result.AdditionalFields["HDD"] = strings[8];
                        result.AdditionalFields["Date"] = strings[9];
                        result.AdditionalFields["Motherboard"] = strings[10];
                        result.AdditionalFields["CPU"] = strings[11];
                        result.AdditionalFields["BIOS"] = strings[12];
                        result.AdditionalFields["SendCompInfo"] = strings[13];
                        unlimitedStringIndex = 15;
                        break;
                }

                if (strings.Length > unlimitedStringIndex)
                {
                    result.StandaloneModule = (StandaloneLicenseLevel)Int32.Parse(strings[unlimitedStringIndex]);
                    result.StandaloneLevel = (LicenseLevel)Int32.Parse(strings[(unlimitedStringIndex + 1)]);
                }

                return true;
            }
            catch
            {
                // On any failure the caller's object is replaced with a blank LicenseData,
                // dropping fields already filled.
                result = new LicenseData();
                return false;
            }
        }

        /// <summary>
        /// Serializes with XmlSerializer for the static type T, so a LicenseData writes its enums
        /// as integers and its extra fields as one base64 string. The Serpent key comes from the
        /// license's own Type. Any failure returns null instead of throwing.
        /// </summary>
        public static byte[] GenerateLicenseByteSequence<T>(T licenseData) where T : LicenseDataBase
        {
            try
            {
                var writer = new StringWriter();
                var x = new XmlSerializer(typeof(T));
                x.Serialize(writer, licenseData);

                var key = GetEncryptionKey(licenseData.Type);

                var inputBytes = encoding.GetBytes(writer.ToString());
                var result = SerpentEncryption(inputBytes, key);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a blank LicenseData rather than throwing when decryption or parsing fails.
        /// licenseType must match the type used when the bytes were generated, otherwise the key
        /// differs.
        /// </summary>
        public static LicenseData ParseLicenseByteSequence(LicenseType licenseType, byte[] licenseData)
        {
            var result = new LicenseData();
            string key = GetEncryptionKey(licenseType);

            try
            {
                var data = ParseLicenseDataXml<LicenseData>(licenseData, key);
                // Old-shape XML stores CaeProgram and Module as elements that the new shape
                // ignores, so both stay at their default of 0. That case, or a null result,
                // triggers a second parse as LicenseDataOld. A new-shape license whose program or
                // module is really 0 also takes this path.
                if (data == null || data.CaeProgram == default(CaeProgram) || data.Module == default(Module))
                {
                    var oldData = ParseLicenseDataXml<LicenseDataOld>(licenseData, key);
                    // If the old parse also fails, the exception is caught and result stays blank.
                    result.CopyFromOld(oldData);
                }
                else
                {
                    result = data;
                }
            }
            catch (InvalidCipherTextException) { }
            catch (Exception) { }


            return result;
        }

        /// <summary>
        /// Decrypts, decodes to text, then XML-deserializes. The as-cast yields null if the XML
        /// produces a different type.
        /// </summary>
        private static T ParseLicenseDataXml<T>(byte[] licenseData, string key) where T : LicenseDataBase
        {
            var decryptedStr = Crypting.SerpentDecryption(licenseData, key);
            var xmlDeserializer = new XmlSerializer(typeof(T));
            var reader = new StringReader(decryptedStr);
            var result = xmlDeserializer.Deserialize(reader) as T;
            return result;
        }

        /// <summary>
        /// Trial and any type not listed share the default key.
        /// </summary>
        private static string GetEncryptionKey(LicenseType lt)
        {
            switch (lt)
            {
                case LicenseType.Dongle:
                    return dongleSerpentEncryptKey;
                case LicenseType.FloatingWebClient:
                    return floatingSerpentEncryptKey;
                case LicenseType.SingleComputer:
                    return singleComputerSerpentEncryptKey;
                default:
                    return trialSerpentEncryptKey;
            }
        }
        /// <summary>
        /// Plaintext is the item count followed by each item on its own CRLF line. For example,
        /// ("a","b") becomes "2\r\na\r\nb". The floating key is always used.
        /// </summary>
        public static byte[] GenerateLicenseByteSequence(params string[] list)
        {
            var str = list.Length.ToString();
            for (var i = 0; i < list.Length; i++)
            {
                str += "\r\n" + list[i];
            }
            var inputBytes = encoding.GetBytes(str);
            var result = SerpentEncryption(inputBytes, floatingSerpentEncryptKey);
            return result;
        }
        /// <summary>
        /// Encrypts the raw string with no count line, using the floating key.
        /// </summary>
        public static byte[] EncryptString(string input)
        {
            var inputBytes = encoding.GetBytes(input);
            var result = SerpentEncryption(inputBytes, floatingSerpentEncryptKey);
            return result;
        }
        public static string DecryptString(byte[] bytes)
        {
            var output = Crypting.SerpentDecryption(bytes, floatingSerpentEncryptKey);
            // Splitting on '\r' and '\n' separately leaves an empty entry for each CRLF. The first
            // entry is dropped and the rest are joined with no separator. For example,
            // "2\r\na\r\nb" gives ["2","","a","","b"] and returns "ab". Text with no line break
            // leaves nothing to aggregate, and Aggregate throws.
            return output.Split("\r\n".ToCharArray()).Skip(1).Aggregate((t, i) => t + i);
        }
    }
}
