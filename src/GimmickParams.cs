/*
 * Holds the gimmick definitions, each with an index, a prefab file name, an appearance flag, a
 * tutorial flag and a collider description. The collider description is a ColliderType value
 * stored beside a matching ColliderInfo subclass. Definitions are appended with AddGimmickInfo and
 * looked up by their own index field rather than by list position.
 */
using UnityEngine;
using System.Collections.Generic;

//========================================
//ギミックパラメータ.
//========================================
public class GimmickParams {
	//コライダータイプ.
	public enum ColliderType {
		None = 0,
		BoxCollider,		//ボックスコライダー.
		SphereCollider,	//球コライダー.
		CapsuleCollider,	//カプセルコライダー.
	}



	//ギミック定義リスト.
	private List<GimmickInfo> gimmickInfos = new List<GimmickInfo>();





	//ギミック情報リストを取得.
	public List<GimmickInfo> GetGimmickInfos()
	{
		// Returns the live list itself, so a caller's changes alter this registry.
		return gimmickInfos;
	}

	//ギミック情報取得.
	public GimmickInfo GetGimmickInfo(int index)
	{
		// Linear search over the list. With duplicate indexes, the first one added wins; when
		// nothing matches, the result is null.
		foreach(GimmickInfo work in gimmickInfos) {
			if(work.index == index) {
				return work;
			}
		}
		return null;
	}

	//ギミック情報最大取得.
	public int GetGimmickInfoMax()
	{
		// This is the number of definitions, which need not equal the highest index.
		return gimmickInfos.Count;
	}

	//ギミック情報追加.
	public void AddGimmickInfo(GimmickInfo info)
	{
		gimmickInfos.Add(info);
	}



	//コライダー情報.
	public class ColliderInfo {
		/// <summary>
		/// The center defaults to the origin. Every subclass constructor overwrites it along with
		/// trigger and useMaterial.
		/// </summary>
		public Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
		public bool trigger;
		public bool useMaterial;
	}

	//ボックスコライダー情報.
	public class BoxColliderInfo : ColliderInfo {
		public Vector3 size;

		public BoxColliderInfo(Vector3 inCenter, Vector3 inSize, bool inTrigger, bool inUseMaterial=false)
		{
			center = inCenter;
			size = inSize;
			trigger = inTrigger;
			useMaterial = inUseMaterial;
		}
	}

	//球コライダー情報.
	public class SphereColliderInfo : ColliderInfo {
		public float radius;

		public SphereColliderInfo(Vector3 inCenter, float inRadius, bool inTrigger, bool inUseMaterial=false)
		{
			center = inCenter;
			radius = inRadius;
			trigger = inTrigger;
			useMaterial = inUseMaterial;
		}
	}

	//カプセルコライダー情報.
	public class CapsuleColliderInfo : ColliderInfo {
		public float radius;
		public float height;

		public CapsuleColliderInfo(Vector3 inCenter, float inRadius, float inHeight, bool inTrigger, bool inUseMaterial=false)
		{
			center = inCenter;
			radius = inRadius;
			height = inHeight;
			trigger = inTrigger;
			useMaterial = inUseMaterial;
		}
	}

	//ギミック情報.
	public class GimmickInfo {
		public int index;			//何番目か.
		public string fileName;			//ファイル名.
		public bool existence;		//プレイヤーの進捗に応じて登場させるかどうかのフラグ.
                                    //(ゲームスタートからのギミックの配置数, ならばtrue,
                                    // TimeAreaのギミックの配置数ならばfalseを入力する)

		public Work.TutorialFlag  tutorialFlag;	//チュートリアルで出てくるギミックか

		public ColliderType colliderType;		//コライダータイプ.
		public ColliderInfo colliderInfo;		//コライダー情報.

		/// <summary>
		/// All fields are stored as given, with no check that colliderType agrees with the subclass
		/// of colliderInfo.
		/// </summary>
		public GimmickInfo(int inIndex, string inFileName, bool inExistence, Work.TutorialFlag inTutorialFlag, ColliderType inColliderType, ColliderInfo inColliderInfo)
		{
			index = inIndex;
			fileName = inFileName;
			colliderType = inColliderType;
			colliderInfo = inColliderInfo;
			existence = inExistence;
			tutorialFlag = inTutorialFlag;
		}
	}
}
