/*
 * Returns the MD5 digest of a string's UTF-8 bytes as lowercase hexadecimal text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[NotConverted]
[NotRenamed]
public static class MD5Wrapper {
	[NotRenamed]
	public static string Md5Sum(string strToEncrypt) {
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] inputBytes = encoding.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash(inputBytes);
		
		string result = string.Empty;
		for (int i = 0; i < hash.Length; i++) {
			// Each byte becomes two hex digits, with single digits padded (0x0A gives "0a"), so 16
			// bytes yield 32 characters.
			result += Convert.ToString(hash[i], 16).PadLeft(2, '0');
		}
		
		return result.PadLeft(32, '0');
	}
}
