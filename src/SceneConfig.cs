// シーン(画面)の定義。シーンのパスはその画面のResources上のパス
public static class SceneConfig
{
	public const string PATH_GAME = "Scenes/Game";
	public const string PATH_ITEM = "Scenes/Item";
	public const string PATH_ALBUM = "Scenes/Album";
	public const string PATH_CLOTHES = "Scenes/Clothes";

	//タイトル・マイページは無く、起動時もホームもゲーム画面
	public static SceneManager.Scene SCENE_INIT = new SceneManager.Scene(PATH_GAME);
	/// <summary>
	/// SCENE_TITIE and SCENE_MYPAGE are separate Scene objects built from the same Game path as
	/// SCENE_INIT. They are static fields, not constants, so they can be reassigned.
	/// </summary>
	public static SceneManager.Scene SCENE_TITIE = new SceneManager.Scene(PATH_GAME);
	public static SceneManager.Scene SCENE_MYPAGE = new SceneManager.Scene(PATH_GAME);
}
