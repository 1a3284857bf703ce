using System;
using System.Linq;
using Evolve.Plugin;
using Evolve.Util;
using jp.ne.evolve.unity.plugin.geniee;
using UnityEngine;
using Xunit;

/// <summary>
/// The header, the footer with the back key, and the item, album and clothes screens (issue 6,
/// items 12 to 16), played by the example's commands.
/// </summary>
public class ScreenTests
{
	static int Int(string key) { return PlayerPrefsUtil.LoadInt(key, 0); }

	static void Save(string key, int value) { PlayerPrefsUtil.SaveInt(key, value); }

	static string[] Lines(string shown, string name)
	{
		return shown.Split('\n').Where(l => l.StartsWith(name)).ToArray();
	}

	// 12. The header shows the saved money by 兆/億/万, the map's name, the rank the money
	// reached and the attack totals; its SNS button shares a capture of the screen.
	[Fact]
	public void HeaderShowsMoneyMapRankTotalsAndShares()
	{
		using var run = new GameRun().StartPlayed();
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, 123456789012);
		Save(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 2);
		run.Do("wait 2");
		Assert.Equal("1234", run.Text("MoneyChouText"));
		Assert.Equal("5678", run.Text("MoneyOkuText"));
		Assert.Equal("9012", run.Text("MoneyManText"));
		Assert.Equal("東京", run.Text("MapNameText"));
		Assert.Equal("伝説のJK", run.Text("StatusText"));
		Assert.Equal(5, Int(PlayerPrefsConfig.PREFS_KEY_STATUS_ID));
		Assert.Equal("100万/秒", run.Text("TotalAutoAttackText"));
		Assert.Equal("50万/タップ", run.Text("TotalTapAttackText"));
		Assert.Equal("1％", run.Text("TotalSkillAttackText"));

