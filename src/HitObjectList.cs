/*
 * Records this GameObject's collision and trigger contacts so other code can query them by the
 * other object's name. Enter callbacks add an entry marked Begin. Stay callbacks mark it All and
 * refresh its data, and Exit callbacks remove it. Collisions and triggers are kept in separate
 * lists. LateUpdate drops entries whose other object has been destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
//--------------------------------
//! @brief オブジェクト当たり判定取得用
//--------------------------------
public class HitObjectList : MonoBehaviour
{
	public enum HitStatus : int
	{
		/// <summary>
		/// The query filters use status &lt;= the requested status. Asking for All matches both
		/// states; asking for Begin matches only entries not yet seen by a Stay callback.
		/// </summary>
		Begin	= 0,	//<! 当たり始めた時 
		All				//<! 当たり続けている時
	}
	public class ColliderInfo {
		public Collision collision;
		public Collider collider;
		public GameObject prefab;
		public string name;
		public HitStatus status;
	}
	private List<ColliderInfo> f_colliders = new List<ColliderInfo>();
	private List<ColliderInfo> f_triggers = new List<ColliderInfo>();

	/// @brief 初期化
	protected void Awake()
	{
	}

	/// @brief 後更新
	protected void LateUpdate()
	{
		for (int i = 0; i < f_colliders.Count; i++)
		{
			// Unity's overloaded == reports destroyed objects as null. Entries are nulled first
			// and removed in one pass, so indices do not shift during the loop.
			if (f_colliders[i].prefab == null)
			{
				f_colliders[i] = null;
			}
		}
		f_colliders.RemoveAll(e => e == null);
		for (int i = 0; i < f_triggers.Count; i++)
		{
			if (f_triggers[i].prefab == null)
			{
				f_triggers[i] = null;
			}
		}
		f_triggers.RemoveAll(e => e == null);
	}

	// 当たり判定情報削除
	public void ClearCollidersList()
	{
		f_colliders.Clear();
	}

	// 当たり判定情報削除
	public void ClearTriggersList()
	{
		f_triggers.Clear();
	}

	/// @brief Rigidbodyから当たり判定を取るときに使います
	public void OnCollisionEnter(Collision other)
	{
		ColliderInfo info = new ColliderInfo();
		info.collision = other;
		info.collider = other.collider;
		info.prefab = other.gameObject;
		info.name = other.gameObject.name;
		info.status = HitStatus.Begin;
		f_colliders.RemoveAll(e => e == null);
		f_colliders.Add(info);
	}

	/// @brief Rigidbodyから当たり判定を取るときに使います
	public void OnCollisionStay(Collision other)
	{
		foreach (ColliderInfo info in f_colliders)
		{
			// Matches by GameObject and updates only the first entry. If the same object has two
			// entries, the later one stays Begin.
			if (info.prefab == other.gameObject)
			{
				info.status = HitStatus.All;
				info.collision = other;
				info.collider = other.collider;
				break;
			}
		}
	}

	/// @brief Rigidbodyから当たり判定を取るときに使います
	public void OnCollisionExit(Collision other)
	{
		foreach (ColliderInfo info in f_colliders)
		{
			if (info.prefab == other.gameObject)
			{
				// The break right after Remove keeps the enumerator from advancing over a changed
				// list.
				f_colliders.Remove(info);
				break;
			}
		}
		f_colliders.RemoveAll(e => e == null);
	}

	/// @brief Rigidbodyから当たり判定を取るときに使います
	public void OnTriggerEnter(Collider other)
	{
		ColliderInfo info = new ColliderInfo();
		info.collider = other;
		info.collision = null;
		info.prefab = other.gameObject;
		info.name = other.gameObject.name;
		info.status = HitStatus.Begin;
		f_triggers.RemoveAll(e => e == null);
		f_triggers.Add(info);
	}

	/// @brief Rigidbodyから当たり判定を取るときに使います
	public void OnTriggerStay(Collider other)
	{
		foreach (ColliderInfo info in f_triggers)
		{
			if (info.prefab == other.gameObject && info.name == other.gameObject.name)
			{
				info.status = HitStatus.All;
				info.collider = other;
				break;
			}
		}
	}

	/// @brief Rigidbodyから当たり判定を取るときに使います
	public void OnTriggerExit(Collider other)
	{
		foreach (ColliderInfo info in f_triggers)
		{
			if (info.prefab == other.gameObject && info.name == other.gameObject.name)
			{
				f_triggers.Remove(info);
				break;
			}
		}
		f_triggers.RemoveAll(e => e == null);
	}

	// オブジェクトを検索（prefabからの取得）
	public GameObject GetHitPrefab(string prefabName, HitStatus status = HitStatus.All)
	{
		// どの当たり判定かを区別する為に名前を使う
		foreach (ColliderInfo info in f_colliders)
		{
			// Returns the first match by name, checking collisions before triggers. The name is
			// the one the object had when the entry was added.
			if (info.name == prefabName && info.status <= status)
			{
				return info.prefab;
			}
		}
		// どの当たり判定かを区別する為に名前を使う
		foreach (ColliderInfo info in f_triggers)
		{
			if (info.name == prefabName && info.status <= status)
			{
				return info.prefab;
			}
		}
		return null;
	}

	// Rigidbodyの当たり判定から情報を取りたいときに使う
	public Collision GetHitCollision(string prefabName, HitStatus status = HitStatus.All)
	{
		foreach (ColliderInfo info in f_colliders)
		{
			if (info.name == prefabName && info.status <= status)
			{
				return info.collision;
			}
		}
		return null;
	}
	// Rigidbodyの当たり判定から情報を取りたいときに使う
	public List<ColliderInfo> GetHitCollisions()
	{
		// Returns the live list rather than a copy, so callers see later changes, and their edits
		// change this component's state.
		return f_colliders;
	}

	// Rigidbodyの当たり判定から情報を取りたいときに使う
	public Collider GetHitTrigger(string prefabName, HitStatus status = HitStatus.All)
	{
		foreach (ColliderInfo info in f_triggers)
		{
			// Entries without a collider are skipped.
			if (info.name == prefabName && info.status <= status && info.collider != null)
			{
				return info.collider;
			}
		}
		return null;
	}

	// Rigidbodyの当たり判定から情報を取りたいときに使う
	public ColliderInfo GetHitTriggerColliderInfo(string prefabName, HitStatus status = HitStatus.All)
	{
		foreach (ColliderInfo info in f_triggers)
		{
			if (info.name == prefabName && info.status <= status && info.collider != null)
			{
				return info;
			}
		}
		return null;
	}

	// Rigidbodyの当たり判定から情報を取りたいときに使う
	public List<ColliderInfo> GetHitTriggers()
	{
		return f_triggers;
	}
};
