using System.Security.Cryptography;
using System;
using System.Text;
using System.IO;

namespace ConfigSuite.Security
{
	/// <summary>
	/// In general, this class is used to encrypt and decrypt strings, there are more than one crypto
	/// provider using in this class, the type of crypt provider must be the same while using these
	/// methods, so to have a better control, I created the class constructor to accept the provider type
	/// </summary>
	public class Crypt
	{
		/// <summary>
		/// The key of the encryption
		/// </summary>
		private string key = string.Empty;
		private CryptProvider cryptProvider;
		private SymmetricAlgorithm myCrypto;

		/// <summary>
		/// It Initializes the important fields
		/// </summary>
		private void InitializeAlgorithm()
		{
			switch (cryptProvider)
			{
				case CryptProvider.Rijndael:
					// Rijndael keeps its default 128-bit block here, so its IV is 16 bytes. The
					// other three providers use 64-bit blocks and take 8 bytes. Decrypt must use
					// the same IV.
					myCrypto.IV = new byte[] { 15, 111, 19, 46, 53, 194, 205, 249, 5, 70, 156, 234, 168, 75, 115, 204 };
					break;
				case CryptProvider.RC2:
					myCrypto.IV = new byte[] { 15, 111, 19, 46, 53, 194, 205, 249 };
					break;
				case CryptProvider.DES:
					myCrypto.IV = new byte[] { 15, 111, 19, 46, 53, 194, 205, 249 };
					break;
				case CryptProvider.TripleDES:
					myCrypto.IV = new byte[] { 15, 111, 19, 46, 53, 194, 205, 249 };
					break;
			}
		}

		/// <summary>
		/// the encryption is done by a key, This property is used to set the key for the given type of
		/// cryptproviders
		/// </summary>
		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		/// <summary>
		/// Default constructor, sets the cryptprovider to Rijndael
		/// </summary>
		public Crypt()
		{
			cryptProvider= CryptProvider.Rijndael;
			key = string.Empty;
			myCrypto = new RijndaelManaged();
			myCrypto.Mode = CipherMode.CBC;
		}

		/// <summary>
		/// Accepts the crptoprovider as an argument
		/// </summary>
		/// <param name="cryptProvider">provider type</param>
		public Crypt(CryptProvider cryptProvider)
		{
			this.key = string.Empty;
			// The provider chosen here is fixed for the instance. Text encrypted with one provider
			// and key decrypts only with that same pair.
			switch (cryptProvider)
			{
				case CryptProvider.Rijndael:
					this.cryptProvider= CryptProvider.Rijndael;
					this.myCrypto=new RijndaelManaged();
					break;
				case CryptProvider.RC2:
					this.cryptProvider= CryptProvider.RC2;
					myCrypto = new RC2CryptoServiceProvider();			
					break;
				case CryptProvider.DES:
					this.cryptProvider= CryptProvider.DES;
					myCrypto = new DESCryptoServiceProvider();
					break;
				case CryptProvider.TripleDES:
					this.cryptProvider= CryptProvider.TripleDES;
					myCrypto = new TripleDESCryptoServiceProvider();
					break;
			}
			myCrypto.Mode=CipherMode.CBC;
		}

		/// <summary>
		/// It returns the key authorized to use in the cryptprovider
		/// </summary>
		/// <returns></returns>
		public virtual byte[] GetKey()
		{
			string pdbSalt=string.Empty;
			int ksize;
			int sizeMin;
			int sizeMax;
			int skip;
			int cKeyLength;
			// Only the first legal size range is used. With Rijndael (128 to 256 bits, step 64), a
			// 20-character key gives 160 bits, which rounds up to 192, so the key is padded with
			// '*' to 24 characters. An empty key becomes 16 '*'. A longer key is cut to 32
			// characters.
			if (myCrypto.LegalKeySizes.Length>0)
			{
				ksize=key.Length*8;

				sizeMin=myCrypto.LegalKeySizes[0].MinSize;
				sizeMax=myCrypto.LegalKeySizes[0].MaxSize;
				skip=myCrypto.LegalKeySizes[0].SkipSize;
				if (ksize>sizeMax)
				{
					// This overwrites the key field, so after this runs the Key property returns
					// the trimmed or padded value.
					key=key.Substring(0,sizeMax/8);
				}
				else if (ksize<sizeMax)
				{
					if (ksize>sizeMin)
						cKeyLength=ksize-ksize%skip+skip;
					else
						cKeyLength=sizeMin;
					if (ksize<cKeyLength)
						key=key.PadRight(cKeyLength/8,'*');
				}
			}
			// Derives the key bytes from the user's key

			PasswordDeriveBytes pdb=new PasswordDeriveBytes(key,Encoding.UTF8.GetBytes(pdbSalt));
			// This derives one byte per key character, so the byte count matches the adjusted bit
			// size divided by 8.
			return pdb.GetBytes(key.Length); 
		}

		/// <summary>
		/// To encrypt the string
		/// </summary>
		/// <param name="plainText">The string to be encrypted</param>
		/// <returns>Encrypted string</returns>
		public virtual string Encrypt(string plainText)
		{
			//Using UTF8 encoding, convert the plaintext password into a byte array
			byte[] unicodeValues= Encoding.UTF8.GetBytes(plainText);
			CryptoStream cs=null;
			// The IV and key must be set before CreateEncryptor, which uses them.
			InitializeAlgorithm();
			myCrypto.Key = GetKey();
			ICryptoTransform encryptor= myCrypto.CreateEncryptor();

			MemoryStream ms=new MemoryStream();
			cs=new CryptoStream(ms,encryptor,CryptoStreamMode.Write);
			cs.Write(unicodeValues,0,unicodeValues.Length);
			// This writes the final padded block. Without it that block is missing from ms.
			cs.FlushFinalBlock();
			byte[] cipher=ms.ToArray();
			ms.Close();
			ms.Dispose();
			cs.Close();
			cs.Dispose(); 
			// Decrypt expects this Base64 form.
			return Convert.ToBase64String(cipher, 0, cipher.GetLength(0));
		}

		/// <summary>
		/// To decrypt the encrypted string
		/// </summary>
		/// <param name="cryptoText">The encrypted string</param>
		/// <returns>The decrypted string</returns>
		public virtual string Decrypt(string cryptoText)
		{
			// Deserializes the string into a byte array
			byte[] cipher=Convert.FromBase64String(cryptoText);

			// Feed the cipher byte array into memory
			MemoryStream msDecrypt = new MemoryStream(cipher, 0, cipher.Length);

			byte[] key=GetKey();
			myCrypto.Key = key;
			InitializeAlgorithm();
			ICryptoTransform decryptor= myCrypto.CreateDecryptor();

			CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);

			string result;
			// Only failures while reading, such as a wrong key or corrupt data, become null. Input
			// that is not Base64 already threw in FromBase64String above.
			try
			{
				result=(new StreamReader(csDecrypt,Encoding.UTF8).ReadToEnd());
			}
			catch
			{
				result=null;
			}
			return result;
		}
	}
}
