/*
 * Fades the Image on the same object from opaque to clear over a set time after Init, once or
 * repeatedly.
 */
namespace Evolve.UI
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 同じオブジェクトのImageのアルファをアニメーションさせる
	/// </summary>
	public class ImageTweenAlpha : MonoBehaviour
	{
		public enum TWEEN_TYPE
		{
			GRADUALLY,	// だんだん消える
		}

		private Image image;
		private float time;
		private bool loop;
		private float elapsed;
		private bool isPlaying;

		/// <summary>
		/// time秒で消える。loopなら消えてはまた現れるを繰り返す
		/// </summary>
		public void Init(float time, TWEEN_TYPE type, bool loop = false)
		{
			this.image = GetComponent<Image>();
			this.time = time;
			this.loop = loop;
			this.elapsed = 0f;
			this.isPlaying = true;
			SetAlpha(1f);
		}

		void Update()
		{
			if (!isPlaying)
			{
				return;
			}

			elapsed += Time.deltaTime;
			// Without loop, the alpha ends at exactly 0 and updates stop. With loop, the leftover
			// time carries over: time 2 and elapsed 2.5 restart at 0.5, giving alpha 0.75.
			if (elapsed >= time)
			{
				if (!loop)
				{
					SetAlpha(0f);
					isPlaying = false;
					return;
				}
				elapsed = elapsed % time;
			}
			SetAlpha(1f - elapsed / time);
		}

		private void SetAlpha(float alpha)
		{
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}
	}
}
