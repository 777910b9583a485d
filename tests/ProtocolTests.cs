/*
 * Checks the network encoding in both directions without a server. A request map is
 * MessagePack-packed and encrypted by DBAccessor, then decrypted here with the POST key pair and
 * unpacked. A reply is packed and encrypted here with the DESCRYPT pair and read through DBResult.
 * The assembly attribute runs all tests one at a time, since they share static singletons,
 * PlayerPrefs and environment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using MiniMessagePack;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The wire format both ways: what DBAccessor sends, what DBResult reads back.
public class ProtocolTests {
	// The server's side of the cipher: AES-128-CBC with PKCS7, as the client expects of it.
	static byte[] Cipher(byte[] data, string key, string iv, bool encrypt) {
		using (var aes = Aes.Create()) {
			aes.Key = Convert.FromBase64String(key);
			var v = Convert.FromBase64String(iv);
			// The base64 key's byte length sets the AES key size, and the IV goes with each call.
			return encrypt ? aes.EncryptCbc(data, v, PaddingMode.PKCS7) : aes.DecryptCbc(data, v, PaddingMode.PKCS7);
		}
	}

	[Fact]
	public void RequestPackedAndEncryptedByDBAccessorReadsBackAndTheAnswerReadsThroughDBResult() {
		Engine.Reset();
		var accessor = new GameObject("houseCatMain").AddComponent<houseCatMain>().gameObject.AddComponent<DBAccessor>();
		var fields = new Dictionary<string, string> { { "c", "Index" }, { "f", "validate" }, { "name", "たま" } };

		var sent = accessor.EncryptRJ128(new MiniMessagePacker().Pack(fields));
		// Only decrypting with the POST pair shows that the client encrypts requests with that
		// pair; the unpacked value is a string-keyed map.
		var read = (IDictionary<string, object>)new MiniMessagePacker().Unpack(Cipher(sent, Environment.POST_DESCRYPT_KEY, Environment.POST_DESCRYPT_IV, false));
		Assert.Equal("validate", read["f"]);
		Assert.Equal("たま", read["name"]);

		var answer = new Dictionary<string, object> { { "result_code", 200 }, { "result", new Dictionary<string, object> { { "success", true }, { "detail", "ok" } } } };
		var result = new DBResult(Cipher(new MiniMessagePacker().Pack(answer), Environment.DESCRYPT_KEY, Environment.DESCRYPT_IV, true), "validate", "Index", null);
		Assert.Equal(200, result.getValue("result_code", 0));
		Assert.True(result.getNestResult("result").getValue("success", false));
		Assert.Equal("ok", result.getNestResult("result").getValue("detail", ""));

		// an answer that does not decrypt with the client's keys
		var broken = new DBResult(Cipher(new MiniMessagePacker().Pack(answer), Environment.POST_DESCRYPT_KEY, Environment.POST_DESCRYPT_IV, true), "validate", "Index", null);
		// Encrypted with the request pair instead of the reply pair, the answer cannot be read,
		// and DBResult reports result_code 506 in place of the packed 200.
		Assert.Equal(506, broken.getValue("result_code", 0));
	}

	enum Sample { A = 1, B = 2 }

	[Fact]
	public void DBResultConvertsValuesEnumsAndNestedMaps() {
		// Numbers are given as long, so getValue and getEnumValue must convert them to int and to
		// the enum.
		var result = new DBResult(new Dictionary<string, object> {
			{ "long", 7L }, { "text", "12" }, { "kind", 2L }, { "unknownKind", 9L },
			{ "nest", new Dictionary<string, object> { { "name", "みけ" } } },
			{ "none", null }, { "word", "abc" }, { "huge", "99999999999" },
		});
		Assert.Equal(7, result.getValue("long", 0));
		Assert.Equal(12, result.getValue("text", 0));
		Assert.Equal(-1, result.getValue("missing", -1));
		// a null, a word or a too large number asked for as an int: the default
		Assert.Equal(-1, result.getValue("none", -1));
		Assert.Equal(-1, result.getValue("word", -1));
		// 99999999999 exceeds 2147483647, the largest int.
		Assert.Equal(-1, result.getValue("huge", -1));
		Assert.Equal(Sample.B, result.getEnumValue("kind", Sample.A));
		// 9 is no member of Sample, so the default A comes back, as it does for a missing key.
		Assert.Equal(Sample.A, result.getEnumValue("unknownKind", Sample.A));
		Assert.Equal(Sample.A, result.getEnumValue("missing", Sample.A));
		Assert.Equal("みけ", result.getNestResult("nest").getValue("name", ""));
		Assert.Null(result.getNestResult("missing"));
	}

	static Hashtable Request(string api, bool front = false) {
		return new Hashtable { { "API_NAME", api }, { "PUSH_FRONT", front } };
	}

	[Fact]
	public void RequestQueuePushesFrontBehindTheRequestInUseFindsAndRetries() {
		var queue = new RequestQueue();
		queue.push(Request("a"));
		queue.push(Request("b"));
		queue.use = true;
		// With use set, the front request is being served, so a push to the front lands second: a
		// stays first, and urgent follows once a is popped.
		queue.push(Request("urgent", true));
		Assert.Equal("a", queue.front["API_NAME"]);
		queue.pop();
		Assert.Equal("urgent", queue.front["API_NAME"]);

		queue.use = false;
		// With use cleared, the same push goes to the very front.
		queue.push(Request("first", true));
		Assert.Equal("first", queue.front["API_NAME"]);
		Assert.NotNull(queue.find("API_NAME", "b"));
		Assert.Null(queue.find("API_NAME", "c"));

		queue.reset();
		Assert.Null(queue.find("API_NAME", "b"));
		queue.setRequestError(Request("failed"));
		// retry puts the request held by setRequestError back at the front and sets errorCount to
		// zero; once that request is popped, a second retry leaves the queue empty.
		queue.retry();
		Assert.Equal("failed", queue.front["API_NAME"]);
		Assert.Equal(0, queue.errorCount);
		queue.pop();
		queue.retry();
		Assert.True(queue.empty);
	}

	[Fact]
	public void UtilFillsZerosSplitsIdsAndStepsFood() {
		Assert.Equal("007", Util.fillZero(7, 3));
		Assert.Equal("123", Util.fillZero(123, 3));
		// Dots split the digits into groups of four from the right: 123456789 gives 1, 2345, 6789.
		Assert.Equal("1.2345.6789", Util.ChangeIdString("123456789"));
		Assert.Equal("1234.5678", Util.ChangeIdString("12345678"));
		Assert.Equal("", Util.ChangeIdString(""));
		Assert.Equal(3, Util.getFoodStep(0, 5));
		Assert.Equal(2, Util.getFoodStep(2, 5));
		Assert.Equal(1, Util.getFoodStep(5, 5));
	}
}
