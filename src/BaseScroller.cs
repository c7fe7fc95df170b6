/*
 * Base for scrollers that keep a linked list of scroll objects and move them each frame under a
 * Map controller. Subclasses build, chain and trim scrollers through the abstract members. The
 * shared GetTranslateDeleteCount moves every object along local z at the controller's loop speed
 * and reports how many have passed the cutoff, and DeleteGimmickAll forwards to each object.
 */
using UnityEngine;

using System.Collections.Generic;


public abstract class BaseScroller : Task
{
	/// <summary>スクロールオブジェクトリスト</summary>
	protected LinkedList<ScrollObject> f_scrollObjectList;
	/// <summary>
	/// Source of the loop speed used when moving objects.
	/// </summary>
	protected Map f_controller;
	// ===============================================================

	public abstract void Initialize( float radius );
	public abstract void CreateFirstScroller( );
	public abstract bool UpdateScroll( bool change, BaseScroller nextScroller );

	public abstract Map.LoopTypeLabel GetLoopType();
	/// <summary>
	/// 次のスクローラをセット
	/// 最初のスクローラで使用
	/// </summary>
	public abstract void SetFirstScroller( BaseScroller scroller );
	public abstract void SetNextScroller( BaseScroller scroller );
	public abstract void PriSetScroller ();
	public abstract void StartScroller( ScrollObject tailScrollerObject );
	public abstract void AddScrollObject( int createCount );
	public abstract void DeleteFirstScrollObject();


	/// <summary> scrollObjectCountの取得 </summary>
	public abstract int GetScrollObjectCount();


	/// <summary> マップオブジェクトの表示数（カウント）</summary>
	protected int f_mapObjectCount	= ConstParams.SCROLL_OBJECT_MAX;
	public int f_strateBlockCreateCount = ConstParams.SCROLL_OBJECT_MAX;
	public abstract int GetDeleteCount();
	/// <summary>
	/// ギミックをすべて削除
	/// </summary>
	public void DeleteGimmickAll ()
	{
		Debug.Log("DeleteGimmickAll = "+this.name);
		foreach (ScrollObject element in f_scrollObjectList)
		{			
			element.DeleteGimmickAll();
		}
	}
	/// <summary>
	/// Moves every object by loop speed times frame time along +z, then counts those beyond z 60.
	/// For example, speed 30 at deltaTime 0.02 adds 0.6, so an object at 59.5 reaches 60.1 and is
	/// counted. Objects are only moved here, not removed.
	/// </summary>
	public int GetTranslateDeleteCount ()
	{
		int	deleteCount	= 0;
		Vector3 v = Vector3.zero;
		foreach (ScrollObject element in f_scrollObjectList)
		{			
			v = element.transform.localPosition;
			v.z += f_controller.GetLoopSpeed() * Time.deltaTime;
			element.transform.localPosition = v;
			if (element.transform.localPosition.z > 60)
			{
				deleteCount = deleteCount + 1;
			}
		}

		return deleteCount;
	}
}
