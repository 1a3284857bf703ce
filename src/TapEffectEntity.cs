/*
 * Spawns a short-lived tap effect prefab as a child of this object wherever the primary button or
 * a touch goes down, once per press.
 */
using UnityEngine;
using Evolve.Util;

public class TapEffectEntity : MonoBehaviour {

    private string effectPath = ResourcesConfig.PREFAB_PATH + "Common/TapEffect";

    // Update is called once per frame
    void Update () {
        if (Input.GetMouseButtonDown(0) && Camera.main != null)
        {
            // Screen pixel coordinates are used directly as the position, with z fixed at 5.
            Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5f);

            // コピー元のオブジェクト
            GameObject go = GameObjectFactory.CreateGameObject(effectPath,gameObject);
            go.transform.position = point;
            go.transform.SetAsLastSibling();
            go.SetActive(true);

            // Each effect is removed 0.9 seconds after it appears.
            Destroy(go, 0.9f);
        }
    }
}
