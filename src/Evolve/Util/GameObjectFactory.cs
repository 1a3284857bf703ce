/*
 * Static helpers for instantiating prefabs from a reference, from Resources or from an AssetBundle
 * file, and for attaching the new objects to a parent. The orderInLayer overloads call the plain
 * ones and then set sortingOrder on every active Renderer in the new object, itself included. Each
 * returns null when loading fails. SetParent reparents an object while keeping its previous local
 * position and scale.
 */
namespace Evolve.Util {
	using UnityEngine;

	/// <summary>
	/// <para>ゲームオブジェクトファクトリ.</para>
	/// </summary>
	public class GameObjectFactory : MonoBehaviour
	{
		/// <summary>
		/// ゲームオブジェクトを生成.
		/// </summary>
		/// <returns>生成ゲームオブジェクト</returns>
		/// <param name="prefab">雛形ゲームオブジェクト</param>
		/// <param name="parentObj">配置先親ゲームオブジェクト(null可)</param>
		public static GameObject CreateGameObject(GameObject prefab, GameObject parentObj)
		{
			var obj = Instantiate(prefab) as GameObject;
			// Using the prefab's name drops the "(Clone)" suffix that Instantiate adds.
			obj.name = prefab.name;

			// 親を設定する場合
			if (parentObj != null)
			{
				// The object is reset to the origin at unit scale after SetParent, so the values
				// that SetParent preserves are overwritten here.
				SetParent(obj, parentObj);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
				obj.transform.localScale = new Vector3(1f,1f,1f);
			}

			return obj;
		}

		/// <summary>
		/// Unlike CreateGameObject, this always calls SetParent, so parentObj must not be null.
		/// </summary>
		public static GameObject CreateModelGameObject(GameObject prefab, GameObject parentObj)
		{
			var obj = Instantiate(prefab) as GameObject;
			obj.name = prefab.name;

			// 親を設定する場合
			SetParent(obj, parentObj);
			obj.transform.localPosition = new Vector3(0f,-404f,-650f);
			obj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			obj.transform.localScale = new Vector3(318f,318f,318f);

			return obj;
		}

		

		/// <summary>
		/// オーダーインレイヤー対応ゲームオブジェクトの生成
		/// </summary>
		/// <param name="prefab"></param>
		/// <param name="parentObj"></param>
		/// <param name="orderInLayer"></param>
		/// <returns></returns>
		public static GameObject CreateGameObject(GameObject prefab, GameObject parentObj, int orderInLayer)
		{
			var obj = GameObjectFactory.CreateGameObject(prefab, parentObj);
			if (obj == null)
			{
				return null;
			}

			// GetComponentsInChildren skips inactive objects by default.
			Renderer[] renderer = obj.GetComponentsInChildren<Renderer>();
			for(int r=0; r<renderer.Length; r++) {
				renderer[r].sortingOrder = orderInLayer;
			}

			return obj;
		}

		/// <summary>
		/// ゲームオブジェクトを生成.
		/// </summary>
		/// <returns>生成ゲームオブジェクト</returns>
		/// <param name="path">ゲームオブジェクトの格納されているPathまで(Resourcesフォルダ以下であること)</param>
		/// <param name="parentObj">配置先親ゲームオブジェクト(null可)</param>
		public static GameObject CreateGameObject(string path, GameObject parentObj)
		{
			// The path is relative to a Resources folder. A missing prefab is logged and gives
			// null instead of an exception.
			var prefab = Resources.Load(path) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("CreateGameObject unable path " + path);

				return null;
			}

			var obj = Instantiate(prefab) as GameObject;
			obj.name = prefab.name;

			if (parentObj != null)
			{
				SetParent(obj, parentObj);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
				obj.transform.localScale = new Vector3(1f,1f,1f);
			}
			if(obj == null) {
				Debug.LogError("Err!! null!! " + path);
			}
			return obj;
		}

		/// <summary>
		/// オーダーインレイヤー対応ゲームオブジェクトの生成
		/// </summary>
		/// <param name="path"></param>
		/// <param name="parentObj"></param>
		/// <param name="orderInLayer"></param>
		/// <returns></returns>
		public static GameObject CreateGameObject(string path, GameObject parentObj, int orderInLayer)
		{
			var obj = GameObjectFactory.CreateGameObject(path, parentObj);
			if (obj == null)
			{
				return null;
			}

			Renderer[] renderer = obj.GetComponentsInChildren<Renderer>();
			for(int r=0; r<renderer.Length; r++) {
				renderer[r].sortingOrder = orderInLayer;
			}

			return obj;
		}

