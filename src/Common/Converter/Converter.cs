/*
 * Wraps a BouncyCastle block cipher with padding so that byte arrays or strings can be encrypted
 * or decrypted with a text key. A caller builds an instance from an engine and an encoding, may
 * set a padding, then calls Encrypt or Decrypt. Each call rebuilds the padded buffered wrapper
 * around the stored engine and initializes it again, so one call's mode does not carry into the
 * next. The static helpers each build a throwaway instance for Serpent, Twofish or CAST5 with ISO
 * 7816-4 padding, all using the shared static encoding.
 */
using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Common.Converter
{
	public class Converter
	{	
		public Converter(IBlockCipher blockCipher, Encoding encoding)
		{
			_blockCipher = blockCipher;
			MEncoding = encoding;
		}
		/// <summary>
		/// A null padding is ignored and any padding set earlier is kept; if none was ever set, the
		/// wrapper uses BouncyCastle's default PKCS7 padding.
		/// </summary>
		public void SetPadding(IBlockCipherPadding padding)
		{
			if (padding!=null)
			{
				_padding = padding;
			}
		}
		public string Encrypt(string plain, string key)
		{
			// The plain string is turned into bytes and the cipher bytes back into a string, both
			// with MEncoding.
			var resBytes = BouncyCastleCrypto(true, MEncoding.GetBytes(plain), key);
			return MEncoding.GetString(resBytes);
		}
		public string Decrypt(string cipher, string key)
		{
			var resBytes = BouncyCastleCrypto(false, MEncoding.GetBytes(cipher), key);
			return MEncoding.GetString(resBytes);
		}
		
		public byte[] Encrypt(byte[] plain, string key)
		{
			return BouncyCastleCrypto(true, plain, key);
		}
		public byte[] Decrypt(byte[] cipher, string key)
		{
			return BouncyCastleCrypto(false, cipher, key);
		}
		
		private byte[] BouncyCastleCrypto(bool forEncrypt, byte[] input, string key)
		{
			if (_padding == null)
			{
				_cipher = new PaddedBufferedBlockCipher(_blockCipher);
			}
			else
			{
				_cipher = new PaddedBufferedBlockCipher(_blockCipher, _padding);
			}
			
			// Key bytes come from the key string through the same encoding. With UTF-16, each
			// character gives two bytes, so a 16-character key becomes 32 bytes. The resulting
			// length must be one the engine accepts, otherwise Init throws.
			var keyByte = MEncoding.GetBytes(key);
			_cipher.Init(forEncrypt, new KeyParameter(keyByte));
			// The whole input is processed in one call. On decryption, wrong padding, which a
			// wrong key usually produces, raises InvalidCipherTextException.
			return _cipher.DoFinal(input);
		}

		
		public static byte[] SerpentEncryption(byte[] plain, string key)
		{
			var instance = new Converter(new SerpentEngine(), MEncoding);
			instance.SetPadding(new ISO7816d4Padding());
			return instance.Encrypt(plain, key);
		}
		public static byte[] TwofishEncryption(byte[] plain, string key)
		{
			var instance = new Converter(new TwofishEngine(), MEncoding);
			instance.SetPadding(new ISO7816d4Padding());
			return instance.Encrypt(plain, key);
		}
		public static byte[] TwofishDecryption(byte[] cipher, string key)
		{
			var instance = new Converter(new TwofishEngine(), MEncoding);
			instance.SetPadding(new ISO7816d4Padding());
			return instance.Decrypt(cipher, key);
		}
		/// <summary>
		/// Unlike the other static helpers, this one returns text: the decrypted bytes are decoded
		/// with MEncoding.
		/// </summary>
		public static string SerpentDecryption(byte[] cipher, string key)
		{
			var instance = new Converter(new SerpentEngine(), MEncoding);
			instance.SetPadding(new ISO7816d4Padding());
			return MEncoding.GetString(instance.Decrypt(cipher, key));
		}
		public static byte[] Cast5Encryption(byte[] plain, string key)
		{
			var instance = new Converter(new Cast5Engine(), MEncoding);
			instance.SetPadding(new ISO7816d4Padding());
			return instance.Encrypt(plain, key);
		}
		
		public static byte[] Cast5Decryption(byte[] cipher, string key)
		{
			var instance = new Converter(new Cast5Engine(), MEncoding);
			instance.SetPadding(new ISO7816d4Padding());
			return instance.Decrypt(cipher, key);
		}
		
		/// <summary>
		/// Shared by every instance and static helper. Changing it alters how keys and strings are
		/// turned into bytes for all later calls.
		/// </summary>
		public static Encoding MEncoding = Encoding.Unicode;
		
		private readonly IBlockCipher _blockCipher;
		private PaddedBufferedBlockCipher _cipher;
		private IBlockCipherPadding _padding;
	}
}
