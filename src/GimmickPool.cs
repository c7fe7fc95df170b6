/*
 * Pools gimmick model instances as inactive children of this object. AddObject creates instances
 * up front; GetObject activates and hands out the first inactive instance whose name matches;
 * ResetObject puts an instance back in place and deactivates it. The pool never grows on demand,
 * so GetObject returns null once every instance with that name is active.
 */
using UnityEngine;
using System.Collections.Generic;

//========================================
//ギミックプール.
//========================================
public class GimmickPool : Base {

	//ギミック格納リスト.
	private List<GameObject>	f_objectList	= new List<GameObject>();

	//デストロイ.
	public override void OnDestroy()
	{
		if(f_objectList != null) {
			f_objectList.Clear();
			f_objectList = null;
		}
	}

	//オブジェクト追加.
	public GameObject AddObject(string fileName)
	{
		GameObject prefab = pdb.GetModel(fileName);
		if(prefab != null) {
			// The instance is renamed to the file name, replacing Unity's "(Clone)" suffix, so
			// that GetObject can match it by name.
			GameObject obj = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
			obj.name = fileName;
			obj.transform.parent = transform;
			obj.active = false;
			f_objectList.Add(obj);
			return obj;
		}
		return null;
	}
	public void AddObject(string fileName, int num)
	{
		// A num of zero or less adds nothing. Failed loads are skipped silently.
		for(int i=0; i<num; i++) {
			AddObject(fileName);
		}
	}

	//オブジェクト取得.
	public GameObject GetObject(string fileName)
	{
		foreach (GameObject obj in f_objectList) {
			if (obj.name == fileName) {					//ファイル名が同じかつ.
				if (!obj.active) {						//非表示であれば.
					obj.active = true;
					return obj;							//相違が無ければ返す.
				}
			}
		}
		return null;
	}

	//オブジェクトリセット.
	public void ResetObject(GameObject resetObject)
	{
		// Objects that are not in the list are ignored. Otherwise the object's transform is
		// zeroed, it is reparented under the pool and hidden so it can be handed out again.
		foreach (GameObject obj in f_objectList) {
			if (obj == resetObject) {
				obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				obj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				obj.transform.parent = transform;
				obj.active = false;
			}
		}
	}
}
