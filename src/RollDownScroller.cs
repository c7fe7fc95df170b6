/*
 * Arranges map blocks on a circle of the given radius and turns them each frame so the track rolls
 * downward, adding distance to the score while in game. Initialize must run before any block is
 * placed, since every angle comes from f_circleLength. Each new block sits one angular slot behind
 * the list's tail, where a slot is (size + f_sizeBias) / circumference × 360 degrees. UpdateScroll
 * turns every block through GetDeleteCount, drops the counted number from the list's front, and
 * refills either this ring or, during a change, the next scroller that SetNextScroller hangs after
 * the tail inside a wrapper block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//0:00~
public class RollDownScroller : BaseScroller
{
    public RollDownScroller()
    {
    }

    public override void OnAwake()
    {
        base.OnAwake();
        // Ordered from the oldest block at First to the newest at Last: deletion always takes
        // First and additions append to Last.
        f_scrollObjectList = new LinkedList<ScrollObject>();
        this.transform.localPosition = Vector3.zero;
    }

    public override void Initialize(float radius)
    {
        f_controller = transform.parent.GetComponent<Map>();
        f_circleRadius = radius;
        // The circumference turns lengths into degrees everywhere: with radius 10 it is about
        // 62.83, so a block of size 5 spans (5 - 0.01) / 62.83 × 360 ≈ 28.6 degrees.
        f_circleLength = f_circleRadius * 2 * Mathf.PI;
        f_circleMinusRadius = -f_circleRadius;
    }



    public override void CreateFirstScroller()
    {
        ScrollObject mapObject = f_controller.CreateNextBlock(false);
        mapObject.transform.parent = this.transform;
        mapObject.transform.localPosition = Vector3.zero;
        mapObject.SetRootLocalPosition(new Vector3(0, f_circleRadius, 0));
        // The first block starts 20 degrees past its own slot angle, and the loop below counts
        // down from this value.
        mapObject.transform.localRotation = Quaternion.Euler((mapObject.GetObjectSize() + f_sizeBias) / f_circleLength * 360 + 20f ,0,0);

        ScrollObject lastObject = mapObject;
        f_scrollObjectList.AddLast(lastObject);

        for (int i = 1;i < f_mapObjectCount; i++) {
            mapObject = f_controller.CreateNextBlock(false);
            mapObject.transform.parent = this.transform;
            f_scrollObjectList.AddLast(mapObject);
            mapObject.transform.localPosition = new Vector3(0, f_circleMinusRadius, 0);
            mapObject.SetRootLocalPosition(new Vector3(0, f_circleRadius, 0));
            // Each later block is rotated one slot less than the previous one, using the previous
            // block's size, so the blocks line up back to back behind the first.
            mapObject.transform.localRotation = Quaternion.Euler(lastObject.transform.localRotation.eulerAngles.x - (lastObject.GetObjectSize() + f_sizeBias) / f_circleLength * 360,0,0);
            lastObject = mapObject;
        }
    }

    public override Map.LoopTypeLabel GetLoopType()
    {
        return Map.LoopTypeLabel.AngleDown;
    }

    public override bool UpdateScroll(bool change, BaseScroller nextScroller)
    {
        int deleteCount = 0;
        float chageangle = 0f;
        bool chageFlag = false;
        ScrollObject deleteGimmick = null;
        ScrollObject deleteObject = null;
        ScrollObject lastScrollObject = null;

        // 点数
        if (f_controller.GetLoopState() == Map.LoopState.InGame)
        {
            // Distance is credited in world units (speed × frame time) only in the InGame state,
            // but the blocks still turn in every state.
            f_controller.AddTotalDistance( f_controller.GetLoopSpeed() * Time.deltaTime );
        }

        // Must run before the change test below, because it advances every block's angle for this
        // frame.
        deleteCount = GetDeleteCount();

        if (change == true)
        {
            lastScrollObject = f_scrollObjectList.Last.Value;
            // A change is reported once the tail block has turned to within one slot of zero, that
            // is, its angle lies between 0 and the slot angle; with a 28.6 degree slot that is 0
            // to 28.6.
            chageangle = (lastScrollObject.GetObjectSize() + f_sizeBias) * 360 / f_circleLength;
            if (lastScrollObject.transform.localRotation.eulerAngles.x <= chageangle)
            {
                if (lastScrollObject.transform.localRotation.eulerAngles.x >= 0)
                {
                    chageFlag = true;
                }
            }
        }

        if (nextScroller == null)
        {
            // scrollerがない場合は不足していれば1個追加
            int addCount = f_mapObjectCount - f_scrollObjectList.Count;
            for (int i = 0;i < addCount; i++)
            {
                AddScrollObject(1);
                break;
            }
        }

        // Removes as many blocks from the list's front as GetDeleteCount counted, whatever
        // positions the counted blocks held.
        for (int i = 0;i < deleteCount; i++) {

            deleteObject = f_scrollObjectList.First.Value;
            f_scrollObjectList.RemoveFirst();

            // 障害物も削除
            deleteObject.DeleteGimmickAll();

            // A "firstScroller" wrapper holds another scroller as a child (see SetFirstScroller),
            // whose gimmicks are cleared here before the wrapper is destroyed; only children named
            // "translateScroller" or "rollUpScroller" are handled.
            if (deleteObject.gameObject.name == "firstScroller")
            {
                foreach (Transform child in deleteObject.gameObject.transform)
                {
                    switch (child.gameObject.name)
                    {
                    case "translateScroller":
                        TranslateScroller trans = child.gameObject.GetComponent<TranslateScroller>();
                        trans.DeleteGimmickAll();
                        break;

                    case "rollUpScroller":
                        RollUpScroller rollUp = child.gameObject.GetComponent<RollUpScroller>();
                        rollUp.DeleteGimmickAll();
                        break;
                    }
                }

            }
            Destroy(deleteObject.gameObject);

            // Outside a change each removed block is replaced here, which keeps the count steady;
            // during a change the replacement goes to nextScroller, so this ring shrinks as it
            // hands over.
            if (change == false)
            {
                AddScrollObject(1);
            }
            else
            {
                if (nextScroller != null)
                {
                    nextScroller.AddScrollObject(1);
                }
            }
        }

        return chageFlag;
    }

    public override void SetNextScroller(BaseScroller scroller)
    {
        // Needs at least one block in the list, since Last is read without a check.
        ScrollObject lastScroller = f_scrollObjectList.Last.Value;

        // The wrapper starts at the tail's position and is rotated one slot beyond it, so the next
        // scroller continues the ring where this one ends; added as a ScrollObject, it turns and
        // is deleted like any block.
        GameObject nextSrollManager = new GameObject("chageNextscrollManager");
        nextSrollManager.transform.parent = this.transform;
        nextSrollManager.transform.localPosition = lastScroller.transform.localPosition;

        scroller.transform.parent = nextSrollManager.transform;
        // PriSetScroller seeds the next scroller with its own blocks before its z offset is
        // cleared.
        scroller.PriSetScroller();
        Vector3 pos = scroller.transform.localPosition;
        pos.z = 0;
        scroller.transform.localPosition = pos;

        nextSrollManager.transform.localRotation = Quaternion.Euler(lastScroller.transform.localRotation.eulerAngles.x - (lastScroller.GetObjectSize() + f_sizeBias) / f_circleLength * 360,0,0);
        f_scrollObjectList.AddLast(nextSrollManager.AddComponent<ScrollObject>());
    }

    public override void SetFirstScroller(BaseScroller scroller)
    {
        GameObject firstSrollManager = new GameObject("firstScroller");
        firstSrollManager.transform.parent = this.transform;
        // Added at the front, so this wrapper, which holds the previous scroller, is the first
        // entry deleted.
        firstSrollManager.transform.localPosition = new Vector3(0,f_circleMinusRadius,0);

        scroller.transform.parent = firstSrollManager.transform;
        f_scrollObjectList.AddFirst(firstSrollManager.AddComponent<ScrollObject>());
    }

    // ScrollerにScrollObjectを追加
    public override void PriSetScroller()
    {
        // The seed block starts at angle zero, and CreateScroller chains further blocks from it.
        ScrollObject mapObject = f_controller.CreateNextBlock(true);
        mapObject.transform.parent = this.transform;
        mapObject.transform.localPosition = new Vector3(0, f_circleMinusRadius, 0);
        mapObject.SetRootLocalPosition(new Vector3(0, f_circleRadius, 0));
        mapObject.transform.localRotation = Quaternion.Euler(0, 0, 0);

        StartScroller(mapObject);
    }

    // ScrollerにScrollObjectを追加
    public override void StartScroller(ScrollObject tailScrollerObject)
    {
        StartCoroutine (CreateScroller(tailScrollerObject));
    }
    public IEnumerator CreateScroller(ScrollObject tailScrollerObject)
    {
        ScrollObject lastObject = tailScrollerObject;
        f_scrollObjectList.AddLast(lastObject);

        // With max at 2 the loop runs once, adding a single block after the seed, with a frame's
        // pause from the yield.
        int max = 2;
        for (int i = 1;i < max; i++) {
            ScrollObject mapObject = f_controller.CreateNextBlock(true);
            mapObject.transform.parent = this.transform;
            f_scrollObjectList.AddLast(mapObject);
            mapObject.transform.localPosition = new Vector3(0, f_circleMinusRadius, 0);
            mapObject.SetRootLocalPosition(new Vector3(0, f_circleRadius, 0));
            mapObject.transform.localRotation = Quaternion.Euler(lastObject.transform.localRotation.eulerAngles.x - (lastObject.GetObjectSize() + f_sizeBias) / f_circleLength * 360,0,0);
            lastObject = mapObject;
            yield return null;
        }

        yield return null;
    }

    // ScrollObjectの追加
    public override void AddScrollObject(int createCount)
    {
        ScrollObject mapObject = null;
        ScrollObject lastObject = null;
        for (int i = 0;i < createCount; i++) {
            mapObject = f_controller.CreateNextBlock(true);
            mapObject.transform.parent = this.transform;

            // With an empty list the new block only gets its own slot angle, without the 20 degree
            // offset that CreateFirstScroller uses, and its positions are left as created.
            if( f_scrollObjectList.Last != null ){
                lastObject = f_scrollObjectList.Last.Value;

                mapObject.transform.localPosition = new Vector3(0, f_circleMinusRadius, 0);
                mapObject.transform.localRotation = Quaternion.Euler(lastObject.transform.localRotation.eulerAngles.x - (lastObject.GetObjectSize() + f_sizeBias) * 360f/ f_circleLength,0,0);
                mapObject.SetRootLocalPosition(new Vector3(0, f_circleRadius, 0));
            }else{
                mapObject.transform.localRotation = Quaternion.Euler((mapObject.GetObjectSize() + f_sizeBias) * 360f / f_circleLength,0,0);
            }

            f_scrollObjectList.AddLast(mapObject);
        }
    }

    // ScrollObjectの削除
    public override void DeleteFirstScrollObject()
    {
        ScrollObject firstObject = null;

        // Throws when the list is empty, as First is null then.
        firstObject = f_scrollObjectList.First.Value;
        f_scrollObjectList.RemoveFirst();

        firstObject.DeleteGimmickAll();
        Destroy(firstObject.gameObject);
    }

    // ScrollObjectの数を取得
    public override int GetScrollObjectCount()
    {
        return f_scrollObjectList.Count;
    }

    // 削除するScrollObject数を算出
    public override int GetDeleteCount()
    {
        int delCount = 0;
        float posZ = 0;

        foreach (ScrollObject scrollObject in f_scrollObjectList) {
            // Converts this frame's travel into degrees and turns the block back by that much:
            // speed 10 at 0.02 s is 0.2 units, about 1.15 degrees on a 62.83 circumference. The
            // block counts for deletion while the returned value lies strictly between 30 and 270.
            posZ = scrollObject.AddAngle( - f_controller.GetLoopSpeed() * Time.deltaTime * 360/ f_circleLength );
            if (posZ > 30 && posZ < 270) {
                delCount++;
            }
        }

        return delCount;
    }

    private float f_circleRadius;
    private float f_circleLength;
    private float f_circleMinusRadius;
    /// <summary>
    /// Makes every slot 0.01 units shorter than its block, so neighbouring blocks are placed
    /// slightly closer than their sizes.
    /// </summary>
    private float f_sizeBias = -0.01f;
}
