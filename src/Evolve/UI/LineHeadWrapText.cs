/*
 * Sets the string on the Text of the same object, which is looked up on each call.
 */
namespace Evolve.UI
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 同じオブジェクトのTextに文字列を設定する
	/// (折り返しはTextのレイアウトに任せる)
	/// </summary>
	public class LineHeadWrapText : MonoBehaviour
	{
		public void Set(string text)
		{
			GetComponent<Text>().text = text;
		}
	}
}
