/*
 * Mirrors the downward ring: blocks sit at +radius with their roots at -radius and are turned
 * forward each frame, so the track rolls upward while distance is scored in game. Initialize must
 * run first, because all angles come from f_circleLength. Each block lies one slot, (size +
 * f_sizeBias) / circumference × 360 degrees, ahead of the list's tail. UpdateScroll advances every
 * block through GetDeleteCount, removes the counted number from the front, and refills either this
 * ring or, during a change, the next scroller that SetNextScroller attaches after the tail inside
 * a wrapper block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//-90~0:00
public class RollUpScroller : BaseScroller
{
    public RollUpScroller()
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
        // With radius 8 the circumference is about 50.27, so a block of size 4 spans (4 - 0.01) /
        // 50.27 × 360 ≈ 28.6 degrees.
        f_circleLength = f_circleRadius * 2 * Mathf.PI;
        f_circleMinusRadius = -f_circleRadius;
    }

    public override void CreateFirstScroller()
    {
        ScrollObject mapObject = f_controller.CreateNextBlock(false);
        mapObject.transform.parent = this.transform;
        mapObject.transform.localPosition = new Vector3(0, f_circleRadius, 0);
        mapObject.SetRootLocalPosition(new Vector3(0, f_circleMinusRadius, 0));
        // The first block begins 20 degrees short of its own slot angle, and the loop below counts
        // up from this value.
        mapObject.transform.localRotation = Quaternion.Euler((mapObject.GetObjectSize() + f_sizeBias) / f_circleLength * 360 - 20f,0,0);

        ScrollObject lastObject = mapObject;
        f_scrollObjectList.AddLast(lastObject);

        for (int i = 1;i < f_mapObjectCount; i++) {
            mapObject = f_controller.CreateNextBlock(false);
            mapObject.transform.parent = this.transform;
            f_scrollObjectList.AddLast(mapObject);
            mapObject.transform.localPosition = new Vector3(0, f_circleRadius, 0);
            mapObject.SetRootLocalPosition(new Vector3(0, f_circleMinusRadius, 0));
            // Each later block is rotated one slot more than the previous one, based on the
            // previous block's size, so the blocks line up back to back.
            mapObject.transform.localRotation = Quaternion.Euler(lastObject.transform.localRotation.eulerAngles.x + (lastObject.GetObjectSize() + f_sizeBias) / f_circleLength * 360,0,0);
            lastObject = mapObject;
        }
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
            // Distance is credited only in the InGame state, but the blocks still turn in every
            // state.
            f_controller.AddTotalDistance( f_controller.GetLoopSpeed() * Time.deltaTime );
        }

        // Must run before the change test, because it advances every block's angle for this frame.
        deleteCount = GetDeleteCount();

        if (change == true)
        {
            lastScrollObject = f_scrollObjectList.Last.Value;
            chageangle = (lastScrollObject.GetObjectSize() + f_sizeBias) * 360 / f_circleLength;
            // A change is reported once the tail block lies within one slot below 360; with a 28.6
            // degree slot that is 331.4 to 360.
            if (lastScrollObject.transform.localRotation.eulerAngles.x >= 360 - chageangle)
            {
                if (lastScrollObject.transform.localRotation.eulerAngles.x <= 360)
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

        // Removes as many blocks from the front as GetDeleteCount counted, whatever positions the
        // counted blocks held.
        for (int i = 0;i < deleteCount; i++) {

            deleteObject = f_scrollObjectList.First.Value;
            f_scrollObjectList.RemoveFirst();

            // 障害物も削除
            deleteObject.DeleteGimmickAll();

            // Clears the gimmicks of a wrapped child scroller before the wrapper goes; only
            // children named "translateScroller" or "rollDownScroller" are handled.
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

                    case "rollDownScroller":
                        RollDownScroller rollUp = child.gameObject.GetComponent<RollDownScroller>();
                        rollUp.DeleteGimmickAll();
                        break;
                    }
                }
            }

            Destroy(deleteObject.gameObject);

            // Outside a change each removed block is replaced here; during a change the
            // replacement goes to nextScroller, so this ring drains as it hands over.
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

    public override Map.LoopTypeLabel GetLoopType()
    {
        return Map.LoopTypeLabel.AngleUp;
    }

    public override void SetFirstScroller(BaseScroller scroller)
    {
        GameObject firstSrollManager = new GameObject("firstScroller");
        firstSrollManager.transform.parent = this.transform;
        // Placed at +radius like the blocks and added at the front, so the wrapper holding the
        // previous scroller is deleted first.
        firstSrollManager.transform.localPosition = new Vector3(0,f_circleRadius,0);

        scroller.transform.parent = firstSrollManager.transform;

        f_scrollObjectList.AddFirst(firstSrollManager.AddComponent<ScrollObject>());
    }

    public override void SetNextScroller(BaseScroller scroller)
    {
        // Needs at least one block in the list, since Last is read without a check.
        ScrollObject lastScroller = f_scrollObjectList.Last.Value;

        GameObject nextSrollManager = new GameObject("chageNextscrollManager");
        nextSrollManager.transform.parent = this.transform;
        // The wrapper starts at the tail's position and is later rotated one slot beyond it, so
        // the next scroller continues where this ring ends.
        nextSrollManager.transform.localPosition = lastScroller.transform.localPosition;

        scroller.transform.parent = nextSrollManager.transform;

        // Seeds the next scroller with its own blocks before its z offset is cleared.
        scroller.PriSetScroller();
        Vector3 pos = scroller.transform.localPosition;
        pos.z = 0;
        scroller.transform.localPosition = pos;

        nextSrollManager.transform.localRotation = Quaternion.Euler(lastScroller.transform.localRotation.eulerAngles.x + (lastScroller.GetObjectSize() + f_sizeBias) / f_circleLength * 360,0,0);
        // Added as a ScrollObject, the wrapper turns with the ring and is removed by the same
        // deletion test.
        f_scrollObjectList.AddLast(nextSrollManager.AddComponent<ScrollObject>());
    }

    // ScrollerにScrollObjectを追加
    public override void PriSetScroller()
    {
        // The seed block starts at angle zero, and CreateScroller chains from it.
        ScrollObject mapObject = f_controller.CreateNextBlock(true);
        mapObject.transform.parent = this.transform;
        mapObject.transform.localPosition = new Vector3(0, f_circleRadius, 0);
        mapObject.SetRootLocalPosition(new Vector3(0, f_circleMinusRadius, 0));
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
            mapObject.transform.localPosition = new Vector3(0, f_circleRadius, 0);
            mapObject.SetRootLocalPosition(new Vector3(0, f_circleMinusRadius, 0));
            mapObject.transform.localRotation = Quaternion.Euler(lastObject.transform.localRotation.eulerAngles.x + (lastObject.GetObjectSize() + f_sizeBias) / f_circleLength * 360,0,0);
            yield return null;
            lastObject = mapObject;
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

            // With an empty list the new block only gets its own slot angle, without the -20
            // degree offset of CreateFirstScroller, and its positions are left as created.
            if( f_scrollObjectList.Last != null ){
                lastObject = f_scrollObjectList.Last.Value;

                mapObject.SetRootLocalPosition(new Vector3(0, f_circleMinusRadius, 0));
                mapObject.transform.localPosition = new Vector3(0, f_circleRadius, 0);
                mapObject.transform.localRotation = Quaternion.Euler(lastObject.transform.localRotation.eulerAngles.x + (lastObject.GetObjectSize() + f_sizeBias) * 360/ f_circleLength,0,0);
            }else{
                mapObject.transform.localRotation = Quaternion.Euler((mapObject.GetObjectSize() + f_sizeBias) * 360 / f_circleLength,0,0);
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
            // Turns each block forward by this frame's travel in degrees, which is speed × frame
            // time × 360 / circumference. The block counts for deletion while the returned value
            // lies strictly between 90 and 330.
            posZ = scrollObject.AddAngle( f_controller.GetLoopSpeed() * Time.deltaTime * 360/ f_circleLength );

            if (posZ > 90 && posZ < 330) {
                delCount++;
            }
        }
        return delCount;
    }
    private float f_circleRadius;
    private float f_circleLength;
    private float f_circleMinusRadius;
    private int f_num;
    /// <summary>
    /// Makes every slot 0.01 units shorter than its block, so neighbours sit slightly closer than
    /// their sizes.
    /// </summary>
    private float f_sizeBias = -0.01f;
}