		run.Do("tap SnsButton", "wait 0.5");
		Assert.Equal("SNS連携", run.Text("DetailText"));
		Assert.DoesNotContain("[SnsButton]", run.Show());
		run.Do("tap SnsShareButton");
		var share = SNSBinding.LastShare.Value;
		Assert.Equal(StringConstants.SNS_WORDS, share.text);
		Assert.Equal(BaseConfig.APP_ANDROID_STORE_URL, share.url);
		Assert.Equal(System.IO.Path.Combine(run.SaveFolder, ResourcesConfig.SNS_PICTURE_NAME), share.imagePath);
		Assert.True(System.IO.File.Exists(share.imagePath));
		run.Do("tap NormalButton", "wait 0.5");
		Assert.Null(run.Text("DetailText"));
		Assert.Contains("[SnsButton]", run.Show());
	}

	// The rank never falls with the money; one reached before stays.
	[Fact]
	public void RankOnlyRises()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_STATUS_ID, 4);
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, 10000000);
		run.Do("wait 2");
		Assert.Equal("カリスマJK", run.Text("StatusText"));
		Assert.Equal(4, Int(PlayerPrefsConfig.PREFS_KEY_STATUS_ID));
	}

	// Level 100 gives each character its fixed top value, and the totals stop at 100億 a second,
	// 25億 a tap and 45 %.
	[Fact]
	public void AttackTotalsStopAtTheirCaps()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_ITEM + 501, 1);
		Save(PlayerPrefsConfig.PREFS_KEY_ITEM + 601, 1);
		for (int id = 1; id <= 15; id++) Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_CHARA + id, 100);
		run.Do("wait 2");
		Assert.Equal("100億/秒", run.Text("TotalAutoAttackText"));
		Assert.Equal("25億/タップ", run.Text("TotalTapAttackText"));
		Assert.Equal("45％", run.Text("TotalSkillAttackText"));
	}

	// 13. The footer opens the item, clothes and album screens and the home. The back key closes
	// the top popup first; with none it asks to quit, and the yes quits (off Android).
	[Fact]
	public void FooterScreensAndTheBackKey()
	{
		using var run = new GameRun().StartPlayed();
		run.Do("wait 2", "tap ItemButton");
		Assert.Equal(SceneConfig.PATH_GAME, SceneManager.Instance.GetPrevScene().GetScenePath()); // until the item screen clears the stack
		run.Do("wait 2");
		Assert.Equal("ITEM画面", run.Text("TitleText"));
		Assert.NotNull(run.Text("ItemNameText"));
		run.Do("back", "wait 0.5");
		Assert.Null(run.Text("TitleText"));
		Assert.NotNull(run.Text("ItemNameText"));
		run.Do("back", "wait 0.5");
		Assert.Equal("終了確認", run.Text("TitleText"));
		run.Do("tap NormalButton", "wait 0.5");
		Assert.Null(run.Text("TitleText"));
		Assert.False(run.Host.Ended);

		run.Do("tap ClothesButton", "wait 2");
		Assert.StartsWith("放置攻撃", run.Text("AutoAttackText"));
		run.Do("tap AlbumButton", "wait 2");
		Assert.Equal("12", run.Text("MaxItemText"));
		run.Do("tap HomeButton", "wait 2");
		Assert.Contains("[SearchButton]", run.Show());
		Assert.Null(run.Text("MaxItemText"));

		run.Do("back", "wait 0.5");
		Assert.Equal("アプリを終了しますか？", run.Text("DetailText"));
		EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		run.Do("tap OkButton");
		Assert.True(EngineHost.QuitRequested);
		Assert.True(run.Host.Ended);
	}

	// Before the prologue is closed once, the back key does not offer to quit.
	[Fact]
	public void BackKeyDoesNotQuitDuringThePrologue()
	{
		using var run = new GameRun().Start();
		run.Do("wait 2", "back", "wait 0.5");
		Assert.Null(run.Text("TitleText"));
		Assert.NotNull(run.Text("PrologueText"));
	}

	// 14. The item screen lists the present and both tickets with their stay days and shows its
	// intro once; the present's video gives a ticket, kept when its popup closes, and a ticket used
	// moves the map.
	[Fact]
	public void ItemScreenPresentAndTickets()
	{
		using var run = new GameRun().StartPlayed();
		run.Do("wait 2", "tap ItemButton", "wait 2");
		string shown = run.Show();
		Assert.Equal(new[] { "プレゼント", "大阪チケット", "東京チケット" }, Lines(shown, "ItemNameText: ").Select(l => l.Substring(14)));
		Assert.Equal(new[] { "0", "0" }, Lines(shown, "ItemDaysText: ").Select(l => l.Substring(14)));
		Assert.Contains("[AdvertiseItem]", shown);
		Assert.DoesNotContain("[UseButton]", shown);
		run.Do("tap NormalButton");
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_FIRST_ITEM_SCENE));

		run.Do("tap BuyButton");
		Assert.Equal("動画を見てアイテム獲得", run.Text("TitleText"));
		run.Do("tap OkButton", "wait 0.5");
		string ticket = run.Text("TitleText");
		int id = ticket == "大阪チケット" ? 202 : 203;
		Assert.Equal(id == 202 ? "大阪チケット" : "東京チケット", ticket);
		Assert.Equal(ticket + "を獲得しました。", run.Text("DetailText"));
		Assert.Equal(0, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + id));
		run.Do("tap NormalButton", "wait 0.5");
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + id));
		Assert.Contains("所持数1", Lines(run.Show(), "ItemOwnedText: ").Select(l => l.Substring(15)));

		// a count updated in the list: none hides the use button, and the use passes the new count
		ItemGroup group = (ItemGroup)UnityEngine.Object.FindObjectOfType(typeof(ItemGroup));
		int passed = -1;
		group.itemUseGroup += (name, type, detail, price, itemId, have) => passed = have;
		group.updateItemParts(id, 2, 0);
		Assert.DoesNotContain("[UseButton]", run.Show());
		group.updateItemParts(id, 2, 3);
		run.Do("tap UseButton");
		Assert.Equal(3, passed);
		Assert.Equal("アイテム使用", run.Text("TitleText"));
		run.Do("tap OkButton", "wait 0.5");
		Assert.Equal(0, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + id));
		Assert.Equal(1, Int(id == 202 ? PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET : PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET));
		Assert.Equal(id == 202 ? 112 : 113, Int(PlayerPrefsConfig.PREFS_KEY_MAP_ID));
		Assert.Equal(id == 202 ? "大阪" : "東京", run.Text("MapNameText"));
		Assert.Contains("1", Lines(run.Show(), "ItemDaysText: ").Select(l => l.Substring(14)));
		Assert.DoesNotContain("[UseButton]", run.Show());

		run.Do("tap HomeButton", "wait 2", "tap ItemButton", "wait 2");
		Assert.Null(run.Text("TitleText"));
	}

	// A ticket for one city while days are left in the other warns first; yes drops those days.
	[Fact]
	public void TicketForTheOtherCityWarnsAndResetsItsDays()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_FIRST_ITEM_SCENE, 1);
		Save(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 2);
		Save(PlayerPrefsConfig.PREFS_KEY_ITEM + 202, 3);
		run.Do("wait 2", "tap ItemButton", "wait 2", "tap UseButton", "tap OkButton", "wait 0.5");
		Assert.Equal("注意！！", run.Text("TitleText"));
		Assert.Equal(3, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 202));
		run.Do("tap OkButton", "wait 0.5");
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET));
		Assert.Equal(0, Int(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET));
		Assert.Equal(2, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 202));
		Assert.Equal("大阪", run.Text("MapNameText"));
	}

	// Tickets stack up to 99; one more from the present leaves 99.
	[Fact]
	public void TicketsStopAt99()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_FIRST_ITEM_SCENE, 1);
		Save(PlayerPrefsConfig.PREFS_KEY_ITEM + 202, 99);
		Save(PlayerPrefsConfig.PREFS_KEY_ITEM + 203, 99);
		run.Do("wait 2", "tap ItemButton", "wait 2", "tap BuyButton", "tap OkButton", "wait 0.5", "tap NormalButton", "wait 0.5");
		Assert.Equal(99, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 202));
		Assert.Equal(99, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 203));
		Assert.Equal(new[] { "所持数99", "所持数99" }, Lines(run.Show(), "ItemOwnedText: 所持").Select(l => l.Substring(15)));
	}

	// Leaving a battle by the footer saves it (without a new push); a ticket used meanwhile adds
	// its stay day but leaves the map as it is, and the home resumes the battle.
	[Fact]
	public void FooterInBattleSavesItAndTheMapWaits()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_FIRST_ITEM_SCENE, 1);
		Save(PlayerPrefsConfig.PREFS_KEY_ITEM + 203, 1);
		run.SaveBattle(1, 15000);
		run.Do("wait 2.5", "tap ItemButton");
		Assert.Equal(14900, PlayerPrefsUtil.LoadLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP));
		Assert.Equal(100ul, PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY));
		Assert.DoesNotContain(PushBinding.LocalPushes, p => p.tag == StringConstants.PUSH_TAG);

		run.Do("wait 2", "tap UseButton", "tap OkButton", "wait 0.5");
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET));
		Assert.NotEqual(113, Int(PlayerPrefsConfig.PREFS_KEY_MAP_ID));
		Assert.Equal("地元", run.Text("MapNameText"));

		run.Do("tap HomeButton", "wait 2");
		Assert.Contains("[AttackButton]", run.Show());
		Assert.Equal("地元", run.Text("MapNameText"));
	}

	// 15. The album shows the share of the twelve items owned and opens an owned one; its enemy
	// tab lists the six enemies with the ad slot before the rare one and the share of the 18 forms
	// seen, and opens an enemy with its level and place.
	[Fact]
	public void AlbumItemsAndEnemies()
	{
		using var run = new GameRun().StartPlayed();
		foreach (int id in new[] { 301, 305, 309 }) Save(PlayerPrefsConfig.PREFS_KEY_ITEM + id, 1);
		Save(PlayerPrefsConfig.PREFS_KEY_ENEMY_IMAGE + "1_1", 1);
		Save(PlayerPrefsConfig.PREFS_KEY_ENEMY_IMAGE + "1_2", 1);
		Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + 6, 7);
		run.Do("wait 2", "tap AlbumButton", "wait 2");
		Assert.Equal("25", run.Text("CompRateText"));
		Assert.Equal("3", run.Text("HaveItemText"));
		Assert.Equal("12", run.Text("MaxItemText"));
		Assert.Equal("ブランドバッグ", run.Text("item301Text"));
		Assert.Equal("？？？", run.Text("item302Text"));
		run.Do("tap item302", "wait 0.5");
		Assert.Null(run.Text("TitleText"));
		run.Do("tap item301", "wait 0.5");
		Assert.Equal("ブランドバッグ", run.Text("TitleText"));
		Assert.Equal("誰もが知ってる高級ブランドのバッグ。JKの憧れ", run.Text("DetailText"));
		run.Do("tap NormalButton", "wait 0.5");

		run.Do("tap EnemyTabButton");
		Assert.Equal("11", run.Text("CompRateText"));
		Assert.Equal("2", run.Text("HaveItemText"));
		Assert.Equal("18", run.Text("MaxItemText"));
		string[] list = run.Show().Split('\n').Where(l => l == "[EnemyParts]" || l == "[AdvertiseItem]").ToArray();
		Assert.Equal(new[] { "[EnemyParts]", "[EnemyParts]", "[EnemyParts]", "[AdvertiseItem]", "[EnemyParts]", "[EnemyParts]", "[EnemyParts]" }, list);
		int clicks = GenieeHelper.NativeAdClicks;
		run.Do("tap AdvertiseItem");
		Assert.Equal(clicks + 1, GenieeHelper.NativeAdClicks);
		run.Do("tap EnemyParts", "wait 0.5");
		Assert.Equal("ヒルズ族", run.Text("TitleText"));
		Assert.Equal("Lv.7", run.Text("LevelText"));
		Assert.Equal("出没地：東京", run.Text("PlaceText"));
		run.Do("tap NormalButton", "wait 0.5", "tap CollectionTabButton");
		Assert.Equal("25", run.Text("CompRateText"));
		Assert.Equal("12", run.Text("MaxItemText"));
	}

	// 16. The clothes screen shows the girl's attack values; a friend's tab stays inactive until
	// she is called, then shows hers by her levels.
	[Fact]
	public void ClothesTabsAndAttackValues()
	{
		using var run = new GameRun().StartPlayed();
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, 400000);
		for (int id = 6; id <= 10; id++) Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_CHARA + id, 51);
		run.Do("wait 2", "tap ClothesButton", "wait 2");
		Assert.Equal("放置攻撃\\n100万", run.Text("AutoAttackText"));
		Assert.Equal("タップ攻撃\\n50万", run.Text("TapAttackText"));
		Assert.Equal("スキル攻撃\\n1％", run.Text("SkillAttackText"));
		string shown = run.Show();
		Assert.Contains("[HikariTabButton]", shown);
		Assert.DoesNotContain("[AkaneTabButton]", shown);
		Assert.DoesNotContain("[AoiTabButton]", shown);

		run.Do("tap HomeButton", "wait 2", "tap TelAkaneButton", "tap OkButton", "tap ClothesButton", "wait 2");
		Assert.Contains("[AkaneTabButton]", run.Show());
		Assert.DoesNotContain("[AoiTabButton]", run.Show());
		run.Do("tap AkaneTabButton");
		Assert.Equal("放置攻撃\\n16億6716万", run.Text("AutoAttackText"));
		Assert.Equal("タップ攻撃\\n4億1692万", run.Text("TapAttackText"));
		Assert.Equal("スキル攻撃\\n8％", run.Text("SkillAttackText"));
		run.Do("tap HikariTabButton");
		Assert.Equal("放置攻撃\\n100万", run.Text("AutoAttackText"));
	}
}
