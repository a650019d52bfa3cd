/*
 * Hashes the ASCII bytes of a string with MD5 and returns 32 hex digits, lowercase unless upper is
 * true.
 */
using System;
using System.Text;
using System.Security.Cryptography;

internal class Crypto {
	public static string Md5Sum(string input, bool upper = false) {
		MD5 md5 = MD5.Create();
		Byte[] sourceData = Encoding.ASCII.GetBytes(input);
		Byte[] md5Data = md5.ComputeHash(sourceData);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < md5Data.Length; ++i) {
			sb.Append(md5Data[i].ToString(upper ? "X2" : "x2"));
		}
		return sb.ToString();
	}
}
