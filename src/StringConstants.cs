// 表示する文言の定義
public static class StringConstants
{
	//ポップアップ共通
	public const string POPUP_ERROR_TITLE = "エラー";
	/// <summary>
	/// Starts with a newline, so the code appears on its own line when appended to an error text.
	/// </summary>
	public const string POPUP_ERRORCODE_TEXT = "\nエラーコード：";
	public const string POPUP_CONNECT_ERROR_TITLE = "通信エラー";
	/// <summary>
	/// Contains a line break, so a Text shows it on two lines.
	/// </summary>
	public const string POPUP_CONNECT_ERROR_DETAIL = "通信に失敗しました。\n電波の良いところで再度お試しください。";
	public const string POPUP_COMMON_BUTTON_OK = "OK";
	public const string POPUP_COMMON_BUTTON_RETRY = "リトライ";
	public const string POPUP_COMMON_BUTTON_TITLE = "タイトルへ";
	public const string POPUP_COMMON_BUTTON_BACK = "戻る";

	//所持金不足
	public const string NO_MONEY_TITLE = "所持金不足";
	public const string NO_MONEY_WORDS = "所持金が足りません。\nプレゼントをもらいに行きますか？";

	//レビュー誘導
	public const string REVIEW_WORDS = "金持ち探し、楽しんでる？\nよかったらレビューで応援してね♪";

	//SNSシェア
	public const string SNS_WORDS = "金持ちからお金を巻き上げたよ！ #金持ち探し";

	//ローカルプッシュ(タグはPushManager.DeleteAllLocalPushで消せるもの)
	public const string PUSH_WORDS = "金持ちを撃破できたよ！お金を受け取りに行こう♪";
	/// <summary>
	/// Unlike the other entries, this is read from PlayerPrefsConfig when the class is initialized,
	/// not fixed at compile time.
	/// </summary>
	public static readonly string PUSH_TAG = PlayerPrefsConfig.PUSH.PREFS_KEY_PUSH_TAG_TEST_1;
}