		/// <summary>
		/// アセットバンドルを使用してゲームオブジェクトを生成.
		/// </summary>
		/// <returns>生成ゲームオブジェクト</returns>
		/// <param name="assetName">ゲームオブジェクトの格納されているアセットバンドル名</param>
		/// <param name="fileName">生成するゲームオブジェクト名</param>
		/// <param name="parentObj">配置先親ゲームオブジェクト(null可)</param>
		public static GameObject CreateGameObjectAB(string assetName, string fileName, GameObject parentObj)
		{
			var path = ResourcesConfig.ASSETBUNDLE_DIR + assetName;
			// The bundle file path is ResourcesConfig.ASSETBUNDLE_DIR followed by assetName. A
			// bundle that fails to load returns null without logging.
			AssetBundle assetBundle = AssetBundle.LoadFromFile(path);
			if (assetBundle == null)
				return null;
			
			GameObject prefab = assetBundle.LoadAsset<GameObject>(fileName);
			if (prefab == null) {
				Debug.Log ("null");
				// Unload(false) frees the bundle but keeps the objects already loaded from it, so
				// the returned instance stays valid.
				assetBundle.Unload(false);
				return null;
			}

			// インスタンス生成
            var obj = GameObject.Instantiate(prefab) as GameObject;
			if (obj == null)
			{
				Debug.Log ("null");
				assetBundle.Unload(false);
				return null;
			}
            //生成したインスタンスを親に代入
			if (parentObj != null)
				SetParent(obj, parentObj);
            // 座標調整 
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			// The zero position and scale of 100 are applied even without a parent, in which case
			// they are world values.
			obj.transform.localScale = new Vector3(100f, 100f, 100f);

			assetBundle.Unload(false);

			return obj;
		}

		public static GameObject CreateGameObjectAB(string assetName, string fileName, GameObject parentObj, int orderInLayer)
		{
			var obj = GameObjectFactory.CreateGameObjectAB(assetName, fileName, parentObj);
			if (obj == null)
			{
				return null;
			}

			Renderer[] renderer = obj.GetComponentsInChildren<Renderer>();
			for(int r=0; r<renderer.Length; r++) {
				renderer[r].sortingOrder = orderInLayer;
			}

			return obj;
		}


		/// <summary>
		/// ゲームオブジェクトを生成.
		/// </summary>
		/// <returns>生成ゲームオブジェクト</returns>
		/// <param name="parentObj">配置先親ゲームオブジェクト(null可)</param>
		public static GameObject CreateNewGameObject(GameObject parentObj)
		{
			var obj = new GameObject();
			obj.name = "new";

			if (parentObj != null)
			{
				SetParent(obj, parentObj);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
				obj.transform.localScale = new Vector3(1f,1f,1f);
			}
			return obj;
		}
		
		/// <summary>
		/// 親ゲームオブジェクトから検索した物を取得
		/// </summary>
		/// <param name="parentObj"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static GameObject FindChildTransform(GameObject parentObj, string name)
		{
			// FindChild looks at direct children by name, or by a slash-separated path, and gives
			// null when nothing matches.
			Transform childTrans = parentObj.transform.FindChild(name);
			if(childTrans != null) 
			{
				return childTrans.gameObject;
			}

			return null;
		}

		/// <summary>
		/// ゲームオブジェクトの親子付け
		/// </summary>
		/// <param name="childObj"></param>
		/// <param name="parentObj"></param>
		public static GameObject SetParent(GameObject childObj, GameObject parentObj)
		{
			Transform obj_t = childObj.transform;//transにすると処理が重い為

			// SetParent keeps world position by default and so changes local values. Saving and
			// restoring the local position and scale makes the child keep its old local values
			// under the new parent, while rotation keeps its world orientation.
			Vector3 obj_pos = GetPosition(obj_t, true);//ローカルを設定
			Vector3 obj_size = GetScale(obj_t);
			childObj.transform.SetParent(parentObj.transform);

			// ローカル座標設定
			childObj.transform.localPosition = new Vector3(obj_pos.x,obj_pos.y, obj_pos.z);
			childObj.transform.localScale = new Vector3(obj_size.x, obj_size.y, obj_size.z);

			return childObj;
		}

		/// <summary>
		/// 座標Vector3格納
		/// </summary>
		/// <param name="t"></param>
		/// <param name="isLocal"></param>
		/// <returns></returns>
		public static Vector3 GetPosition(Transform t, bool isLocal)
		{
			// ローカル座標
			if (isLocal)
			{
				return new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
			}
			else // グローバル座標
			{
				return new Vector3(t.position.x, t.position.y, t.position.z);
			}
		}
		
		/// <summary>
		/// スケール格納
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public static Vector3 GetScale(Transform t)
		{
			return new Vector3(t.localScale.x, t.localScale.y, t.localScale.z);
		}

		/// <summary>
		/// ロード中の表示を作成
		/// </summary>
		public static GameObject CreateWebLoadingObject() {
			// The loading object has no parent, and overrideSorting lets its Canvas sort on its
			// own rather than inheriting a parent canvas's order.
			var obj = CreateGameObject(ResourcesConfig.PREFAB_PATH + "Common/WebLoadingObject" , null);
			obj.GetComponent<Canvas>().overrideSorting = true;
			return obj ;
		}
	}
}
