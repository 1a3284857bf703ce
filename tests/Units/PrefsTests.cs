/*
 * Checks PlayerPrefsUtil's typed load and save calls against a save folder that is kept across a
 * second Init, which acts as the app starting again. The first test covers the default for a
 * missing key, each primitive type's round trip, CheckKey and Delete. The second round-trips a
 * MessagePack-serialized SaveData both plain and encrypted with a key, and then checks what a
 * wrong key or a lost IV gives.
 */
using System;
using System.Collections.Generic;
using Evolve.Util;
using MessagePack;
using UnityEngine;
using Xunit;

namespace Units
{
	public class PrefsTests : UnitTest
	{
		public class SaveData
		{
			public int level;
			public string name;
			/// <summary>
			/// One element, 10000000000, lies above int range, so the round trip shows that long
			/// elements are kept whole.
			/// </summary>
			public List<long> money;
		}

		const string Key = "0123456789abcdef0123456789abcdef";

		[Fact]
		public void EachType_GivesItsDefault_ThenRoundTripsAcrossARestart()
		{
			Init();
			// A missing key gives the type's zero value or the given default, and an empty string
			// for text.
			Assert.Equal((0, 5, 0L, 0UL, 0f, "", false), (PlayerPrefsUtil.LoadInt("i"), PlayerPrefsUtil.LoadInt("i", 5),
				PlayerPrefsUtil.LoadLong("l"), PlayerPrefsUtil.LoadUlong("u"), PlayerPrefsUtil.LoadFloat("f"),
				PlayerPrefsUtil.LoadString("s"), PlayerPrefsUtil.LoadBool("b")));
			Assert.Null(PlayerPrefsUtil.LoadSerialize<SaveData>("o"));

			PlayerPrefsUtil.SaveInt("i", -7);
			PlayerPrefsUtil.SaveLong("l", -9000000000L);
			// This value is above long.MaxValue (about 9.22e18), so it tests the full unsigned
			// range.
			PlayerPrefsUtil.SaveUlong("u", 18000000000000000000UL);
			PlayerPrefsUtil.SaveFloat("f", 2.5f);
			PlayerPrefsUtil.SaveString("s", "金持ち");
			PlayerPrefsUtil.SaveBool("b", true);
			// b2 is saved as false so that CheckKey can later tell a stored false from a missing
			// key.
			PlayerPrefsUtil.SaveBool("b2", false);

			Init(); // the app starts again on the same save folder
			Assert.Equal((-7, -7, -9000000000L, 18000000000000000000UL, 2.5f, "金持ち", true, false),
				(PlayerPrefsUtil.LoadInt("i"), PlayerPrefsUtil.LoadInt("i", 5), PlayerPrefsUtil.LoadLong("l"),
				PlayerPrefsUtil.LoadUlong("u"), PlayerPrefsUtil.LoadFloat("f"), PlayerPrefsUtil.LoadString("s"),
				PlayerPrefsUtil.LoadBool("b"), PlayerPrefsUtil.LoadBool("b2")));
			Assert.True(PlayerPrefsUtil.CheckKey("b2"));
			PlayerPrefsUtil.Delete("i");
			// After Delete the given default 5 comes back, not -7.
			Assert.Equal(5, PlayerPrefsUtil.LoadInt("i", 5));
		}

		[Fact]
		public void Objects_RoundTripPlainAndEncrypted_AndAWrongKeyGivesTheDefault()
		{
			Init();
			SaveData data = new SaveData { level = 3, name = new string('x', 100), money = new List<long> { 1, 10000000000L, 3 } };

			Assert.True(PlayerPrefsUtil.SaveSerialize("plain", data));
			// The encrypted object goes under enc, and its IV under a second key, enc_pass, which
			// the end of this test deletes.
			Assert.True(PlayerPrefsUtil.SaveSerializePlus("enc", Key, data));
			Init();
			foreach (SaveData back in new[] { PlayerPrefsUtil.LoadSerialize<SaveData>("plain"), PlayerPrefsUtil.LoadSerializePlus<SaveData>("enc", Key) })
				Assert.Equal((3, data.name, "1,10000000000,3"), (back.level, back.name, string.Join(",", back.money)));
			// The stored text is Base64. Decoded, it must not show the run of x's from name, so
			// the payload is not plain.
			Assert.DoesNotContain("xxxx", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString("enc"))));

			// A wrong key fails the padding check and gives the default. (With about 1 IV in 255 the
			// wrong key's output passes that check, and unpacking it throws instead.)
			SaveData wrong = null;
			// Upper-casing changes the key's letters, so this decrypts with a different key.
			Exception e = Record.Exception(() => wrong = PlayerPrefsUtil.LoadSerializePlus<SaveData>("enc", Key.ToUpperInvariant()));
			Assert.Null(wrong);
			Assert.True(e == null || e is MessagePackSerializationException, e?.ToString());

			// without its IV the object cannot be read either
			PlayerPrefsUtil.Delete("enc_pass");
			// With enc_pass deleted, the load gives null rather than throwing.
			Assert.Null(PlayerPrefsUtil.LoadSerializePlus<SaveData>("enc", Key));
		}
	}
}
