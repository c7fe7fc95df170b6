/*
 * Extends Sprite with 3D behaviour for a Unity GameObject: camera-facing rotation (billboarding),
 * plus thin wrappers around a Rigidbody, a hit list and box, sphere and capsule colliders.
 * Billboarding is recomputed in both OnUpdate and OnLateUpdate, using the camera found at awake or
 * one set later. Each component is resolved once by an Add method, which reuses an existing
 * component or adds one, and is then cached in a field. The setters, enable/disable and query
 * methods act only on that cached reference and do nothing, or return a default, while it is null.
 * So an Add method, or SetRigidbody, must run before the matching helpers have any effect.
 */
using UnityEngine;

//================================================================================
/// <summary>
/// Sprite3Dクラス
/// </summary>
//================================================================================
public class Sprite3D : Sprite
{
	/// <summary>
	/// Selects which world axes of the camera offset are kept when turning toward the camera; the
	/// named axes keep their component and the others are zeroed before LookAt, while All keeps
	/// every axis.
	/// </summary>
	public enum BillBoardType
	{
		All,
		X,
		Y,
		Z,
		XY,
		XZ,
		YZ
	}

	/// <summary>
	/// Billboarding is off until EnableBillBoard is called, and the type starts as All because it
	/// is the first enum value.
	/// </summary>
	protected bool					f_billBoardEnabled;
	protected BillBoardType			f_billBoardType;

	/// <summary>
	/// Camera whose position the billboard follows; UpdateBillBoard skips all rotation while it is
	/// null.
	/// </summary>
	protected Camera				f_billBoardCamera;

	/// <summary>
	/// Cached hit list, set by AddHitObjectList; every hit query returns null and both clear
	/// methods do nothing while it is unset.
	/// </summary>
	protected HitObjectList 		f_hitObjectList;

	/// <summary>
	/// Cached body used by all physics helpers, set by AddRigidbody or SetRigidbody.
	/// </summary>
	protected Rigidbody				f_rigidBody;

	/// <summary>
	/// Sphere and capsule caches are declared here, while the box collider field used further down
	/// is inherited from Sprite.
	/// </summary>
	protected SphereCollider		f_sphereCollider;
	protected CapsuleCollider		f_capsuleCollider;

	//====================================================================================
	/// <summary>
	/// 処理負荷の軽いAwake
	/// </summary>
	//====================================================================================
	public override void OnAwake()
	{
		base.OnAwake();

		// The camera is filled only if none is set, so a camera given through SetBillBoardCamera
		// before awake is kept; Camera.main is read once here and is not tracked afterwards.
		if(f_billBoardCamera == null)
		{
			f_billBoardCamera = Camera.main;
		}
	}

	//====================================================================================
	/// <summary>
	/// 処理負荷の軽いUpdate
	/// </summary>
	//====================================================================================
	public override void OnUpdate()
	{
		// The base update runs before billboarding, so the rotation set below is the last change
		// this call makes to the transform.
		base.OnUpdate();

		// ビルボード
		UpdateBillBoard();
	}

	//====================================================================================
	/// <summary>
	/// Lateなフレーム更新
	/// </summary>
	//====================================================================================
	public override void OnLateUpdate()
	{
		// Billboarding runs again in the late update so the facing uses camera positions reached
		// after this frame's updates; it overwrites the rotation set in OnUpdate.
		base.OnLateUpdate();

		// ビルボード
		UpdateBillBoard();
	}

