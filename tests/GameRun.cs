using System;
using System.IO;
using System.Linq;
using Evolve.Util;
using UnityEngine;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the example does (ConsoleHost) on a save folder of its own, and plays it by
/// the example's typed commands.
/// </summary>
public class GameRun : IDisposable
{
	public static readonly string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
	public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public ConsoleHost Host { get; private set; }

	// A new engine world on the same save folder, as when the app starts again.
	public GameRun Start()
	{
		Host = new ConsoleHost();
		Host.Boot(ResourcesFolder, SaveFolder);
		return this;
	}

	// Runs the commands in order and returns what the last one printed.
	public string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string command in commands) output = Host.Execute(command);
		return output;
	}

	public string Show() { return Do("show"); }

	// The text shown on the newest object of that name, null when none is shown.
	public string Text(string name)
	{
		string line = Show().Split('\n').LastOrDefault(l => l.StartsWith(name + ": "));
		return line?.Substring(name.Length + 2);
	}

	// A start after the first run: the prologue and the first battle's hint were seen before.
	public GameRun StartPlayed()
	{
		Start();
		PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE, 1);
		PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_FIRST_ENCOUNT, 1);
		return this;
	}

	// The keys GameAction.SaveBattleData writes when a battle is left, for an auto attack of 100 a
	// second; the battle's start and a rare enemy's limit as the encounter wrote them. The dates
	// are saved in whole seconds; a battle left just now is dated within the next second, so that
	// no second of damage while away is counted for it.
	public void SaveBattle(int enemyId, long hp, int leftSecondsAgo = 0, DateTime? limit = null)
	{
		DateTime left = DateTime.Now.AddSeconds(leftSecondsAgo == 0 ? 1 : -leftSecondsAgo);
		PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID, enemyId);
		PlayerPrefsUtil.SaveLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP, hp);
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_START_DATE, left.ToString());
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_QUIT_DATE, left.ToString());
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_AUTO_ATTACK_DAMAGE, 100);
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_ESTIMATE_END_DATE, left.AddSeconds(hp / 100).ToString());
		if (limit != null) PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE, limit.Value.ToString());
	}

	// Runs frames until done() holds, for at most the given seconds of game time.
	public bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++) EngineHost.Step();
		return done();
	}

	public void Dispose()
	{
		if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
	}
}
