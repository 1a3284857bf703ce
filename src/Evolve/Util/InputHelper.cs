/*
 * Raises onAndroidBackKeyListener on the frame Escape goes down, which is how Unity reports the
 * Android back key. Nothing happens if no listener is attached.
 */
using UnityEngine;

namespace Evolve.Util
{
    /// <summary>
    /// 入力イベント(Androidのバックキー)を通知する
    /// </summary>
    public class InputHelper : MonoBehaviour
    {
        public delegate void OnAndroidBackKeyListener();
        public event OnAndroidBackKeyListener onAndroidBackKeyListener;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && onAndroidBackKeyListener != null)
            {
                onAndroidBackKeyListener();
            }
        }
    }
}