	//====================================================================================
	/// <summary>
	/// ビルボード更新（All、XYZ）
	/// </summary>
	//====================================================================================
	protected virtual void UpdateBillBoard()
	{
		// Billboarding runs only while enabled and a camera is set. The camera field starts as
		// Camera.main when the object awakes, so it is null if no camera was tagged main
		// at that moment, until SetBillBoardCamera is called.
		if(f_billBoardEnabled == true && f_billBoardCamera != null)
		{
			// In every case angle is the offset from this object to the camera, and LookAt aims at
			// the point mirrored through this object, so the forward (+Z) axis points away from
			// the camera, with world up as LookAt's default up hint.
			switch(f_billBoardType)
			{
				case BillBoardType.All:
				{
					// Example: object at (0,0,0), camera at (3,5,-10), so angle is (3,5,-10) and
					// the target is (-3,-5,10); the object both tilts and turns to follow the
					// camera.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					transform.LookAt(transform.position - angle);
				}
				break;

				case BillBoardType.X:
				{
					// Only the x offset is kept: with the same camera, angle becomes (3,0,0) and
					// the target (-3,0,0), so forward lies along world -X and flips to +X when the
					// camera crosses to the other side in x.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					angle.y = 0;
					angle.z = 0;
					transform.LookAt(transform.position - angle);
				}
				break;

				case BillBoardType.Y:
				{
					// Only the y offset is kept: with the same camera the target is (0,-5,0), so
					// forward points straight down while the camera is above and straight up while
					// it is below.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					angle.x = 0;
					angle.z = 0;
					transform.LookAt(transform.position - angle);
				}
				break;

				case BillBoardType.Z:
				{
					// Only the z offset is kept: with the same camera the target is (0,0,10), so
					// forward lies along world +Z or -Z depending on which side the camera is.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					angle.x = 0;
					angle.y = 0;
					transform.LookAt(transform.position - angle);
				}
				break;

				case BillBoardType.XY:
				{
					// z is dropped: angle (3,5,0) gives target (-3,-5,0), so forward stays within
					// the world XY plane whatever the camera's depth.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					angle.z = 0;
					transform.LookAt(transform.position - angle);
				}
				break;

				case BillBoardType.XZ:
				{
					// y is dropped: angle (3,0,-10) gives target (-3,0,10), so the object turns
					// only about the vertical axis and stays upright however high the camera is.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					angle.y = 0;
					transform.LookAt(transform.position - angle);
				}
				break;

				case BillBoardType.YZ:
				{
					// x is dropped: angle (0,5,-10) gives target (0,-5,10), so forward stays
					// within the world YZ plane.
					Vector3 angle = f_billBoardCamera.transform.position - transform.position;
					angle.x = 0;
					transform.LookAt(transform.position - angle);
				}
				break;
			}
		}
	}

	//====================================================================================
	/// <summary>
	/// ビルボードを有効にする
	/// </summary>
	//====================================================================================
	public void EnableBillBoard()
	{
		// Nothing is rotated here; the facing is first applied on the next OnUpdate or
		// OnLateUpdate.
		f_billBoardEnabled = true;
	}

	//====================================================================================
	/// <summary>
	/// ビルボードを無効にする
	/// </summary>
	//====================================================================================
	public void DisableBillBoard()
	{
		// The current rotation stays as it is and is not restored.
		f_billBoardEnabled = false;
	}

	//====================================================================================
	/// <summary>
	/// ビルボード用カメラを設定する
	/// </summary>
	//====================================================================================
	public void SetBillBoardCamera(Camera camera)
	{
		// Replaces the camera found at awake; passing null stops billboarding, because
		// UpdateBillBoard needs a camera.
		f_billBoardCamera = camera;
	}

	//====================================================================================
	/// <summary>
	/// ビルボードを設定する
	/// </summary>
	//====================================================================================
	public void SetBillBoardType(BillBoardType type)
	{
		// The type is read on every update, so a change applies on the next frame.
		f_billBoardType = type;
	}

	//====================================================================================
	/// <summary>
	/// Rigidbodyを取得（追加）する
	/// </summary>
	//====================================================================================
	public Rigidbody AddRigidbody()
	{
		// Three steps: reuse the cached body, else one already on this GameObject, else add a new
		// one; repeated calls never add a second Rigidbody and return the same instance.
		if(f_rigidBody == null)
		{
			f_rigidBody = 	gameObject.GetComponent("Rigidbody") as Rigidbody;
			if(f_rigidBody == null)
			{
				f_rigidBody = gameObject.AddComponent("Rigidbody") as Rigidbody;
			}
		}

		return f_rigidBody;
	}
	/// <summary>
	/// Replaces the cached body without checking which GameObject owns it; the physics helpers then
	/// act on the given body, or do nothing if null is passed.
	/// </summary>
	public void SetRigidbody(Rigidbody rigidbody) {
		f_rigidBody = rigidbody;
	}

