/*
 * Checks configuration values and helpers. BaseConfig page URLs and the authentication flag are
 * checked under each project mode. JSONParser's typed getters are checked against a sample
 * document, including the default each getter returns for null, missing or mistyped values.
 * ProjectABUtil's name formats are checked as well.
 */
using System.Collections.Generic;
using Evolve.Util;
using Xunit;

namespace Units
{
	public class ConfigTests : UnitTest
	{
		// (The version lines are read through the HTTP headers in ApiTests. The base URLs are all
		// empty here, so the review flag and the mode only show in the paths built on them.)
		[Fact]
		public void BaseConfig_ThePagesAreUnderTheBaseUrl_AndOnlyProductionAuthenticates()
		{
			Init();
			// PRODUCTION is the starting mode; the finally block restores it after the loop
			// changes it.
			Assert.Equal(BaseConfig.ProjectMode.PRODUCTION, BaseConfig.PROJECT_MODE);
			try
			{
				foreach (BaseConfig.ProjectMode mode in new[] { BaseConfig.ProjectMode.PRODUCTION, BaseConfig.ProjectMode.DEVEL })
				{
					BaseConfig.PROJECT_MODE = mode;
					// Stores the flag for the current version code, so the URLs below are read
					// with it set.
					PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_TU_PREFIX + BaseConfig.APP_VERSION_CODE, 1);
					Assert.Equal((BaseConfig.BASE_URL + "menu/info", BaseConfig.BASE_URL + "menu/policy"), (BaseConfig.INFO_URL, BaseConfig.POLICY_URL));
					Assert.Equal(mode == BaseConfig.ProjectMode.PRODUCTION, BaseConfig.PHOTON_AUTH_ENABLE);
				}
			}
			finally
			{
				BaseConfig.PROJECT_MODE = BaseConfig.ProjectMode.PRODUCTION;
			}
		}

		[Fact]
		public void JSONParser_ListsAndTheDefaultsOfMissingValues()
		{
			// The sample covers a list of objects, a null, a boolean, a mixed list, a number
			// beyond int range, a float, a nested object and a string.
			Dictionary<string, object> d = JSONParser.GetDictJSON("{\"items\":[{\"id\":201,\"name\":\"n\",\"price\":\"30\"},{\"id\":202}]," +
				"\"none\":null,\"flag\":false,\"ids\":[1,\"2\",3],\"n\":5,\"big\":10000000000,\"f\":1.5,\"obj\":{\"a\":1},\"s\":\"x\"}");

			List<MItem> items = JSONParser.GetDictList<MItem>(d, "items");
			// A string price "30" becomes 30; in the second item the missing name gives null and
			// the missing price gives -1.
			Assert.Equal((2, 201, "n", 30, 202, null, -1), (items.Count, items[0].id, items[0].name, items[0].price, items[1].id, items[1].name, items[1].price));
			Assert.Equal(new[] { 1, 2, 3 }, JSONParser.GetDictIntList(d, "ids"));
			// A null, a boolean and a missing key each give an empty list rather than an
			// exception.
			foreach (string key in new[] { "none", "flag", "missing" })
			{
				Assert.Empty(JSONParser.GetDictList<MItem>(d, key));
				Assert.Empty(JSONParser.GetDictIntList(d, key));
			}

			Assert.Equal((5, 10000000000L, 10000000000UL, 1.5f, "5", 1L), (JSONParser.GetDictValInt(d, "n"), JSONParser.GetDictValLong(d, "big"),
				JSONParser.GetDictValUlong(d, "big"), JSONParser.GetDictValFloat(d, "f"), JSONParser.GetDictValString(d, "n"), JSONParser.GetDictValDic(d, "obj")["a"]));
			// Defaults: -1 for int, 0 for long and ulong, -1 for float, null for string, object
			// and a dictionary read from a string, and -1 when the dictionary itself is null.
			Assert.Equal((-1, 0L, 0UL, -1f, null, null, null, -1), (JSONParser.GetDictValInt(d, "none"), JSONParser.GetDictValLong(d, "missing"),
				JSONParser.GetDictValUlong(d, "missing"), JSONParser.GetDictValFloat(d, "missing"), JSONParser.GetDictValString(d, "missing"),
				JSONParser.GetDictValObject(d, "none"), JSONParser.GetDictValDic(d, "s"), JSONParser.GetDictValInt(null, "n")));
			// A top-level array does not parse as a dictionary.
			Assert.Null(JSONParser.GetDictJSON("[1]"));
		}

		[Fact]
		public void ProjectABUtil_NamesArePrefixedAndZeroPadded()
		{
			// The id is zero-padded to seven digits and the cv number to four.
			Assert.Equal("chara_0000012", ProjectABUtil.GetNameByChara(12));
			Assert.Equal("cv_0003_0000012", ProjectABUtil.GetNameByCv(3, 12));
		}
	}
}
