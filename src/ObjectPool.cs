/*
 * Keeps one shared pool of GameObjects cloned from a single image prefab, where an inactive object
 * counts as free. CreateGraphicsPool destroys any earlier pool before building a new one,
 * GetGraphics hands out the first inactive entry, and ResetGraphics takes an entry back by
 * reparenting and deactivating it. All three work on the f_graphics array of the one instance
 * returned by GetInstance.
 */
using UnityEngine;

/// <summary>
/// グラフィックなどのプールを管理するクラスです。
/// </summary>
public class ObjectPool : Base
{
    /// <summary>
    /// Null until a pool is built, and null again after a failed CreateGraphicsPool, because the
    /// old pool is deleted before the prefab lookup.
    /// </summary>
    private GameObject[] f_graphics;

    /// <summary>
    /// デフォルトコンストラクタです。
    /// </summary>
    private ObjectPool()
    {
    }

    /// <summary>唯一のコンポーネントを管理します。</summary>
    public static ObjectPool GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Built by the static initializer, so every caller of GetInstance shares this one component on
    /// a GameObject named ObjectPool.
    /// </summary>
    private static ObjectPool instance = new GameObject("ObjectPool").AddComponent("ObjectPool") as ObjectPool;

    /// <summary>
    /// グラフィックスをプールの数だけ作成します。
    /// </summary>
    /// <param name="count">プールの数</param>
    /// <param name="objectName">生成する prefab 上のグラフィックスオブジェクトの名前（グラフィックスは全て同じ物になる）</param>
    /// <returns>成否（ true は成功、 false は失敗）</returns>
    public bool CreateGraphicsPool(int count, string objectName = "dummy")
    {
        // Runs even when the prefab lookup then fails, so a false return leaves no pool at all.
        this.DeleteGraphicsPool();
        GameObject prefab = pdb.GetImage(objectName);
        if (prefab != null)
        {
            this.f_graphics = new GameObject[count];

            // With a count of 0 the array is empty, the call returns true and GetGraphics returns
            // null.
            for (int i = 0; i < count; i++)
            {
                this.f_graphics[i] = GameObject.Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
                this.f_graphics[i].transform.parent = transform;
                this.f_graphics[i].SetActive(false);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// グラフィックスのプールを削除します。
    /// </summary>
    private void DeleteGraphicsPool()
    {
        if (this.f_graphics != null)
        {
            for (int i = 0; i < this.f_graphics.Length; i++)
            {
                GameObject.Destroy(this.f_graphics[i]);
                this.f_graphics[i] = null;
            }
            this.f_graphics = null;
        }
    }

    /// <summary>
    /// 未使用のグラフィックスを取得します。
    /// </summary>
    /// <returns>グラフィックスの GameObject （グラフィックスは GameObject ごと使用することになります）</returns>
    public GameObject GetGraphics()
    {
        if (this.f_graphics != null)
        {
            for (int i = 0; i < this.f_graphics.Length; i++)
            {
                // The entry is not activated here, so two calls in a row return the same object
                // unless the caller activates the first one.
                if (this.f_graphics[i].activeSelf == false)
                {
                    return this.f_graphics[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 使用したグラフィックスをプールへ戻します。
    /// </summary>
    /// <param name="gameObject">戻すグラフィックスの GameObject</param>
    public void ResetGraphics(GameObject gameObject)
    {
        if (this.f_graphics != null)
        {
            for (int i = 0; i < this.f_graphics.Length; i++)
            {
                // Objects that are not in the pool are ignored; a pooled one gets the pool as
                // parent, layer 8 and the inactive state again.
                if (this.f_graphics[i] == gameObject)
                {
                    this.f_graphics[i].transform.parent = transform;
                    this.f_graphics[i].layer = 8;
                    this.f_graphics[i].SetActive(false);
                }
            }
        }
    }

}
