/*
 * Wraps a string-keyed dictionary parsed from JSON text or from an encrypted MessagePack reply, or
 * handed in directly, and keeps the API name, class name and post it came from. Values are read
 * through getValue, which converts types and falls back to a default. getNestResult wraps inner
 * dictionaries so they carry the same request details. A reply that cannot be decrypted or
 * unpacked becomes a dictionary holding result_code 506.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using MiniMessagePack;


public class DBResult : IEnumerable {
	private IDictionary<string, object> dbResult;
	private string						apiName;
	private string						className;
	private Hashtable					postTable;

	public DBResult(string result, string apiName, string className, Hashtable post) {
		// Empty text or a null parse leaves dbResult null, which reads as empty and makes getValue
		// return defaults.
		if (string.IsNullOrEmpty(result)) {
			return;
		}
		dbResult = (IDictionary<string, object>)Json.Deserialize(result);
		if (dbResult == null) {
			return;
		}
		this.apiName = apiName;
		this.className = className;
		postTable = post;
	}

	// decripted for result
	public DBResult(byte[] result, string apiName, string className, Hashtable post) {
		if (result.Length == 0) {
			return;
		}

		byte[] decrypted;
		try {
			decrypted = DecryptRJ128(result);
		} catch (CryptographicException) {
			setParseError(apiName, post);
			return;
		}

		object unpacked;
		try {
			var unpacker = new MiniMessagePacker();
			unpacked = unpacker.Unpack(decrypted);
		} catch (FormatException) {
			setParseError(apiName, post);
			return;
		}

		// Only a null unpack reaches setParseError; a non-dictionary value fails this cast with
		// InvalidCastException.
		dbResult = (IDictionary<string, object>)unpacked;
		if (dbResult == null) {
			setParseError(apiName, post);
			return;
		}
		this.apiName = apiName;
		this.className = className;
		postTable = post;
	}

	public DBResult(IDictionary<string, object> dict, string apiName = "", string className = "", Hashtable post = null) {
		dbResult = dict;
		this.apiName = apiName;
		this.className = className;
		postTable = post;
	}

	public bool empty { get { return (dbResult == null || !(dbResult.Count > 0)); } }
	/// <summary>
	/// count, keys, values and enumeration use dbResult directly and throw when it is null, so
	/// check empty first.
	/// </summary>
	public int count { get { return dbResult.Count; } }
	public ICollection<string> keys { get { return dbResult.Keys; } }
	public ICollection<System.Object> values { get { return dbResult.Values; } }
	public System.Object this[string key] {
		get {
			return getValue<System.Object>(key, null);
		}
	}
	public string api { get { return apiName; } }
	public string ctrler { get { return className; } }
	public Hashtable post { get { return postTable; } }

	public IEnumerator GetEnumerator() {
		return dbResult.GetEnumerator();
	}

	public bool containsKey(string key) {
		if (dbResult == null) {
			return false;
		}
		return dbResult.ContainsKey(key);
	}

	// Use it if key exists default value, none default value
	public TYPE getValue<TYPE>(string key, [Optional] TYPE defaultValue) {
		// A missing key or null dictionary gives defaultValue, which is default(TYPE) when
		// omitted. Other types go through Convert.ChangeType, so the string "12" read as int gives
		// 12; a failed conversion logs and gives defaultValue.
		if (dbResult == null) {
			return defaultValue;
		}
		System.Object value = 0;
		bool isSucceeded = dbResult.TryGetValue(key, out value);
		if (isSucceeded) {
			Debug.Log(key + ":" + value);
			TYPE result = default(TYPE);
			if (value is TYPE)
				result = (TYPE)value;
			else
				try {
					result = (TYPE)Convert.ChangeType(value, typeof(TYPE));
				} catch (Exception e) {
						Debug.LogWarning("<key=" + key + ",type=" + (value == null ? "null" : value.GetType().ToString()) + ">\n" + e);
						result = defaultValue;
				}
			return result;
		}

		return defaultValue;
	}
	public TYPE getEnumValue<TYPE>(string key, TYPE defaultValue) {
		// たまにnullが来る
		int value = getValue<int>(key, int.MinValue);

		// int.MinValue marks a missing or null value, since null cannot convert to int; a number
		// not defined in TYPE also returns defaultValue.
		if (value == int.MinValue) {
			return defaultValue;
		}
		if (Enum.IsDefined(typeof(TYPE), value)) {
			return (TYPE)Enum.Parse(typeof(TYPE), value.ToString());
		}
		return defaultValue;
	}

	// ネストになっている構造を取得する
	public DBResult getNestResult(string key) {
		// Only a real string-keyed dictionary qualifies; anything else, or a missing key, returns
		// null rather than an empty result.
		var nested = getValue<IDictionary<string, object>>(key, null);
		if (nested != null) {
			return new DBResult(nested, apiName, className, postTable);
		}
		return null;
	}

	protected void setParseError(string apiName, Hashtable post) {
		// パース失敗の場合は自作エラーコードをいれる
		dbResult = new Dictionary<string, object>();
		// DBAccessor retries on 506 and shows the same text as for 500; className is not set here.
		dbResult["result_code"] = 506;
		this.apiName = apiName;
		postTable = post;
	}

	/// <summary>
	/// 通信情報を復号化
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	public byte[] DecryptRJ128(byte[] message) {
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		RijndaelCipher.Padding = PaddingMode.PKCS7;
		RijndaelCipher.Mode = CipherMode.CBC;
		RijndaelCipher.KeySize = 128;
		RijndaelCipher.BlockSize = 128;

		byte[] key = Convert.FromBase64String(Environment.DESCRYPT_KEY);
		byte[] iv = Convert.FromBase64String(Environment.DESCRYPT_IV);

		ICryptoTransform decryptor = RijndaelCipher.CreateDecryptor(key, iv);
		// The buffer keeps the ciphertext length while PKCS7 removal shortens the plaintext, so a
		// 32-byte reply holding 20 bytes of plaintext returns those 20 bytes plus 12 zero bytes.
		// Bad padding throws CryptographicException, which the constructor catches.
		byte[] decrypted = new byte[message.Length];
		MemoryStream ms = new MemoryStream(message);
		CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
		cs.ReadAtLeast(decrypted, decrypted.Length, false);

		return decrypted;
	}
}
