/*
 * Scrolls a chain of map blocks in a straight line along z. Blocks sit in f_scrollObjectList
 * ordered front to tail, each placed behind the previous one by that block's GetObjectSize. Every
 * UpdateScroll moves all blocks toward +z by the Map controller's loop speed times the frame time,
 * removes from the front those past the threshold of 60 and refills at the tail, or gives the
 * refill to the next scroller while changing. Initialize must run first to fetch the controller;
 * SetFirstScroller and SetNextScroller wrap neighbouring scrollers in plain blocks so they travel
 * in the same chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TranslateScroller : BaseScroller
{
	private float f_thresholdSize = 60.0f;

	public TranslateScroller()
	{
	}
	
	public override void OnAwake()
	{
		base.OnAwake();

		f_scrollObjectList = new LinkedList<ScrollObject>();
		transform.localPosition = Vector3.zero;
		// Kept disabled until CreateScroller has built its opening blocks and turns it back on.
		enabled = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="radius">Radius.</param>
    public override void Initialize(float radius)
    {
		// The Map on the parent supplies block creation, loop speed and distance for every other
		// method.
		f_controller = transform.parent.GetComponent<Map>();
	}

	/// <summary>
	/// 最初のブロックを生成する
	/// </summary>
    public override void CreateFirstScroller()
    {
		ScrollObject originalModel = f_controller.CreateNextBlock(false);
		originalModel.transform.parent = transform;
		// The first block starts at the threshold z of 60 and the rest follow behind, so with
		// blocks of size 7.6 they land at 60, 52.4, 44.8 and so on until f_mapObjectCount exist.
		// Being exactly at the threshold, the front block counts for deletion once it moves
		// forward at all.
		originalModel.transform.localPosition = new Vector3(0.0f,0.0f,GetThresholdSize());
		
		ScrollObject lastObject = originalModel;
		f_scrollObjectList.AddLast(lastObject);

		//最初は一定数ブロックを生成する
		for(int iRow=1;iRow <  f_mapObjectCount;iRow++)
		{
			//ブロックを生成したら一つ後ろにずらす
			originalModel = f_controller.CreateNextBlock(false);
			originalModel.transform.parent = transform;
			f_scrollObjectList.AddLast( originalModel );
			originalModel.transform.localPosition = new Vector3(0.0f, 0.0f ,lastObject.transform.localPosition.z - lastObject.GetObjectSize() );
			lastObject = originalModel;
		}
		f_strateBlockCreateCount = 10;
	}
	
	public override bool UpdateScroll(bool change , BaseScroller nextScroller)
	{
		bool result = false;
		int deleteCount = 0;
		ScrollObject lastObject = null;
		ScrollObject removeObject = null;
		
		//スクロールしてる間は座標を増やす
		if(f_controller.GetLoopState() == Map.LoopState.InGame) {
			// Distance only accumulates in game, yet GetDeleteCount below moves the blocks in
			// every state, so it must run once per frame before the removal loop.
			f_controller.AddTotalDistance(f_controller.GetLoopSpeed() * Time.deltaTime);
		}

		//削除するブロック数を引き出しておく
		deleteCount = GetDeleteCount();

		if(nextScroller == null) {
			//生成するブロック数を計算する
			int createObjectCount = f_mapObjectCount - f_scrollObjectList.Count;
			// With no next scroller the list is topped up toward f_mapObjectCount, but the break
			// limits this to one new block per call.
			for (int index = 0; index < createObjectCount; index++) {
				AddScrollObject(1);
				break;
			}
		}
		
		if(change) {
			//変更の時は最後のブロックの座標が0以上なら変更判定
			lastObject = f_scrollObjectList.Last.Value;
			Vector3 dele = lastObject.transform.localPosition;
			if(dele.z >= 0.0f){
				return true;
			}
		}
		
		for (int index = 0; index < deleteCount; index++) {
			//最初のブロックを削除
			removeObject = f_scrollObjectList.First.Value;
			f_scrollObjectList.RemoveFirst();
			removeObject.DeleteGimmickAll();
			// A wrapper made by SetFirstScroller holds the previous scroller, whose roll-up or
			// roll-down child has its gimmicks cleared before the wrapper is destroyed.
			if(removeObject.gameObject.name == "firstScroller") {
				foreach(Transform child in removeObject.gameObject.transform){
					switch(child.gameObject.name) {
					case "rollUpScroller":
						RollUpScroller rollUpObj = child.gameObject.GetComponent<RollUpScroller>();
						rollUpObj.DeleteGimmickAll();
						break;
					case "rollDownScroller":
						RollDownScroller rollDownObj = child.gameObject.GetComponent<RollDownScroller>();
						rollDownObj.DeleteGimmickAll();
						break;
					}
				}
			}
			Destroy(removeObject.gameObject);
			
			// Each removed block is replaced one for one, here or, while changing, at the tail of
			// the next scroller; with no next scroller nothing is added in that case.
			if(!change) {
				//常にブロックは削除した数分生成する
				AddScrollObject(1);
			} else {
				//次のスクロールで生成する
				if(nextScroller != null) {
					nextScroller.AddScrollObject(1);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// ループクラスを取得する
	/// </summary>
	/// <returns>The loop type.</returns>
	public override Map.LoopTypeLabel GetLoopType()
	{
		return Map.LoopTypeLabel.Position;
	}

	/// <summary>
	/// 回転が混ざる前の先頭に入れる事でｚ軸を０にしておく
	/// </summary>
	/// <param name="scroller">Scroller.</param>
	public override void SetFirstScroller(BaseScroller scroller)
	{
		// The previous scroller is moved under a new block at local zero at the front of the list,
		// so it scrolls away with the chain and is deleted like any block.
		GameObject firstScroller = new GameObject("firstScroller");
		firstScroller.transform.parent = transform;
		firstScroller.transform.localPosition = Vector3.zero;
		scroller.transform.parent = firstScroller.transform;
		f_scrollObjectList.AddFirst(firstScroller.AddComponent<ScrollObject>());
	}

	/// <summary>
	/// 次に混ぜるスクロールをセットする
	/// </summary>
	/// <param name="scroller">Scroller.</param>
	public override void SetNextScroller(BaseScroller scroller)
	{
		// The incoming scroller is wrapped in a block one size behind the current tail and builds
		// its opening blocks through PriSetScroller; the list must not be empty, since Last is
		// read.
		GameObject scrollObj = new GameObject("chageNextscrollManager");
		scrollObj.transform.parent = transform;
		scroller.transform.parent = scrollObj.transform;
		scroller.PriSetScroller();
		
		ScrollObject beScrollObj = scrollObj.AddComponent<ScrollObject>();
		ScrollObject lastObject = f_scrollObjectList.Last.Value;
		beScrollObj.transform.localRotation = Quaternion.identity;
		beScrollObj.transform.localPosition = new Vector3(0.0f, 0.0f, lastObject.transform.localPosition.z - lastObject.GetObjectSize());
		f_scrollObjectList.AddLast(beScrollObj);
	}

	/// <summary>
	/// 最初のスクロールオブジェクトを作って開始するまで待つ
	/// </summary>
	public override void PriSetScroller()
	{
		// Builds one block at local zero and hands it to StartScroller, which lists it and adds
		// one more behind it.
		ScrollObject originalModel = f_controller.CreateNextBlock(true);
		originalModel.transform.parent = transform;
		originalModel.transform.localPosition = Vector3.zero;
		
		StartScroller(originalModel);
		f_strateBlockCreateCount = 0;
	}

	/// <summary>
	/// 2個生成して開始する
	/// </summary>
	/// <param name="tailScrollerObject">Tail scroller object.</param>
	public override void StartScroller(ScrollObject tailScrollerObject)
	{
		StartCoroutine(CreateScroller(tailScrollerObject));
	}

	/// <summary>
	/// 最初のブロック
	/// </summary>
	/// <returns>The scroller.</returns>
	/// <param name="tailScrollerObject">Tail scroller object.</param>
	public IEnumerator CreateScroller(ScrollObject tailScrollerObject)
	{
		//前の「tailScrollerObject」の後ろに生成する
		ScrollObject lastObject = tailScrollerObject;
		// The loop runs once, for index 1, so the scroller starts with two blocks, the given tail
		// and one behind it, yielding a frame before enabling the scroller.
		f_scrollObjectList.AddLast(lastObject);
		
		//最初は2ブロックだけ生成する
		for(int index=1;index < 2;index ++)
		{
			ScrollObject originalModel = f_controller.CreateNextBlock(true);
			originalModel.transform.parent = transform;
			//生成したらリストに入れる
			f_scrollObjectList.AddLast(originalModel);
			
			//「tailScrollerObject」の後ろにブロックを生成していく
			originalModel.transform.localPosition = new Vector3(0.0f, 0.0f ,lastObject.transform.localPosition.z - lastObject.GetObjectSize() );
			originalModel.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
			
			lastObject = originalModel;
			
			yield return null;
		}

		enabled = true;
		
		yield return null;
	}

	/// <summary>
	/// 生成安全エリアを提供する
	/// </summary>
	/// <returns>The threshold size.</returns>
	public float GetThresholdSize()
	{
		return f_thresholdSize;
	}

	/// <summary>
	/// ブロックを生成する
	/// </summary>
	/// <param name="createCount">Create count.</param>
	public override void AddScrollObject(int createCount)
	{
		ScrollObject originalModel = null;
		ScrollObject lastObject = null;
		// Appends createCount blocks, each one size behind the current tail, or at zero when the
		// list is empty.
		for (int iAdd = 0; iAdd < createCount; iAdd++)
		{
			//新しくブロックを生成
			originalModel = f_controller.CreateNextBlock(true);
			originalModel.transform.parent = transform;
			if(f_scrollObjectList.Last != null) {
				lastObject = f_scrollObjectList.Last.Value;
				//最後のブロックの後ろに生成
				originalModel.transform.localPosition = new Vector3(0.0f, 0.0f ,lastObject.transform.localPosition.z - lastObject.GetObjectSize() );
			} else {
				originalModel.transform.localPosition = Vector3.zero;
			}
			originalModel.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);

			//リストに入れる
			f_scrollObjectList.AddLast(originalModel);
		}
	}

	/// <summary>
	///最初のブロックを削除
	/// </summary>
	public override void DeleteFirstScrollObject()
	{
		ScrollObject removeObject = null;
		// Expects at least one block in the list; its gimmicks and pooled models are released
		// before the object is destroyed.
		removeObject = f_scrollObjectList.First.Value;
		f_scrollObjectList.RemoveFirst();

		removeObject.DeleteGimmickAll();

		Destroy(removeObject.gameObject);
	}

	/// <summary>
	/// スクロールオブジェクト数を取得
	/// </summary>
	/// <returns>The scroll object count.</returns>
	public override int GetScrollObjectCount()
	{
		return f_scrollObjectList.Count;
	}

	/// <summary>
	/// 削除するオブジェクト数の取得
	/// </summary>
	/// <returns>The delete count.</returns>
	public override int GetDeleteCount()
	{
		int deleteCount = 0;
		Vector3 objectPos = Vector3.zero;

		// Moves each block by speed times frame time and counts those now beyond 60; for example,
		// speed 10 at 0.02 seconds a frame adds 0.2 to each z.
		foreach(ScrollObject tmpObject in f_scrollObjectList)
		{
			//移動後の停止位置を取得する
			objectPos = tmpObject.transform.localPosition;
			objectPos.z += f_controller.GetLoopSpeed() * Time.deltaTime;
			tmpObject.transform.localPosition = objectPos;

			//既定の座標まで動いたら削除判定
			if(tmpObject.transform.localPosition.z > GetThresholdSize())
			{
				deleteCount ++;
			}
		}

		return deleteCount;
	}
}
