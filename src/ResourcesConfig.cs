// Resources以下のパス・ファイル名の定義
public static class ResourcesConfig
{
	public const string PREFAB_PATH = "Prefabs/";
	/// <summary>
	/// Repeats PREFAB_PATH plus "Chara/", so changing one does not change the other.
	/// </summary>
	public const string CHARA_PATH = "Prefabs/Chara/";
	//バージョン情報のテキスト
	public const string VERSION_FILE = "appInfo";

	public const string BACKGROUND_PATH = "Images/Background/";
	public const string BUTTON_IMAGE_PATH = "Images/Button/";
	public const string ITEM_TAB_IMAGE_PATH = "Images/Tab/";
	/// <summary>
	/// Item images are found by appending the item id: item 202 loads "Images/Item/202".
	/// </summary>
	public const string ITEM_IMAGE_PATH = "Images/Item/";
	/// <summary>
	/// EnemyParts appends the enemy id and form, so enemy 3, form 1 loads "Images/EnemyIcon/3_1".
	/// </summary>
	public const string ENEMY_ICON_PATH = "Images/EnemyIcon/";
	public const string CHARA_SHADOW_PATH = "Images/Shadow/";
	public const string EFFECT_SPINE_PATH = "Spine/Effect/";

	//ResourcesLoaderに渡すディレクトリ名(LOCAL_IMAGE_PATH以下)
	public const string LOCAL_IMAGE_PATH = "Images/";
	public const string EFFECT_IMAGE_PATH = "Effect";
	public const string CHARA_ENEMY_DIR = "Enemy";
	public const string CHARA_ENEMY_BALLOON_DIR = "Balloon";

	//SNS投稿用のキャプチャ画像
	public const string SNS_PICTURE_NAME = "sns_picture.png";

	//アセットバンドル
	public const string ASSETBUNDLE_DIR = "AssetBundles/";
	public static class ASSETBUNDLE
	{
		/// <summary>
		/// Bundle name prefixes, each ending with an underscore before the appended part.
		/// </summary>
		public const string CHARA = "chara_";
		public const string ENEMY = "enemy_";
		public const string BGM = "bgm_";
		public const string SE = "se_";
		public const string CV = "cv_";
	}
}
