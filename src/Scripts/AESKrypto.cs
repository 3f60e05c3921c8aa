using System;
using System.Security.Cryptography;
using System.Text;

public class AESKrypto
{
	private const string Key = "Fn5t0ry-Z4ls4l10-K3y-2015-A3S256";
	private const string IV = "Fn5t0ry-IV-2015!";

	public string Encrypt(string plain)
	{
		// raw UTF-16 code units, so that any string (even a lone surrogate) comes back intact
		byte[] bytes = new byte[plain.Length * 2];
		Buffer.BlockCopy(plain.ToCharArray(), 0, bytes, 0, bytes.Length);
		using (Aes aes = CreateAes())
		using (ICryptoTransform encryptor = aes.CreateEncryptor())
		{
			return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
		}
	}

	public string Decrypt(string cipherBase64)
	{
		if (cipherBase64.Length == 0)
		{
			return "";
		}
		byte[] cipher = Convert.FromBase64String(cipherBase64);
		using (Aes aes = CreateAes())
		using (ICryptoTransform decryptor = aes.CreateDecryptor())
		{
			byte[] bytes = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
			char[] chars = new char[bytes.Length / 2];
			Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
			return new string(chars);
		}
	}

	private Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = Encoding.ASCII.GetBytes(Key);
		aes.IV = Encoding.ASCII.GetBytes(IV);
		return aes;
	}
}
