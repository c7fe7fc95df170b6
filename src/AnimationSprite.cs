/*
 * Wraps an SsSprite animation held on a child object cloned from a prefab, and puts play, pause,
 * frame, speed, direction, flip, visibility and hit-test controls on top of Sprite3D.
 * PlayAnimation and ReplaceAnimation create or swap that child and set f_animation, and most other
 * methods do nothing or return a default until that has happened. Pausing comes by two paths:
 * Base's pause-group switch calls OnPause, and PauseAnimation sets f_animationPaused so that
 * leaving a pause group does not restart an animation paused on purpose. With PlayType.Frame and a
 * time scale of zero, OnUpdate steps frames itself. Point hits and the bounding box come from the
 * part named "hittest 1" in the current frame.
 */
using UnityEngine;

public class AnimationSprite : Sprite3D
{
    /// <summary>
    /// The SsSprite on the child clone; null until the first successful PlayAnimation.
    /// </summary>
    private SsSprite f_animation = null;
    /// <summary>
    /// Set by PauseAnimation and cleared when an animation is started; while it is set,
    /// OnPause(false) and frame stepping leave the animation alone.
    /// </summary>
    private bool f_animationPaused = false;
    public AnimationSprite()
    {
    }
	/// <summary>
	/// Prefers the cached component and falls back to a lookup on f_object, so it can return a
	/// sprite before f_animation is set; null when neither exists.
	/// </summary>
	public SsSprite  GetSprite()
	{
        if (f_animation != null)
        {
            return (f_animation);
        }
        else if (f_object != null)
        {
            return (f_object.GetComponent<SsSprite>());
        }
        return (null);
	}
    public override void OnAwake()
    {
        base.OnAwake();
        // The component is added by type name to this object itself, while the animation that
        // plays is the one on the child clone made in PlayAnimation.
        gameObject.AddComponent("SsSprite");
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        // In Frame mode with the time scale at zero, the frame is advanced here once per Update;
        // in TimeScale mode nothing extra happens. Base skips OnUpdate while the pause group is
        // paused, so this stepping stops then too.
        if (Time.timeScale == 0f && GetPlayType() == PlayType.Frame)
        {
            UpdateFrameAnimation();
        }
    }
    /// <summary>
    /// Base calls this only when the pause state changes. Resuming calls Play only if
    /// PauseAnimation has not been used since the last start, so an explicit pause outlasts the
    /// group pause.
    /// </summary>
    public override void OnPause(bool paused)
    {
        if (f_animation != null)
        {
            if (paused)
            {
                f_animation.Pause();
            }
            else if (f_animationPaused == false)
            {
                f_animation.Play();
            }
        }
    }
    /// <summary>
    /// Moves the frame by the speed on each call, wrapping for endless play and holding and pausing
    /// at the edge for a single play. RoundTrip takes the forward branch and ReverseRoundTrip the
    /// reverse one, with no turnaround here.
    /// </summary>
    private void UpdateFrameAnimation()
    {
        if (f_animation != null && f_animationPaused == false)
        {
            float animFrame = GetCurrentFrame();
            int direction = 1;

            if (GetAnimationPlayDirection() == PlayDirection.Reverse
               || GetAnimationPlayDirection() == PlayDirection.ReverseRoundTrip)
            {
                direction = -1;

                animFrame += 1f * GetAnimationSpeed() * direction;

                // Reverse example with start 0, end 10 and speed 1: frame 0.5 becomes -0.5, and
                // with play count 0 the overshoot of -0.5 is carried to 10 - 0.5 = 9.5.
                if (animFrame <= GetStartFrame())
                {
                    // Play count 0 means endless wrapping here. Counts above 1 get no special
                    // case, so the frame passes the start and SetCurrentFrame clamps it back.
                    if (GetAnimationPlayCount() == 0)
                    {
                        float overFrame = animFrame - GetStartFrame();
                        animFrame = GetEndFrame() + overFrame;
                    }
                    else if (GetAnimationPlayCount() == 1)
                    {
                        animFrame = GetStartFrame();
                        f_animation.Pause();
                    }
                }
            }
            else
            {
                animFrame += 1f * GetAnimationSpeed() * direction;

                // Forward example with start 0, end 10 and speed 1.5: frame 9 becomes 10.5. With
                // play count 0 the 0.5 overshoot wraps to 0.5; with play count 1 the frame holds
                // at 10 and the animation pauses.
                if (animFrame >= GetEndFrame())
                {
                    if (GetAnimationPlayCount() == 0)
                    {
                        float overFrame = animFrame - GetEndFrame();
                        animFrame = GetStartFrame() + overFrame;
                    }
                    else if (GetAnimationPlayCount() == 1)
                    {
                        animFrame = GetEndFrame();
                        f_animation.Pause();
                    }
                }
            }
            // SetCurrentFrame clamps to the start and end frames, so any overshoot that is left
            // ends up on an edge.
            SetCurrentFrame(animFrame);
        }
    }
	/// <summary>
	/// Maps each flip mode to the two flip flags; Rotate sets both, which turns the image by 180
	/// degrees. Without an animation the call is ignored.
	/// </summary>
	public override void SetFlipMode( Sprite.FlipMode flipMode )
	{
        if (f_animation != null)
        {
		    switch(flipMode)
		    {
		    case Sprite.FlipMode.None:
                f_animation.hFlip = false;
                f_animation.vFlip = false;
			    break;
		    case FlipMode.MirrorH:
                f_animation.hFlip = true;
                f_animation.vFlip = false;
			    break;
		    case FlipMode.MirrorV:
                f_animation.hFlip = false;
                f_animation.vFlip = true;
			    break;
		    case FlipMode.Rotate:
                f_animation.hFlip = true;
                f_animation.vFlip = true;
			    break;
		    }
        }
	}
	/// <summary>
	/// Inverse of SetFlipMode. The both-off and both-on cases are checked before the single flags,
	/// and with no animation the result is None.
	/// </summary>
	public override Sprite.FlipMode  GetFlipMode()
	{
        if (f_animation != null)
        {
		    if (f_animation.hFlip == false && f_animation.vFlip == false)
		    {
			    return Sprite.FlipMode.None;
		    }
		    if (f_animation.hFlip == true && f_animation.vFlip == true)
		    {
			    return Sprite.FlipMode.Rotate;
		    }
		    if (f_animation.hFlip == true)
		    {
			    return Sprite.FlipMode.MirrorH;
		    }
		    if (f_animation.vFlip == true)
		    {
			    return Sprite.FlipMode.MirrorV;
		    }
        }
		return Sprite.FlipMode.None;
	}
    /// <summary>
    /// Tracks each touch slot up to SystemWork.TOUCH_MAX using this sprite's own HitTestPoint. A
    /// touch is captured only if it begins inside. After that, moving out reports Out while
    /// f_touched stays set, so coming back reports Moved or Stationary again. An Ended or Canceled
    /// touch from the pointer is judged by its final position: inside gives Ended, outside gives
    /// Canceled, and the slot is released either way.
    /// </summary>
    protected override void UpdateTouchStatus()
    {
        if (f_touchEnabled == true)
        {
            for (int i = 0; i < SystemWork.TOUCH_MAX; i++)
            {
                switch (touchPointer.GetTouchStatus(i))
                {
                case Sprite.TouchStatus.None:
                    f_touchStatus[i] = Sprite.TouchStatus.None;
                    f_touched[i] = false;
                    break;
                case Sprite.TouchStatus.Began:
                    if (HitTestPoint(touchPointer.GetTouchPosition(i)))
                    {
                        f_touched[i] = true;
                        f_touchStatus[i] = Sprite.TouchStatus.Began;
                        OnTouchBegan(i);
                    }
                    break;
                case Sprite.TouchStatus.Moved:
                    if (f_touched[i] == true)
                    {
                        if (HitTestPoint(touchPointer.GetTouchPosition(i)))
                        {
                            f_touchStatus[i] = Sprite.TouchStatus.Moved;
                            OnTouchMoved(i);
                        }
                        else
                        {
                            f_touchStatus[i] = Sprite.TouchStatus.Out;
                            OnTouchOut(i);
                        }
                    }
                    break;
                case Sprite.TouchStatus.Stationary:
                    if (f_touched[i] == true)
                    {
                        if (HitTestPoint(touchPointer.GetTouchPosition(i)))
                        {
                            f_touchStatus[i] = Sprite.TouchStatus.Stationary;
                            OnTouchStationary(i);
                        }
                        else
                        {
                            f_touchStatus[i] = Sprite.TouchStatus.Out;
                            OnTouchOut(i);
                        }
                    }
                    break;
                case Sprite.TouchStatus.Ended:
                case Sprite.TouchStatus.Canceled:
                    if (f_touched[i] == true)
                    {
                        if (HitTestPoint(touchPointer.GetTouchPosition(i)))
                        {
                            f_touchStatus[i] = Sprite.TouchStatus.Ended;
                            OnTouchEnded(i);
                        }
                        else
                        {
                            f_touchStatus[i] = Sprite.TouchStatus.Canceled;
                            OnTouchCanceled(i);
                        }
                    }
                    f_touched[i] = false;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// TimeScale is the zero value, so f_playType starts in that mode.
    /// </summary>
    public enum PlayType
    {
        TimeScale = 0,
        Frame = 1,
    }
	/// <summary>
	/// Cast by value to and from SsAnimePlayDirection, so the order and numbers must stay in step
	/// with that type.
	/// </summary>
	public enum PlayDirection
	{
		Forward = 0,
		Reverse = 1,
		RoundTrip = 2,
		ReverseRoundTrip = 3,
	}
    /// <summary>
    /// Read by OnUpdate, through GetPlayType, to decide on manual frame stepping.
    /// </summary>
    private PlayType f_playType;
    /**
     * アニメーション再生
     * 
     * @param	animationName	再生するアニメーション名
     * @param	restart	最初からアニメーション再生するかどうか
     * @return	成功したらtrue
     ***************************************************************************/
	public bool PlayAnimation( string animationName, bool restart = false )
    {
        // A null name clears the current animation and counts as success.
        if (animationName == null)
        {
            if (f_animation != null)
            {
                f_animation.Animation = null;
            }
			return (true);
        }
        // An unknown name gives null here, which leads to the warning and a false return.
        GameObject prefab = pdb.GetAnimation(animationName);
        if (prefab != null)
        {
            if (f_animation == null)
            {
                // First use: the prefab is cloned as a child at local position zero on this
                // object's layer. Play-at-start is turned off so playback begins only through the
                // Play call below, and the bounding box is drawn only in debug mode.
                if (f_object == null)
                {
                    f_object = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
                    f_object.transform.parent = transform;
                    f_object.transform.localPosition = new Vector3(0, 0, 0);
                    f_object.layer = gameObject.layer;
                    f_animation = f_object.GetComponent("SsSprite") as SsSprite;
                    f_animation.DrawBoundingBox = SystemWork.DEBUG_MODE;
                    f_animation.DrawBoundingParts = true;
                    f_animation.PlayAtStart = false;
                    f_animation.AnimationFinished = AnimationCallback;
                }
            }
            else
            {
                // The debug-drawing and play-at-start settings of the old component are copied
                // onto the new clone, so they persist across animation changes.
                bool draw_bounding_box = f_animation.DrawBoundingBox;
                bool draw_bounding_parts = f_animation.DrawBoundingParts;
                bool play_at_start = f_animation.PlayAtStart;
                // With restart the existing child of the same animation is kept and only rewound;
                // otherwise it is destroyed and a fresh one is cloned from the prefab.
                if (restart == false || f_object.name != animationName)
                {
                    // Unity's Destroy takes effect at the end of the frame, so the old child is
                    // still present for the rest of this one.
                    Destroy(f_object);
                    f_object = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
                    f_object.transform.parent = transform;
                    f_object.transform.localPosition = new Vector3(0, 0, 0);
                    f_object.layer = gameObject.layer;
                }
                f_animation = f_object.GetComponent("SsSprite") as SsSprite;
                f_animation.DrawBoundingBox = draw_bounding_box;
                f_animation.DrawBoundingParts = draw_bounding_parts;
                f_animation.PlayAtStart = play_at_start;
                f_animation.AnimationFinished = AnimationCallback;
            }
            // The child takes the animation name, and the restart check above compares against it
            // to decide whether the child can be kept.
            f_object.name = animationName;
            f_animation.Play();
            f_animationPaused = false;
            if (restart == true)
            {
                // SetCurrentFrame clamps, so 0 lands on the start frame; with start frame 5 the
                // frame becomes 5.
                SetCurrentFrame(0f);
            }
            return (true);
        }
        else
        {
			Debug.LogWarning("Warning don't load prefab name:" + animationName);
        }

		return (false);
    }
    /**
     * AnimationComponentを再利用しないでアニメーションをセットする
     * クローン元になったアニメーションPrefabのPartの数が
     * 適応するアニメーションのPart数と同じじゃないと使用できない
     * 
     * @param	animationName	再生するアニメーション名
     * @param	restart	最初からアニメーション再生するかどうか
     * @return	成功したらtrue
     ***************************************************************************/
    public bool ReplaceAnimation(string animationName, bool restart = false)
    {
        // Without an existing sprite this defers to PlayAnimation.
        if (f_animation != null)
        {
            if (animationName == null)
            {
                f_animation.Animation = null;
                return (true);
            }

            // クローン元のAnimationを取得
            GameObject prefab   = pdb.GetAnimation(animationName);
            // A missing prefab is reported as in PlayAnimation.
            if (prefab == null)
            {
                Debug.LogWarning("Warning don't load prefab name:" + animationName);
                return (false);
            }
            // The prefab's SsSprite only lends its animation data here; no clone is made on this
            // path.
            SsSprite srcAnim    = prefab.GetComponent("SsSprite") as SsSprite;
            SsAnimation src     = srcAnim.Animation;

            if (src != null)
            {
                // 初回はゲームオブジェクトを生成するためにPlayAnimationを呼ぶ
                // 生成後は、AnimationComponentのReplaceAnimationを使用する
                if ((f_animation.Animation == null) || (src.PartList.Length != f_animation.Animation.PartList.Length))
                {
                    PlayAnimation(animationName, restart);
                }
                else
                {
                    // クローン元のアニメ情報をコピーして再生を開始する
                    f_animation.ReplaceAnimation(src);
                    f_animation.Play();
                    f_animationPaused = false;
                }
                if (restart == true)
                {
                    SetCurrentFrame(0f);
                }

                return (true);
            }
            else
            {
                Debug.LogWarning("Worning don't load animation name:" + animationName);
            }
        }
        else
        {
            return (PlayAnimation(animationName, restart));
        }
        return (false);
    }
    /**
     * 現在表示中のアニメーションを停止
     * 
     * @return	なし
     ***************************************************************************/
    public void StopAnimation()
    {
        // Nothing happens without an animation, including the renderer step below.
        if (f_animation != null)
        {
            f_animation.Animation = null;
            if (cv != null)
            {
                cv.renderer.enabled = false;
            }
        }
    }
    /**
     * アニメーション再生回数の指定
     * 
     * @param	playCount	再生回数
     ***************************************************************************/
	public void SetAnimationPlayCount(int playCount)
	{
        // UpdateFrameAnimation treats 0 as endless and 1 as a single play.
        if (f_animation != null)
        {
		    f_animation.PlayCount = playCount;
        }
	}
    /**
     * アニメーション再生回数の取得
     * 
     * @return	再生回数
     ***************************************************************************/
	public int GetAnimationPlayCount()
	{
        if (f_animation != null)
        {
		    return f_animation.PlayCount;
        }
		return (0);
	}
	public void SetAnimationSpeed(float playSpeed)
	{
        if (f_animation != null)
        {
		    f_animation.Speed = playSpeed;
        }
	}
	public float GetAnimationSpeed()
	{
        if (f_animation != null)
        {
		    return (f_animation.Speed);
        }
		return (0);
	}
	public void SetAnimationPlayDirection(PlayDirection playDirection)
	{
        if (f_animation != null)
        {
			// A plain numeric cast; see PlayDirection.
			f_animation.PlayDirection = (SsAnimePlayDirection) playDirection;
        }
	}
	public PlayDirection GetAnimationPlayDirection()
	{
        if (f_animation != null)
        {
			return (PlayDirection) f_animation.PlayDirection;
        }
		return (PlayDirection.Forward);
	}
    /**
     * アニメーション再生の一時停止
     * 
     * @return	なし
     ***************************************************************************/
    public void PauseAnimation()
    {
        // f_animationPaused is set even when there is no animation yet; the next PlayAnimation or
        // ReplaceAnimation clears it.
        if (f_animation != null)
        {
            f_animation.Pause();
        }
        f_animationPaused = true;
    }
    public enum HitTestLevel
    {
        BoundingBox,
        PartsAABB,
        Parts,
    }
    /**
     * アニメーションスプライトのヒットテスト（処理負荷順）
     * 1.AABB矩形(XY軸)
     * 2.Partsテクスチャ領域矩形(XY軸)
     * 3.Partsのテクスチャ領域のUVデータからピクセル調査
     * 
     * @param	ignoreZ	Z軸を無視するか
     * @return	ヒットしているかどうか
     ***************************************************************************/
	public bool HitTest(AnimationSprite other, bool ignoreZ = true, HitTestLevel level = HitTestLevel.PartsAABB)
	{
        // An unlisted level, or no animation on this sprite, gives false.
        if (f_animation != null)
        {
            switch (level)
            {
            case HitTestLevel.BoundingBox:
                return (f_animation.IntersectsByBounds(other.GetSprite(), ignoreZ));
            case HitTestLevel.PartsAABB:
                return (f_animation.IntersectsByBoundingParts(other.GetSprite(), ignoreZ, true));
            case HitTestLevel.Parts:
                return (f_animation.IntersectsByBoundingParts(other.GetSprite(), ignoreZ, false));
            }
        }
		return (false);
	}
    /// <summary>
    /// Builds a rotated box for the part "hittest 1" at the current frame from the global position,
    /// rotation and scale. Example: position (100, 50), picture area 20 by 10, scale 1, origin (0,
    /// 0) and frame offset (0, 0) give centre (110, 45) at 0 degrees. At 90 degrees the offset (10,
    /// -5) is turned to (5, 10), giving centre (105, 60).
    /// </summary>
    public override BoundingBox GetBoundingBox()
    {
        Vector3 pos = GetGlobalPosition();
        Vector3 eulerAngles = GetGlobalRotation();
        Vector3 scale = GetGlobalScale();
	    SsPart part = GetAnimationPart("hittest 1");
	    SsPartRes PartRes = part._res;
	    // Right minus Left of the picture area is taken as the width before scaling; Bottom minus
	    // Top likewise as height.
	    float sx = (PartRes.PicArea.Right - PartRes.PicArea.Left) * scale.x;
	    float sy = (PartRes.PicArea.Bottom - PartRes.PicArea.Top) * scale.y;
	    float ox = PartRes.OriginX;
	    float oy = PartRes.OriginY;
	    // The frame is truncated, so frame 3.7 reads the part position of frame 3.
	    int frameno = (int) GetCurrentFrame();
	    float fx = (float) PartRes.PosX(frameno);
	    float fy = (float) PartRes.PosY(frameno);
	    // The centre before rotation: x moves by minus the origin, plus the frame offset, plus
	    // half the width, and y uses the opposite signs for each of these terms.
	    float cx = (pos.x - ox + fx + (sx / 2f));
	    float cy = (pos.y + oy - fy - (sy / 2f));
	    float x = cx - pos.x;
	    float y = cy - pos.y;
	    // The offset from the position is turned about the position by the global z angle,
	    // converted from degrees to radians, as (x cos - y sin, x sin + y cos).
	    float rz = eulerAngles.z * Mathf.PI / 180f;
	    float xa = x * Mathf.Cos(rz);
	    float ya = y * Mathf.Sin(rz);
	    float xb = x * Mathf.Sin(rz);
	    float yb = y * Mathf.Cos(rz);

        return (new BoundingBox(pos.x + xa - ya, pos.y + xb + yb, sx, sy, eulerAngles.z));
    }
    /// <summary>
    /// Turns the point's offset from the position by the negative z angle, then compares it with
    /// the box centre. cx and cy are the negated centre offsets from GetBoundingBox, so each sum is
    /// the point minus the centre. Example at 0 degrees with position (100, 50), size 20 by 10,
    /// origin (10, 5) and frame offset 0: cx and cy are 0. Point (109, 54) hits because 9 &lt; 10
    /// and 4 &lt; 5, and point (110, 50) misses because the test is strict.
    /// </summary>
    public override bool HitTestPoint(Vector3 point)
    {
        Vector3 pos = GetGlobalPosition();
        Vector3 eulerAngles = GetGlobalRotation();
        Vector3 scale = GetGlobalScale();
	    SsPart part = GetAnimationPart("hittest 1");
	    // No hit part, or no animation at all, means no hit.
	    if (part == null)
	    {
	        return (false);
	    }
	    SsPartRes PartRes = part._res;
	    float sx = (PartRes.PicArea.Right - PartRes.PicArea.Left) * scale.x;
	    float sy = (PartRes.PicArea.Bottom - PartRes.PicArea.Top) * scale.y;
	    float ox = PartRes.OriginX;
	    float oy = PartRes.OriginY;
	    int frameno = (int) GetCurrentFrame();
	    float fx = (float) PartRes.PosX(frameno);
	    float fy = (float) PartRes.PosY(frameno);
	    float cx = (ox - fx - (sx / 2f));
	    float cy = (-oy + fy + (sy / 2f));
	    float x = point.x - pos.x;
	    float y = point.y - pos.y;
	    float rz = eulerAngles.z * Mathf.PI / 180f;
	    float xa = x * Mathf.Cos(-rz);
	    float ya = y * Mathf.Sin(-rz);
	    float xb = x * Mathf.Sin(-rz);
	    float yb = y * Mathf.Cos(-rz);
        if ((Mathf.Abs(cx + xa - ya) < sx / 2)
         && (Mathf.Abs(cy + xb + yb) < sy / 2))
        {
            return (true);
        }
        return (false);
    }
	public bool IsAnimationPlaying()
	{
        if (f_animation != null)
        {
		    return (f_animation.IsPlaying());
        }
		return (false);
	}
	public bool IsAnimationEnded()
	{
        if (f_animation != null)
        {
		    return (f_animation.IsAnimationFinished());
        }
		return (false);
	}
    private void AnimationCallback(SsSprite sprite)
    {
    }
	public float GetCurrentFrame()
	{
        if (f_animation != null)
        {
		    return (f_animation.AnimFrame);
        }
		return (0);
	}
	public void SetCurrentFrame(float animFrame)
	{
        if (f_animation != null)
        {
		    // Clamped to the start and end frames; with start 0 and end 30, 35 becomes 30 and -2
		    // becomes 0.
		    f_animation.AnimFrame = Mathf.Clamp(animFrame, f_animation.StartFrame, f_animation.EndFrame);
        }
	}
	public float GetStartFrame()
	{
        if (f_animation != null)
        {
		    return (f_animation.StartFrame);
        }
		return (0);
	}
	public void SetStartFrame(int frame)
	{
        if (f_animation != null)
        {
		    f_animation.StartFrame = frame;
        }
	}
	public float GetEndFrame()
	{
        if (f_animation != null)
        {
		    return (f_animation.EndFrame);
        }
		return (0);
	}
	public void SetEndFrame(int frame)
	{
        if (f_animation != null)
        {
		    f_animation.EndFrame = frame;
        }
	}
	public SsAnimation GetAnimation()
	{
        if (f_animation != null)
        {
		    return (f_animation.Animation);
        }
		return (null);
	}
	public SsPart GetAnimationPart(string partName)
	{
        // Null without an animation; callers such as HitTestPoint and SetPartVisible also check
        // the result for null.
        if (f_animation != null)
        {
		    return (f_animation.GetPart(partName));
        }
		return (null);
	}
	public void SetPartVisible(string selfPartName, bool visible)
	{
        if (f_animation != null)
        {
		    SsPart part = f_animation.GetPart(selfPartName);
            if (part != null)
            {
                part.Show(visible);
                part._visible = !visible;
            }
            else
            {
			    // print goes through MonoBehaviour.print rather than the Debug wrapper, so this
			    // message is logged in release builds too.
			    print("SetHookSprite() parentPart Error... " + selfPartName);
            }
        }
	}
	public override void SetVisible(bool visible)
	{
        if (f_animation != null)
        {
            if (f_animation.renderer != null)
            {
                // Only the animation's renderer is toggled; with no animation the call has no
                // effect.
                f_animation.renderer.enabled = visible;
            }
        }
	}
	public override bool IsVisible()
	{
		// Reads the animation's renderer that SetVisible toggles, falling back to this object's
		// renderer when there is none.
        if (f_animation != null && f_animation.renderer != null)
        {
            return (f_animation.renderer.enabled);
        }
		return (base.renderer.enabled);
	}
	public PlayType GetPlayType()
	{
		// Decides whether OnUpdate steps frames by hand while the time scale is zero.
		return (f_playType);
	}
    public void SetPlayType(PlayType playType)
    {
	    f_playType = playType;
    }
}
