using System;
using System.Linq;
using Evolve.Plugin;
using Evolve.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The home screen's jobs (issue 6, items 1 to 11), played by the example's commands.
/// Enemy 1 (成金社長) has 15000 HP at level 1; the girl alone hits 100 a second and 50 a tap.
/// </summary>
public class BattleTests
{
	static int Int(string key) { return PlayerPrefsUtil.LoadInt(key, 0); }

	static ulong Money() { return PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY); }

	static float HpBar() { return GameObject.Find("hp_bar").GetComponent<Image>().fillAmount; }

	static void Save(string key, int value) { PlayerPrefsUtil.SaveInt(key, value); }

	static DateTime Date(string key) { return DateTime.Parse(PlayerPrefsUtil.LoadString(key)); }

	// 1. The first run types the prologue; a touch completes a page, the next one turns it; the
	// close after the last page shows the hint and saves the flag, so a later start skips it.
	[Fact]
	public void FirstRunPlaysThePrologueOnce()
	{
		using var run = new GameRun().Start();
		run.Do("wait 2");
		string typing = run.Text("PrologueText");
		Assert.StartsWith("20ｘｘ年", typing);
		Assert.DoesNotContain("というものである。", typing);
		run.Do("touch", "wait 1");
		Assert.EndsWith("というものである。", run.Text("PrologueText"));
		run.Do("touch", "wait 1");
		Assert.StartsWith("そんな法案", run.Text("PrologueText"));
		Assert.DoesNotContain("[PrologueCloseButton]", run.Show());
		run.Do("touch", "wait 1", "touch", "wait 1");
		Assert.Contains("[PrologueCloseButton]", run.Show());
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE));

		run.Do("tap PrologueCloseButton", "wait 1");
		Assert.Null(run.Text("PrologueText"));
		Assert.Equal("「金持ちを探しに行く」を選択して、金持ちを探しに行こう♪", run.Text("DetailText"));
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE));

		run.Start().Do("wait 2");
		Assert.Null(run.Text("PrologueText"));
		Assert.Null(run.Text("DetailText"));
		Assert.Contains("[SearchButton]", run.Show());
	}

	// 2. The search popup's slider fills over 2 to 4 s, then an enemy of the current map (Tokyo
	// while Tokyo stay days are left) comes with the HP of its level, and the battle starts.
	[Fact]
	public void SearchBringsAnEnemyOfTheMapWithTheHpOfItsLevel()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 1);
		foreach (int id in new[] { 2, 3, 4, 6 }) Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + id, 51);
		run.Do("wait 2");
		Assert.Equal("東京", run.Text("MapNameText"));

		run.Do("tap SearchButton", "wait 1");
		Assert.Equal("金持ちを探索中", run.Text("TitleText"));
		Assert.InRange(UnityEngine.Object.FindObjectsOfType<Slider>().Single().value, 0.24f, 0.51f);
		Assert.DoesNotContain("[SearchButton]", run.Show());
		Assert.DoesNotContain("[OkButton]", run.Show());
		run.Do("wait 3.1");
		Assert.Equal("金持ちを見つけた！", run.Text("TitleText"));

		run.Do("tap OkButton", "wait 1");
		Assert.Equal("51", run.Text("Text"));
		run.Do("wait 2.6");
		string battle = run.Show();
		Assert.Contains("EnemyLevelText: 51", battle);
		Assert.Contains("[AttackButton]", battle);
		Assert.Contains("[ThroughButton]", battle);
		Assert.Contains("[SkillButton]", battle);

		// min HP + (max - min) × 50 / 100 at level 51; what was drained is banked on quit
		run.Do("quit");
		int enemy = Int(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID);
		long hp = PlayerPrefsUtil.LoadLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP);
		long full = enemy switch { 2 => 1262500, 3 => 2020000, 4 => 5050000, 6 => 2525000, _ => 0 };
		Assert.Equal(full, hp + (long)Money());
	}

	// An enemy's level grows by one a defeat but counts as 100 past it: the HP stops growing,
	// the encounter shows MAX and the battle 100.
	[Fact]
	public void EnemyLevelStopsAtHundred()
	{
		using var run = new GameRun().StartPlayed();
		foreach (int id in new[] { 1, 2, 3, 4 }) Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + id, 120);
		run.Do("wait 2", "tap SearchButton", "wait 4.1", "tap OkButton", "wait 1");
		Assert.Equal("MAX", run.Text("Text"));
		run.Do("wait 2.6");
		Assert.Equal("100", run.Text("EnemyLevelText"));

		run.Do("quit");
		long hp = PlayerPrefsUtil.LoadLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP) + (long)Money();
		int enemy = Int(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID);
		Assert.Equal(enemy switch { 1 => 1485150, 2 => 2475250, 3 => 3960400, 4 => 9901000, _ => 0 }, hp);
	}

	// 3. Auto attacks each second and taps (95 to 114 % of 50) take HP and the HP bar down and
	// show as pending money in the header; the damage shows in its 万 group.
	[Fact]
	public void AutoAndTapAttacksDrainTheEnemy()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 15000);
		run.Do("wait 1.2");
		Assert.Equal(1f, HpBar());
		Assert.Equal("0", run.Text("MoneyManText"));

		run.Do("wait 1.3");
		Assert.Equal("100\\n", run.Text("damageText"));
		Assert.NotNull(GameObject.Find("ManDamage"));
		Assert.Equal("100", run.Text("MoneyManText"));
		Assert.Equal(1f - 0.0067f, HpBar(), 4);

		run.Do("tap AttackButton");
		Assert.InRange(int.Parse(run.Text("MoneyManText")), 147, 157);
		Assert.InRange(HpBar(), 1f - 0.0067f - 0.0038f - 1e-5f, 1f - 0.0067f - 0.0031f + 1e-5f);
		Assert.Equal(0ul, Money());
	}

	// A rare enemy takes double; damage of 億 shows in the 億 group alone. With the girl at level
	// 100 an auto hit is 333334, doubled 666668.
	[Fact]
	public void RareEnemyTakesDoubleAndBigDamageShowsIn100Millions()
	{
		using var run = new GameRun().StartPlayed();
		for (int id = 1; id <= 5; id++) Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_CHARA + id, 100);
		run.SaveBattle(4, 9000000, limit: DateTime.Now.AddMinutes(20));
		run.Do("wait 2.5");
		Assert.Equal("66\\n", run.Text("damageText"));
		Assert.NotNull(GameObject.Find("OkuDamage"));
		Assert.Null(GameObject.Find("ManDamage"));
		Assert.Equal("66", run.Text("MoneyOkuText"));
		Assert.Equal("6668", run.Text("MoneyManText"));
	}

	// 4. The skill takes 1 % of the enemy's HP; the third of a day greys the button, a fourth asks
	// for a video that resets the count, and the skill works again.
	[Fact]
	public void SkillThreeTimesADayThenAVideoResetsIt()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(2, 25000);
		run.Do("wait 2.5", "tap SkillButton");
		Assert.Equal("250\\n", run.Text("manDamage"));
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES));
		Assert.Equal(DateTime.Now.Date, Date(PlayerPrefsConfig.PREFS_KEY_SKILL_LAST_DATE).Date);
		run.Do("wait 1.5", "tap SkillButton", "wait 1.5");
		Assert.Equal(Color.yellow, GameObject.Find("SkillButtonText").GetComponent<Text>().color);
		run.Do("tap SkillButton", "wait 1.5");
		Assert.Equal(3, Int(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES));
		Assert.Equal(Color.grey, GameObject.Find("SkillButtonText").GetComponent<Text>().color);
		Assert.Null(run.Text("TitleText"));

		run.Do("wait 1", "tap SkillButton");
		Assert.Null(run.Text("manDamage"));
		Assert.Equal("スキル使用回数オーバー", run.Text("TitleText"));
		Assert.Equal(4, Int(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES));
		run.Do("tap OkButton");
		Assert.Equal(0, Int(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES));
		Assert.Equal(Color.yellow, GameObject.Find("SkillButtonText").GetComponent<Text>().color);

		run.Do("wait 1", "tap SkillButton");
		Assert.Equal("250\\n", run.Text("manDamage"));
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES));
	}

	// Three skills used on an earlier day do not count on a new day.
	[Fact]
	public void SkillCountStartsAgainOnANewDay()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, 3);
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_SKILL_LAST_DATE, DateTime.Now.AddDays(-1).ToString());
		run.SaveBattle(2, 25000);
		run.Do("wait 2.5");
		Assert.Equal(Color.yellow, GameObject.Find("SkillButtonText").GetComponent<Text>().color);
		run.Do("tap SkillButton");
		Assert.Equal("250\\n", run.Text("manDamage"));
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES));
	}

	// 5. Through: after the video the drained money is banked, the enemy walks off, and closing
	// the popup brings the next enemy.
	[Fact]
	public void ThroughBanksTheMoneyAndTheNextEnemyComes()
	{
		using var run = new GameRun().StartPlayed();
		run.Do("wait 2", "tap SearchButton", "wait 4.1", "tap OkButton", "wait 4.8");
		ulong pending = ulong.Parse(run.Text("MoneyManText"));
		Assert.InRange(pending, 100ul, 200ul);
		run.Do("tap ThroughButton");
		Assert.Equal("★スルー★", run.Text("TitleText"));
		run.Do("tap OkButton");
		Assert.Equal(pending, Money());
		string walking = run.Show();
		Assert.DoesNotContain("[AttackButton]", walking);
		Assert.DoesNotContain("[ThroughButton]", walking);
		Assert.Null(run.Text("EnemyLevelText"));
		run.Do("wait 1.1"); // no auto attack lands after the through
		Assert.Equal(pending.ToString(), run.Text("MoneyManText"));

		run.Do("wait 1.9");
		Assert.Equal("スルー成功！", run.Text("TitleText"));
		DateTime before = DateTime.Now.AddSeconds(-1);
		run.Do("tap NormalButton", "wait 3.6");
		Assert.True(Date(PlayerPrefsConfig.PREFS_KEY_BATTLE_START_DATE) >= before);
		string next = run.Show();
		Assert.Contains("EnemyLevelText: 1", next);
		Assert.Contains("[AttackButton]", next);
		Assert.Contains("[ThroughButton]", next);
		Assert.Equal(1f, HpBar());
		Assert.Equal(pending, Money());
	}

	// The through ends the battle: a quit after it saves no battle and banks nothing again, and the
	// skipped enemy does not come back on the next start.
	[Fact]
	public void NoBattleIsSavedAfterTheThrough()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 15000);
		run.Do("wait 2.5", "tap ThroughButton", "tap OkButton", "wait 3.5", "quit");
		Assert.Equal(100ul, Money());
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID));
		run.Start().Do("wait 2");
		Assert.Contains("[SearchButton]", run.Show());
	}

	// A rare enemy met after a resumed rare battle gets a limit of its own, 30 minutes on, and the
	// battle starts. The next enemy is random, so the start is tried again until it is the rare one.
	[Fact]
	public void RareEnemyAfterAResumedBattleGetsItsOwnLimit()
	{
		using var run = new GameRun();
		int tries = 0;
		do
		{
			run.StartPlayed();
			run.SaveBattle(4, 9000000, limit: DateTime.Now.AddMinutes(20));
			run.Do("wait 1.2", "tap ThroughButton", "tap OkButton", "wait 3", "tap NormalButton", "wait 2.1");
		} while (++tries < 400 && GameObject.Find("LimitTimeGroup") == null);
		Assert.Matches("^29:5[0-9]$", run.Text("LimitTimeText"));
		Assert.InRange(Date(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE), DateTime.Now.AddMinutes(30).AddSeconds(-3), DateTime.Now.AddMinutes(30));
		run.Do("wait 1.5");
		Assert.Contains("[AttackButton]", run.Show());
	}

	// 6. A defeat banks the money, sets the next battle 15 minutes on, counts the play, saves the
	// drop and the enemy's next level, shows the result; sharing it credits the enemy's HP again,
	// posts the capture and then shows the drop, whose close goes home to the wait.
	[Fact]
	public void DefeatBanksTheMoneySharesAndShowsTheDrop()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 1000);
		run.RunUntil(() => PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE), 15);
		DateTime defeat = DateTime.Now;
		ulong banked = Money();
		Assert.InRange(banked, 1000ul, 1100ul);
		Assert.InRange(Date(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE), defeat.AddMinutes(15).AddSeconds(-2), defeat.AddMinutes(15));
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_PLAY_TIMES));
		Assert.Equal(2, Int(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + 1));
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID));
		int drop = new[] { 301, 302, 303 }.Single(id => Int(PlayerPrefsConfig.PREFS_KEY_ITEM + id) == 1);
		Assert.DoesNotContain("[AttackButton]", run.Show());

		run.Do("wait 5.1");
		Assert.Equal("成金社長　を撃破！！ ", run.Text("TitleText"));
		Assert.Equal("Lv.1", run.Text("LevelText"));
		Assert.Equal("1億5000万", run.Text("MoneyText"));

		run.Do("tap OkButton", "wait 0.5");
		Assert.Equal(banked + 15000, Money());
		Assert.Equal("SNS連携", run.Text("DetailText"));
		run.Do("tap SnsShareButton");
		var share = SNSBinding.LastShare.Value;
		Assert.Equal(StringConstants.SNS_WORDS, share.text);
		Assert.Equal(BaseConfig.APP_ANDROID_STORE_URL, share.url);
		Assert.Equal(System.IO.Path.Combine(run.SaveFolder, ResourcesConfig.SNS_PICTURE_NAME), share.imagePath);
		Assert.True(System.IO.File.Exists(share.imagePath));

		run.Do("tap NormalButton", "wait 0.5");
		Assert.Equal(drop switch { 301 => "ブランドバッグ", 302 => "高級腕時計", _ => "ダイヤの指輪" }, run.Text("TitleText"));
		run.Do("tap NormalButton", "wait 2");
		Assert.Contains("[WaitButton]", run.Show());
		Assert.Equal(banked + 15000, Money());
	}

	// Closing the result popup skips the share and its credit and goes straight to the drop;
	// banked money stops at twelve nines, and so does the header.
	[Fact]
	public void DefeatWithoutShareAndMoneyStopsAtTheCap()
	{
		using var run = new GameRun().StartPlayed();
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, 999999999500);
		var before = SNSBinding.LastShare;
		run.SaveBattle(1, 1000);
		run.RunUntil(() => run.Text("MoneyText") != null, 20);
		Assert.Equal(999999999999ul, Money());
		Assert.Equal(new[] { "9999", "9999", "9999" }, new[] { run.Text("MoneyChouText"), run.Text("MoneyOkuText"), run.Text("MoneyManText") });
		run.Do("tap NormalButton", "wait 0.5");
		Assert.Contains(run.Text("TitleText"), new[] { "ブランドバッグ", "高級腕時計", "ダイヤの指輪" });
		Assert.Null(run.Text("MoneyText"));
		Assert.Equal(before, SNSBinding.LastShare);
	}

	// A defeat in Osaka uses a stay day; after the last one the home map is back.
	[Fact]
	public void DefeatInOsakaUsesAStayDay()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_MAP_ID, 112);
		Save(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, 1);
		run.SaveBattle(5, 1000);
		run.Do("wait 1.2");
		Assert.Equal("大阪", run.Text("MapNameText"));
		run.RunUntil(() => run.Text("MoneyText") != null, 20);
		Assert.Equal(0, Int(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET));
		run.Do("tap NormalButton", "wait 0.5", "tap NormalButton", "wait 2");
		Assert.Equal("地元", run.Text("MapNameText"));
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_MAP_ID));
	}

	// 7. A rare enemy whose limit passed while the app was away has run off: the battle is
	// dropped without its offline money and the popup says so once the screen is up.
	[Fact]
	public void RareEnemyRunsOffWhileAway()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(4, 9000000, 120, DateTime.Now.AddSeconds(-60));
		run.Do("wait 1.5");
		Assert.Equal("TimeUp", run.Text("TitleText"));
		Assert.Equal("石油王は足早に逃げていった。。。", run.Text("DetailText"));
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID));
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE));
		Assert.Equal(0ul, Money());
		run.Do("tap NormalButton", "wait 2");
		Assert.Contains("[SearchButton]", run.Show());
		Assert.DoesNotContain("[AttackButton]", run.Show());
	}

	// ... and one in the screen, resumed from its save, counts its limit down and runs off when it
	// passes: the attacks stop before it leaves, and what was drained is banked.
	[Fact]
	public void RareEnemyRunsOffInTheScreen()
	{
		using var run = new GameRun().StartPlayed();
		DateTime limit = DateTime.Parse(DateTime.Now.AddSeconds(4).ToString());
		run.SaveBattle(4, 9000000, limit: limit);
		System.IO.TextWriter error = Console.Error;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetError(log);
		try
		{
			run.Do("wait 2.5");
			Assert.NotNull(GameObject.Find("DoubleText"));
			Assert.Matches("^00:0[0-4]$", run.Text("LimitTimeText"));

			while (DateTime.Now <= limit) System.Threading.Thread.Sleep(20);
			Assert.True(run.RunUntil(() => !run.Show().Contains("[AttackButton]"), 0.5f));
			Assert.DoesNotContain("[ThroughButton]", run.Show());
			Assert.DoesNotContain("[SkillButton]", run.Show());
			Assert.True(run.RunUntil(() => run.Text("TitleText") == "TimeUp", 3));
		}
		finally { Console.SetError(error); }
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal("石油王は足早に逃げていった。。。", run.Text("DetailText"));
		Assert.True(Money() >= 200);
		Assert.Equal(run.Text("MoneyManText"), Money().ToString());
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID));
		run.Do("tap NormalButton", "wait 2");
		Assert.Contains("[SearchButton]", run.Show());
	}

	// 8. After a defeat the wait button counts down to the next battle; its video lets the search
	// start at once, also after a restart, until the search is used.
	[Fact]
	public void WaitAfterDefeatAndItsVideo()
	{
		using var run = new GameRun().StartPlayed();
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE, DateTime.Now.AddMinutes(15).ToString());
		run.Do("wait 2");
		Assert.Contains("[WaitButton]", run.Show());
		Assert.DoesNotContain("[SearchButton]", run.Show());
		Assert.Matches("^14:5[0-9]$", run.Text("NextBattleTimeText"));
		Assert.InRange(GameObject.Find("NextBar").GetComponent<Image>().fillAmount, 0f, 0.01f);

		run.Do("tap WaitButton");
		Assert.Equal("動画を見てすぐに探索", run.Text("TitleText"));
		run.Do("tap OkButton");
		Assert.Contains("[SearchButton]", run.Show());
		Assert.DoesNotContain("[WaitButton]", run.Show());
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_SEARCH_BUTTON_FLG));

		run.Start().Do("wait 2");
		Assert.Contains("[SearchButton]", run.Show());
		run.Do("tap SearchButton", "wait 4.1", "tap OkButton");
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_SEARCH_BUTTON_FLG));
	}

	// The bar shows the share of the 15 minutes gone; the wait ends by itself when the time comes.
	[Fact]
	public void WaitBarFillsAndTheWaitEnds()
	{
		using var run = new GameRun().StartPlayed();
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE, DateTime.Now.AddSeconds(450).ToString());
		run.Do("wait 2");
		Assert.Equal(0.5f, GameObject.Find("NextBar").GetComponent<Image>().fillAmount, 2);
		Assert.Matches("^07:2[0-9]$", run.Text("NextBattleTimeText"));

		DateTime next = DateTime.Now.AddSeconds(2);
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE, next.ToString());
		run.Start().Do("wait 2");
		Assert.Contains("[WaitButton]", run.Show());
		while (DateTime.Now <= DateTime.Parse(next.ToString())) System.Threading.Thread.Sleep(20);
		run.Do("wait 0.1");
		Assert.Contains("[SearchButton]", run.Show());
		Assert.DoesNotContain("[WaitButton]", run.Show());
	}

	// 9. Calling a friend costs her price: Akane comes and the attack totals grow; Aoi, with the
	// money spent, gives the error.
	[Fact]
	public void CallingAFriendCostsHerPrice()
	{
		using var run = new GameRun().StartPlayed();
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, 450000);
		run.Do("wait 2", "tap TelAkaneButton");
		Assert.Equal("アカネにTELする", run.Text("TitleText"));
		Assert.Equal("アカネをよびますか？\\n金額： 40億", run.Text("DetailText"));
		run.Do("tap OkButton");
		Assert.Equal(50000ul, Money());
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 501));
		Assert.DoesNotContain("[TelAkaneButton]", run.Show());
		Assert.Equal("5", run.Text("MoneyOkuText"));
		Assert.Equal("0", run.Text("MoneyManText"));
		Assert.Equal("200万/秒", run.Text("TotalAutoAttackText"));
		Assert.Equal("100万/タップ", run.Text("TotalTapAttackText"));
		Assert.Equal("2％", run.Text("TotalSkillAttackText"));

		run.Do("tap TelAoiButton", "tap OkButton");
		Assert.Equal("エラー", run.Text("TitleText"));
		Assert.Equal("所持金額が足りません", run.Text("DetailText"));
		Assert.Equal(50000ul, Money());
		Assert.Equal(0, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 601));
		Assert.Contains("[TelAoiButton]", run.Show());
	}

	// In a battle the pending money counts toward the price: it is banked and then paid.
	[Fact]
	public void CallingAFriendInBattleUsesThePendingMoney()
	{
		using var run = new GameRun().StartPlayed();
		for (int id = 1; id <= 2; id++) Save(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_CHARA + id, 100);
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, 100000);
		run.SaveBattle(3, 3000000);
		run.Do("wait 2.5", "tap TelAoiButton", "tap OkButton");
		Assert.Equal(100000ul + 333334 - 400000, Money());
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_ITEM + 601));
		Assert.Equal("3", run.Text("MoneyOkuText"));
		Assert.Equal("3334", run.Text("MoneyManText"));
	}

	// 10. A battle left a minute ago resumes with a minute of auto damage taken off the HP.
	[Fact]
	public void SavedBattleResumesWithTheOfflineDamage()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 10000, 60);
		run.Do("wait 1.2");
		Assert.InRange(HpBar(), 3900f / 15000 - 0.001f, 4000f / 15000 + 0.001f);
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_ENEMY_IMAGE + "1_3"));
		Assert.Contains("[AttackButton]", run.Show());
		Assert.Equal("1", run.Text("EnemyLevelText"));
		run.Do("wait 1.3");
		Assert.InRange(int.Parse(run.Text("MoneyManText")), 6100, 6200);
		Assert.Equal(0ul, Money());
	}

	// One whose auto attack would have ended it while away is won on the start.
	[Fact]
	public void SavedBattleThatWouldHaveEndedIsWon()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 3000, 60);
		run.Do("wait 7.5");
		Assert.Equal("成金社長　を撃破！！ ", run.Text("TitleText"));
		Assert.Equal(3000ul, Money());
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_PLAY_TIMES));
	}

	// Leaving the app in a battle saves it with the time auto attack would end it and a push at
	// that time; coming back restarts the battle from the save.
	[Fact]
	public void PauseSavesTheBattleAndResumeRestartsIt()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 15000);
		run.Do("wait 2.5", "pause");
		DateTime left = Date(PlayerPrefsConfig.PREFS_KEY_BATTLE_QUIT_DATE);
		Assert.Equal(14900, PlayerPrefsUtil.LoadLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP));
		Assert.Equal(100ul, Money());
		Assert.Equal(left.AddSeconds(149), Date(PlayerPrefsConfig.PREFS_KEY_BATTLE_ESTIMATE_END_DATE));
		var push = PushBinding.LocalPushes.Single(p => p.tag == StringConstants.PUSH_TAG);
		Assert.Equal(left.AddSeconds(149).ToString(), push.time.ToString());
		Assert.Equal(StringConstants.PUSH_WORDS, push.text);

		run.Do("resume", "wait 2");
		Assert.Contains("[AttackButton]", run.Show());
		Assert.InRange(HpBar(), 14800f / 15000 - 0.001f, 14900f / 15000 + 0.001f);
	}

	// A pause and then a quit (the app closed while away) bank the drained money once.
	[Fact]
	public void PauseThenQuitBanksTheMoneyOnce()
	{
		using var run = new GameRun().StartPlayed();
		run.SaveBattle(1, 15000);
		run.Do("wait 2.5", "pause", "quit");
		Assert.Equal(100ul, Money());
		Assert.Equal(14900, PlayerPrefsUtil.LoadLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP));
	}

	// 11. The third play brings the review prompt once; its yes opens the store.
	[Fact]
	public void ReviewPromptOnceAtTheThirdPlay()
	{
		using var run = new GameRun().StartPlayed();
		Save(PlayerPrefsConfig.PREFS_KEY_PLAY_TIMES, 2);
		run.SaveBattle(1, 3000, 60);
		run.Do("wait 7.5", "tap NormalButton", "wait 0.5", "tap NormalButton", "wait 2");
		Assert.Equal(StringConstants.REVIEW_WORDS.Replace("\n", "\\n"), run.Text("DetailText"));
		run.Do("tap OkButton");
		Assert.Equal(BaseConfig.APP_ANDROID_STORE_URL, EngineHost.LastOpenedURL);
		Assert.Equal(1, Int(PlayerPrefsConfig.PREFS_KEY_REVIEW_FLG));

		run.Start().Do("wait 2");
		Assert.Null(run.Text("DetailText"));
	}
}
