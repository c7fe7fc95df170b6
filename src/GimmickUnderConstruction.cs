/*
 * Builds a gimmick whose visible pieces are chosen by its id. The first idle call after
 * f_gimmickId is set enables the collider and collects eight named children. The four "04"
 * children also supply box colliders, which get Work.objectPhysicMaterial. ArrangeGimmick then
 * shows every piece and hides the subset listed for the id, and SetPhase(2) follows. Every late
 * update sets this object active from CheckEnable. While it is active, the four box colliders
 * follow CheckColliderEnabled.
 */
using UnityEngine;

public class GimmickUnderConstruction : Gimmick {

	/// <summary>
	/// Indexes into f_gameObjects; Num is the array length.
	/// </summary>
	private enum GameObjects {
		Gimmick_1080_00 = 0,
		Gimmick_1080_01,
		Gimmick_1080_02,
		Gimmick_1080_03,
		Gimmick_1080_04_0,
		Gimmick_1080_04_1,
		Gimmick_1080_04_2,
		Gimmick_1080_04_3,

		Num
	};

	private GameObject[]	f_gameObjects;

	/// <summary>
	/// Indexes into f_boxColliders. The same child names have different ordinals here than in
	/// GameObjects.
	/// </summary>
	private enum BoxColliders {
		Gimmick_1080_04_0 = 0,
		Gimmick_1080_04_1,
		Gimmick_1080_04_2,
		Gimmick_1080_04_3,

		Num
	};
	
	private BoxCollider[]	f_boxColliders;

	/// <summary>
	/// Tracks the last state written to the colliders, so they are touched only when
	/// CheckColliderEnabled changes its answer. It starts true, so the first write happens only
	/// when the colliders must go off.
	/// </summary>
	private bool f_boxCollidersEnabled = true;

	//遅延アップデート.
	public override void OnLateUpdate()
	{
		//ボックスコライダー制御.
		if(f_boxColliders != null) {
			//alive/deathでオンオフ.
			gameObject.active = CheckEnable();

			//表示中のみ.
			if(gameObject.active) {
				//hit/missでオンオフ.
				if (CheckColliderEnabled()) {
					//オン.
					if (!f_boxCollidersEnabled) {
						f_boxCollidersEnabled = true;
						// Every slot must hold a collider by now. This is met only if all four
						// "04" children were found in _Idle.
						foreach(BoxCollider boxCollider in f_boxColliders) {
							boxCollider.enabled = true;
						}
					}
				} else {
					//オフ.
					if (f_boxCollidersEnabled) {
						f_boxCollidersEnabled = false;
						foreach(BoxCollider boxCollider in f_boxColliders) {
							boxCollider.enabled = false;
						}
					}
				}
			}
		}
	}


	protected override void _Idle()
	{
		// Nothing happens until an id has been assigned. The setup then runs once before the phase
		// changes.
		if(f_gimmickId != null) {
			//コライダ有効.
			EnableCollider();

			//表示オブジェクトを取得.
			f_gameObjects = new GameObject[(int)GameObjects.Num];
			// Slots stay null for any child that is not found. ArrangeGimmick touches all eight,
			// so the model must contain every named child.
			f_boxColliders = new BoxCollider[(int)BoxColliders.Num];
			foreach (Transform child in f_models[0].GetModelObject().transform) {
				switch(child.gameObject.name) {
					case "gimmick_1080_00":
						f_gameObjects[(int)GameObjects.Gimmick_1080_00] = child.gameObject;
						break;
					case "gimmick_1080_01":
						f_gameObjects[(int)GameObjects.Gimmick_1080_01] = child.gameObject;
						break;
					case "gimmick_1080_02":
						f_gameObjects[(int)GameObjects.Gimmick_1080_02] = child.gameObject;
						break;
					case "gimmick_1080_03":
						f_gameObjects[(int)GameObjects.Gimmick_1080_03] = child.gameObject;
						break;
					case "gimmick_1080_04_0":
						f_gameObjects[(int)GameObjects.Gimmick_1080_04_0] = child.gameObject;
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_0] = child.gameObject.GetComponent<BoxCollider>();
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_0].material = Work.objectPhysicMaterial;
						break;
					case "gimmick_1080_04_1":
						f_gameObjects[(int)GameObjects.Gimmick_1080_04_1] = child.gameObject;
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_1] = child.gameObject.GetComponent<BoxCollider>();
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_1].material = Work.objectPhysicMaterial;
						break;
					case "gimmick_1080_04_2":
						f_gameObjects[(int)GameObjects.Gimmick_1080_04_2] = child.gameObject;
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_2] = child.gameObject.GetComponent<BoxCollider>();
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_2].material = Work.objectPhysicMaterial;
						break;
					case "gimmick_1080_04_3":
						f_gameObjects[(int)GameObjects.Gimmick_1080_04_3] = child.gameObject;
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_3] = child.gameObject.GetComponent<BoxCollider>();
						f_boxColliders[(int)BoxColliders.Gimmick_1080_04_3].material = Work.objectPhysicMaterial;
						break;
				}
			}

			//配置処理.
			ArrangeGimmick(f_gimmickId);

			SetPhase(2);
		}
	}

	protected override void _Play()
	{
	}

	protected override void _Kill()
	{
	}


	//ギミック配置.
	private void ArrangeGimmick(string gimmickId)
	{
		//一旦表示.
		for(int i=0; i<(int)GameObjects.Num; i++) {
			// Everything is shown first, so no piece stays hidden from an earlier arrangement of a
			// reused object.
			f_gameObjects[i].active = true;
		}

		//表示、非表示を切り替える.
		switch(gimmickId) {
			// For example, "1082" leaves only 00, 04_2 and 04_3 visible. An unknown id leaves all
			// eight shown. Hiding a "04" piece deactivates its GameObject, so its collider stops
			// colliding whatever the enabled flag says.
			case "1080":
				f_gameObjects[(int)GameObjects.Gimmick_1080_00].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_03].active = false;
				break;
			case "1081":
				f_gameObjects[(int)GameObjects.Gimmick_1080_00].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_02].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_03].active = false;
				break;
			case "1082":
				f_gameObjects[(int)GameObjects.Gimmick_1080_01].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_02].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_03].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_04_0].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_04_1].active = false;
				break;
			case "1083":
				f_gameObjects[(int)GameObjects.Gimmick_1080_01].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_03].active = false;
				break;
			case "1084":
				f_gameObjects[(int)GameObjects.Gimmick_1080_00].active = false;
				break;
			case "1085":
				f_gameObjects[(int)GameObjects.Gimmick_1080_00].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_02].active = false;
				break;
			case "1086":
				f_gameObjects[(int)GameObjects.Gimmick_1080_01].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_02].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_04_0].active = false;
				f_gameObjects[(int)GameObjects.Gimmick_1080_04_1].active = false;
				break;
			case "1087":
				f_gameObjects[(int)GameObjects.Gimmick_1080_01].active = false;
				break;
		}
	}
}