	//====================================================================================
	/// <summary>
	/// Rigidbodyを取得する
	/// </summary>
	//====================================================================================
	public Rigidbody GetRigidbody()
	{
		// Returns null until AddRigidbody or SetRigidbody has run.
		return f_rigidBody;
	}

	//====================================================================================
	/// <summary>
	/// 物理反映を有効にする
	/// </summary>
	//====================================================================================
	public void EnableGravity()
	{
		// Like every physics setter here, this does nothing when no body is cached, and a call
		// made before AddRigidbody is not applied later.
		if(f_rigidBody != null)
		{
			f_rigidBody.useGravity = true;
		}
	}

	//====================================================================================
	/// <summary>
	/// 物理反映を無効にする
	/// </summary>
	//====================================================================================
	public void DisableGravity()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.useGravity = false;
		}
	}

	//====================================================================================
	/// <summary>
	/// キネマティック設定を有効にする
	/// </summary>
	//====================================================================================
	public void EnableKinematic()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.isKinematic = true;
		}
	}

	//====================================================================================
	/// <summary>
	/// キネマティック設定を無効にする
	/// </summary>
	//====================================================================================
	public void DisableKinematic()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.isKinematic = false;
		}
	}

	//====================================================================================
	/// <summary>
	/// 回転固定を有効にする
	/// </summary>
	//====================================================================================
	public void EnableFreezeRotation()
	{
		if(f_rigidBody != null)
		{
			// Adds the three rotation flags with bitwise OR, so position freezes stay set;
			// example: constraints FreezePositionY become FreezePositionY plus all three
			// FreezeRotation flags.
			f_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
	}

	//====================================================================================
	/// <summary>
	/// 回転固定を無効にする
	/// </summary>
	//====================================================================================
	public void DisableFreezeRotation()
	{
		if(f_rigidBody != null)
		{
			// Clears only the three rotation flags with AND NOT, keeping position freezes; it also
			// clears rotation axes frozen one at a time by the per-axis methods.
			f_rigidBody.constraints &= ~(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
		}
	}

	//====================================================================================
	/// <summary>
	/// 位置固定を有効にする
	/// </summary>
	//====================================================================================
	public void EnableFreezePosition()
	{
		if(f_rigidBody != null)
		{
			// Same OR pattern as the rotation version; rotation flags are left untouched.
			f_rigidBody.constraints |= RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}
	}

	//====================================================================================
	/// <summary>
	/// 位置固定を無効にする
	/// </summary>
	//====================================================================================
	public void DisableFreezePosition()
	{
		if(f_rigidBody != null)
		{
			// Clears all three position flags, including single axes set by EnableFreezePositionX,
			// Y or Z.
			f_rigidBody.constraints &= ~(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);
		}
	}

	//====================================================================================
	/// <summary>
	/// 位置固定を有効にする（X)
	/// </summary>
	//====================================================================================
	public void EnableFreezePositionX()
	{
		if(f_rigidBody != null)
		{
			// The per-axis methods only add one flag; undoing it goes through
			// DisableFreezePosition, which clears all three position axes.
			f_rigidBody.constraints |= RigidbodyConstraints.FreezePositionX;
		}
	}

	//====================================================================================
	/// <summary>
	/// 位置固定を有効にする（Y)
	/// </summary>
	//====================================================================================
	public void EnableFreezePositionY()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.constraints |= RigidbodyConstraints.FreezePositionY;
		}
	}

	//====================================================================================
	/// <summary>
	/// 位置固定を有効にする（Z)
	/// </summary>
	//====================================================================================
	public void EnableFreezePositionZ()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.constraints |= RigidbodyConstraints.FreezePositionZ;
		}
	}

	//====================================================================================
	/// <summary>
	/// 回転固定を有効にする（X)
	/// </summary>
	//====================================================================================
	public void EnableFreezeRotationX()
	{
		if(f_rigidBody != null)
		{
			// As with position, a single frozen rotation axis is undone only by
			// DisableFreezeRotation, which clears all three.
			f_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationX;
		}
	}

	//====================================================================================
	/// <summary>
	/// 回転固定を有効にする（Y)
	/// </summary>
	//====================================================================================
	public void EnableFreezeRotationY()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationY;
		}
	}

	//====================================================================================
	/// <summary>
	/// 回転固定を有効にする（Z)
	/// </summary>
	//====================================================================================
	public void EnableFreezeRotationZ()
	{
		if(f_rigidBody != null)
		{
			f_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationZ;
		}
	}

	//====================================================================================
	/// <summary>
	/// 力を加える
	/// </summary>
	//====================================================================================
	public void AddForce(float x, float y, float z, ForceMode forceMode = ForceMode.Force)
	{
		// Packs the components into a Vector3 and defers to the Vector3 overload, so the same body
		// and kinematic checks apply.
		AddForce(new Vector3(x, y, z), forceMode);
	}

	//====================================================================================
	/// <summary>
	/// 力を加える
	/// </summary>
	//====================================================================================
	public void AddForce(Vector3 force, ForceMode forceMode = ForceMode.Force)
	{
		// Skipped when there is no body or the body is kinematic, so forces requested while
		// kinematic are dropped, not queued.
		if (f_rigidBody != null && f_rigidBody.isKinematic == false) {
			f_rigidBody.AddForce(force.x, force.y, force.z, forceMode);
		}
	}

	//====================================================================================
	/// <summary>
	/// 力をクリアする
	/// </summary>
	//====================================================================================
	public void ResetForce()
	{
		// Stops linear and angular motion together; like AddForce it is skipped for kinematic
		// bodies.
		if(f_rigidBody != null && f_rigidBody.isKinematic == false)
		{
			f_rigidBody.velocity        = Vector3.zero;
			f_rigidBody.angularVelocity = Vector3.zero;
		}
	}

	//====================================================================================
	/// <summary>
	/// 物理速度を設定する
	/// </summary>
	//====================================================================================
	public void SetVelocity(float x, float y, float z)
	{
		SetVelocity(new Vector3(x, y, z));
	}

	//====================================================================================
	/// <summary>
	/// 物理速度を設定する
	/// </summary>
	//====================================================================================
	public void SetVelocity(Vector3 velocity)
	{
		// Ignored while kinematic, so a velocity set then is lost and is not applied when
		// kinematic is later turned off.
		if (f_rigidBody != null && f_rigidBody.isKinematic == false) {
			f_rigidBody.velocity = velocity;
		}
	}

	//====================================================================================
	/// <summary>
	/// 物理速度を取得する
	/// </summary>
	//====================================================================================
	public Vector3 GetVelocity()
	{
		// Returns Vector3.zero both with no body and with a kinematic one, so a zero result does
		// not tell those cases apart from a body at rest.
		if(f_rigidBody != null && f_rigidBody.isKinematic == false)
		{
			return f_rigidBody.velocity;
		}
		return Vector3.zero;
	}

	//====================================================================================
	/// <summary>
	/// 物理検知モードを設定する
	/// </summary>
	//====================================================================================
	public void SetCollisionDetecionMode(CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic)
	{
		// The default argument is ContinuousDynamic, so a call with no argument switches the body
		// to continuous detection.
		if(f_rigidBody != null)
		{
			f_rigidBody.collisionDetectionMode = collisionDetectionMode;
		}
	}

	//====================================================================================
	/// <summary>
	/// 物理検知モードを取得する
	/// </summary>
	//====================================================================================
	public CollisionDetectionMode GetCollisionDetecionMode()
	{
		if(f_rigidBody != null)
		{
			return f_rigidBody.collisionDetectionMode;
		}
		// Discrete is returned when no body is cached, so this value alone does not show that a
		// body exists.
		return CollisionDetectionMode.Discrete;
	}

	//====================================================================================
	/// <summary>
	/// 衝突リストを取得（追加）する
	/// </summary>
	//====================================================================================
	public HitObjectList AddHitObjectList()
	{
		// Same get-or-add order as AddRigidbody; the debug log runs only when the list is first
		// resolved, not on later calls.
		if(f_hitObjectList == null)
		{
			f_hitObjectList = 	gameObject.GetComponent("HitObjectList") as HitObjectList;
			if(f_hitObjectList == null)
			{
				f_hitObjectList = gameObject.AddComponent("HitObjectList") as HitObjectList;
			}
			Debug.Log("GameObject = "+gameObject.name);
		}

		return f_hitObjectList;
	}

	//====================================================================================
	/// <summary>
	/// 衝突したオブジェクトのプレハブを取得
	/// </summary>
	//====================================================================================
	public GameObject GetHitPrefab(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All)
	{
		// Each hit query forwards the prefab name and status filter (default All) to the cached
		// list, and returns null when AddHitObjectList has not run, so callers must handle null.
		if(f_hitObjectList != null)
		{
			return f_hitObjectList.GetHitPrefab(prefabName, status);
		}
		return null;
	}

	//====================================================================================
	/// <summary>
	/// 衝突した情報を取得
	/// </summary>
	//====================================================================================
	public Collision GetHitCollision(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All)
	{
		if(f_hitObjectList != null)
		{
			return f_hitObjectList.GetHitCollision(prefabName, status);
		}
		return null;
	}

	//====================================================================================
	/// <summary>
	/// トリガーと衝突したオブジェクトの情報を取得
	/// </summary>
	//====================================================================================
	public Collider GetHitTrigger(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All)
	{
		if(f_hitObjectList != null)
		{
			return f_hitObjectList.GetHitTrigger(prefabName, status);
		}
		return null;
	}

	/// <summary>
	/// Same forwarding as GetHitTrigger, but returns the list's ColliderInfo record for the trigger
	/// hit, or null when no list is cached.
	/// </summary>
	public HitObjectList.ColliderInfo GetHitTriggerColliderInfo(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All)
	{
		if(f_hitObjectList != null)
		{
			return f_hitObjectList.GetHitTriggerColliderInfo(prefabName, status);
		}
		return null;
	}

	//====================================================================================
	/// <summary>
	/// コリジョンリストをクリアする
	/// </summary>
	//====================================================================================
	public void ClearCollidersList()
	{
		// Clearing collisions leaves the trigger list untouched; ClearTriggersList below is its
		// counterpart.
		if(f_hitObjectList != null)
		{
			f_hitObjectList.ClearCollidersList();
		}
	}

	//====================================================================================
	/// <summary>
	/// トリガーリストをクリアする
	/// </summary>
	//====================================================================================
	public void ClearTriggersList()
	{
		if(f_hitObjectList != null)
		{
			f_hitObjectList.ClearTriggersList();
		}
	}

	//====================================================================================
	/// <summary>
	/// ボックスコリジョンコンポーネントを取得（追加）する
	/// </summary>
	//====================================================================================
	public BoxCollider AddBoxCollider(GameObject targetObject = null)
	{
		// Unlike the sphere and capsule versions, a call with a collider already cached re-enables
		// it instead of doing nothing, and targetObject is then ignored.
		if(f_boxCollider == null)
		{
			// With no target the collider is looked up or added on this GameObject, otherwise on
			// targetObject; either way it is cached here, so all later box helpers act on that
			// collider.
			if(targetObject == null)
			{
				f_boxCollider = 	gameObject.GetComponent("BoxCollider") as BoxCollider;
				if(f_boxCollider == null)
				{
					f_boxCollider = gameObject.AddComponent("BoxCollider") as BoxCollider;
				}
			}
			else
			{
				f_boxCollider = 	targetObject.GetComponent("BoxCollider") as BoxCollider;
				if(f_boxCollider == null)
				{
					f_boxCollider = targetObject.AddComponent("BoxCollider") as BoxCollider;
				}
			}
		}
		else
		{
			EnableBoxCollider();
		}

		return f_boxCollider;
	}

	//====================================================================================
	/// <summary>
	/// ボックスコリジョンコンポーネントを取得する
	/// </summary>
	//====================================================================================
	public BoxCollider GetBoxCollider()
	{
		return f_boxCollider;
	}

	//====================================================================================
	/// <summary>
	/// ボディの中心を設定
	/// </summary>
	//====================================================================================
	public void SetBoxColliderCenter(float x, float y, float z)
	{
		// Center and size replace the whole vector in the collider's local space and do nothing
		// before AddBoxCollider.
		if(f_boxCollider != null)
		{
			f_boxCollider.center = new Vector3(x, y, z);
		}
	}

	//====================================================================================
	/// <summary>
	/// コライダーのサイズを設定
	/// </summary>
	//====================================================================================
	public void SetBoxColliderSize(float x, float y, float z)
	{
		if(f_boxCollider != null)
		{
			f_boxCollider.size = new Vector3(x, y, z);
		}
	}

	//====================================================================================
	/// <summary>
	/// トリガー設定
	/// </summary>
	//====================================================================================
	public void SetBoxColliderTrigger(bool trigger)
	{
		if(f_boxCollider != null)
		{
			f_boxCollider.isTrigger = trigger;
		}
	}

	//====================================================================================
	/// <summary>
	/// 物理マテリアル設定
	/// </summary>
	//====================================================================================
	public void SetBoxColliderPhysicMaterial(PhysicMaterial material)
	{
		if(f_boxCollider != null)
		{
			f_boxCollider.material = material;
		}
	}

	//====================================================================================
	/// <summary>
	/// コライダーを有効にする
	/// </summary>
	//====================================================================================
	public override void EnableBoxCollider()
	{
		// Enable and disable switch only the component on or off; its size, center, trigger flag
		// and material are kept.
		if(f_boxCollider != null)
		{
			f_boxCollider.enabled = true;
		}
	}

	//====================================================================================
	/// <summary>
	/// コライダーを無効にする
	/// </summary>
	//====================================================================================
	public override void DisableBoxCollider()
	{
		if(f_boxCollider != null)
		{
			f_boxCollider.enabled = false;
		}
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョンコンポーネントを取得（追加）する
	/// </summary>
	//====================================================================================
	public SphereCollider AddSphereCollider(GameObject targetObject = null)
	{
		// Same get-or-add order as AddBoxCollider but without re-enabling: a sphere turned off
		// with DisableSphereCollider stays off after another AddSphereCollider call.
		if(f_sphereCollider == null)
		{
			if(targetObject == null)
			{
				f_sphereCollider = 	gameObject.GetComponent("SphereCollider") as SphereCollider;
				if(f_sphereCollider == null)
				{
					f_sphereCollider = gameObject.AddComponent("SphereCollider") as SphereCollider;
				}
			}
			else
			{
				f_sphereCollider = 	targetObject.GetComponent("SphereCollider") as SphereCollider;
				if(f_sphereCollider == null)
				{
					f_sphereCollider = targetObject.AddComponent("SphereCollider") as SphereCollider;
				}
			}
		}
		return f_sphereCollider;
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョンコンポーネントを取得する
	/// </summary>
	//====================================================================================
	public SphereCollider GetSphereCollider()
	{
		return f_sphereCollider;
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョン中心座標を設定する
	/// </summary>
	//====================================================================================
	public void SetSphereColliderCenter(float x, float y, float z)
	{
		// Like the box helpers, each sphere setter is silently skipped before AddSphereCollider
		// has run.
		if(f_sphereCollider != null)
		{
			f_sphereCollider.center = new Vector3(x, y, z);
		}
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョン半径を設定する
	/// </summary>
	//====================================================================================
	public void SetSphereColliderRadius(float radius)
	{
		if(f_sphereCollider != null)
		{
			f_sphereCollider.radius = radius;
		}
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョントリガー設定
	/// </summary>
	//====================================================================================
	public void SetSphereColliderTrigger(bool trigger)
	{
		if(f_sphereCollider != null)
		{
			f_sphereCollider.isTrigger = trigger;
		}
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョン物理マテリアル設定
	/// </summary>
	//====================================================================================
	public void SetSphereColliderPhysicMaterial(PhysicMaterial material)
	{
		if(f_sphereCollider != null)
		{
			f_sphereCollider.material = material;
		}
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョンを有効にする
	/// </summary>
	//====================================================================================
	public void EnableSphereCollider()
	{
		if(f_sphereCollider != null)
		{
			f_sphereCollider.enabled = true;
		}
	}

	//====================================================================================
	/// <summary>
	/// スフィアコリジョンを無効にする
	/// </summary>
	//====================================================================================
	public void DisableSphereCollider()
	{
		if(f_sphereCollider != null)
		{
			f_sphereCollider.enabled = false;
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョンコンポーネントを取得（追加）する
	/// </summary>
	//====================================================================================
	public CapsuleCollider AddCapsuleCollider(GameObject targetObject = null)
	{
		// Get-or-add like the sphere version; once a collider is cached, later calls return it and
		// ignore a different targetObject.
		if(f_capsuleCollider == null)
		{
			if(targetObject == null)
			{
				f_capsuleCollider = 	gameObject.GetComponent("CapsuleCollider") as CapsuleCollider;
				if(f_capsuleCollider == null)
				{
					f_capsuleCollider = gameObject.AddComponent("CapsuleCollider") as CapsuleCollider;
				}
			}
			else
			{
				f_capsuleCollider = 	targetObject.GetComponent("CapsuleCollider") as CapsuleCollider;
				if(f_capsuleCollider == null)
				{
					f_capsuleCollider = targetObject.AddComponent("CapsuleCollider") as CapsuleCollider;
				}
			}
		}

		return f_capsuleCollider;
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョンコンポーネントを取得する
	/// </summary>
	//====================================================================================
	public CapsuleCollider GetCapsuleCollider()
	{
		return f_capsuleCollider;
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョン中心座標を設定する
	/// </summary>
	//====================================================================================
	public void SetCapsuleColliderCenter(float x, float y, float z)
	{
		// Each capsule setter writes one property of the cached collider and is skipped while it
		// is null.
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.center = new Vector3(x, y, z);
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョン半径を設定する
	/// </summary>
	//====================================================================================
	public void SetCapsuleColliderRadius(float radius)
	{
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.radius = radius;
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョン高さを設定する
	/// </summary>
	//====================================================================================
	public void SetCapsuleColliderHeight(float height)
	{
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.height = height;
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョントリガー設定
	/// </summary>
	//====================================================================================
	public void SetCapsuleColliderTrigger(bool trigger)
	{
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.isTrigger = trigger;
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョン物理マテリアル設定
	/// </summary>
	//====================================================================================
	public void SetCapsuleColliderPhysicMaterial(PhysicMaterial material)
	{
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.material = material;
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョンを有効にする
	/// </summary>
	//====================================================================================
	public void EnableCapsuleCollider()
	{
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.enabled = true;
		}
	}

	//====================================================================================
	/// <summary>
	/// カプセルコリジョンを無効にする
	/// </summary>
	//====================================================================================
	public void DisableCapsuleCollider()
	{
		// Disabling keeps the collider cached, so EnableCapsuleCollider can turn the same
		// component back on.
		if(f_capsuleCollider != null)
		{
			f_capsuleCollider.enabled = false;
		}
	}
}
