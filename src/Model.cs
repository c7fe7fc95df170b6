using UnityEngine;
using System;

/// <summary>
/// prefab の Model オブジェクトを管理するクラスです。
/// </summary>
public class Model : Sprite3D
{
    /// <summary>
    /// デフォルトコンストラクタです。
    /// </summary>
    public Model()
    {
    }

    /// <summary>
    /// コンポーネントが初期化されるとき呼ばれます。
    /// </summary>
    public override void OnAwake()
    {
        // Sets the render target before base.OnAwake runs, so the base class's initialisation
        // already sees the 3D target.
        SetRenderTarget(SystemWork.RENDER_TARGET_3D, true);
        
        // Models start with no rigid body; physics is only added through the collider helpers
        // below.
        this.f_rigidBody = null;
        
        base.OnAwake();
    }

    /// <summary>
    /// モデルをセットします。（prefab の model フォルダから指定）
    /// </summary>
    /// <param name="modelName">モデルの名前</param>
    /// <param name="objectName">モデルのオブジェクトの名前</param>
    public virtual void SetModel(string modelName, string objectName = null)
    {
        // Any previously set model is destroyed first, so this component only ever owns one model
        // object at a time.
        if (this.f_object != null)
        {
            GameObject.Destroy(this.f_object);
        }

        // The model prefab must already be loaded into the prefab database under the Model type,
        // or nothing is created and the old model stays destroyed.
        GameObject prefab = pdb.GetModel(modelName);

        if (prefab != null)
        {
            // The clone is created at this component's local position and world rotation, then
            // parented below.
            this.f_object = GameObject.Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
            // Without an explicit object name the instance takes the model name, replacing the
            // "(Clone)" suffix Unity adds.
            if (objectName != null)
            {
                this.f_object.name = objectName;
            }
            else
            {
                this.f_object.name = modelName;
            }

            // Parenting ties the model's lifetime and transform to this component.
            this.f_object.transform.parent = transform;
        }
    }

    /// <summary>
    /// モデルをセットします。（GameObjectを指定）
    /// </summary>
    /// <param name="model">モデルとなる GameObject</param>
    public virtual void SetModel(GameObject model)
    {
        if (this.f_object != null)
        {
            GameObject.Destroy(this.f_object);
        }

        // The passed object is taken over as is; a null argument fails on the next line.
        this.f_object = model;
        this.f_object.transform.parent = transform;
    }

    /// <summary>
    /// モデルをセットしています GameObject を取得します。
    /// </summary>
    /// <returns>セットします GameObject</returns>
    public GameObject GetModelObject()
    {
        return this.f_object;
    }

    /// <summary>
    /// モデルをセットしています GameObject の位置を取得します。
    /// </summary>
    /// <returns>位置の座標</returns>
    public Vector3 GetModelObjectPosition()
    {
        // Returns the world position, while the setters below write the local position relative to
        // this component.
        return this.f_object.transform.position;
    }

    /// <summary>
    /// モデルをセットしています GameObject の位置を設定します。
    /// </summary>
    /// <param name="x">X 座標</param>
    /// <param name="y">Y 座標</param>
    /// <param name="z">Z 座標</param>
    public void SetModelObjectPosition(float x, float y, float z)
    {
        // Requires a model to be set; with no model this throws.
        this.f_object.transform.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// モデルをセットしています GameObject の位置を設定します。
    /// </summary>
    /// <param name="position">位置の座標</param>
    public void SetModelObjectPosition(Vector3 position)
    {
        this.f_object.transform.localPosition = position;
    }

#region Collider

    /// <summary>
    /// モデルをセットしています GameObject にボックスのコライダーを追加します。
    /// </summary>
    /// <returns>追加したコライダー</returns>
    public new BoxCollider AddBoxCollider()
    {
        // Returns null rather than adding a collider when no model is attached.
        if (this.f_object != null)
        {
            return base.AddBoxCollider(this.f_object);
        }
        return null;
    }

    /// <summary>
    /// モデルをセットしています GameObject にスフィアのコライダーを追加します。
    /// </summary>
    /// <returns>追加したコライダー</returns>
    public new SphereCollider AddSphereCollider()
    {
        if (this.f_object != null)
        {
            return base.AddSphereCollider(this.f_object);
        }
        return null;
    }

    /// <summary>
    /// モデルをセットしています GameObject にカプセルのコライダーを追加します。
    /// </summary>
    /// <returns>追加したコライダー</returns>
    public new CapsuleCollider AddCapsuleCollider()
    {
        if (this.f_object != null)
        {
            return base.AddCapsuleCollider(this.f_object);
        }
        return null;
    }

    /// <summary>
    /// コライダー情報クラスです。
    /// </summary>
    public class ColliderInfo
    {
        /// <summary>プレハブ</summary>
        public GameObject prefab;
        
        /// <summary>名前</summary>
        public String name;
    }

#endregion

}
