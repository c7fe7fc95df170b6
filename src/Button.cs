/*
 * Drives a push button on top of Sprite's per-touch statuses. In each LateUpdate while visible, or
 * while hidden with f_hideTouched set, it locks onto the first touch slot that began on it. It
 * follows that slot until the slot's status returns to None, turning the statuses into Normal,
 * Touched, Decided, Canceled or Invalid. A changed status swaps in that status's image, offset and
 * color from f_imageInfos, then runs its On* hook, which plays the status sound when touch is
 * enabled. A repeat flag fires on the first touched frame and then on every frame after a hold
 * threshold.
 */
using UnityEngine;

public class Button : Sprite
{
    public enum ButtonStatus
    {
        Normal = 0,
        Touched,
        Decided,
        Canceled,
        Invalid,
        Num = 5,
    }
    /// <summary>
    /// Look and sound for one status; one entry per ButtonStatus value, created in OnAwake.
    /// </summary>
    private class ImageInfo
    {
        public string imageName = null;
        public string soundName = null;
        public CenterPoint centerPoint = CenterPoint.Center;
        public Color color = new Color(255, 255, 255, 255);
        public Vector3 positionOffset = new Vector3(0, 0, 0);    //画像の原点のオフセット値
    }
    //ボタンのステータス
    private ButtonStatus f_buttonStatus;
    /// <summary>
    /// Indexed by (int)ButtonStatus; Num sizes it to the five statuses from Normal to Invalid.
    /// </summary>
    private ImageInfo[] f_imageInfos = new ImageInfo[(int)ButtonStatus.Num];
    /// <summary>
    /// Counts consecutive LateUpdates spent in Touched; reset to 0 on any other status.
    /// </summary>
    private int f_repeatCounter;
    private bool f_repeated;
    private float f_tempAlpha = 1.0f;       // 現在のアルファ値 0.0f～1.0f
    /// <summary>
    /// The touch slot this button follows; -1 means none, and only then is a new Began looked for.
    /// </summary>
    private int f_touchNo = -1;
    public override void OnAwake()
    {
        base.OnAwake();
        for (int i = 0; i < f_imageInfos.Length; i++){
            f_imageInfos[i] = new ImageInfo();
        }
        // Touch starts disabled, so a released touch ends in Invalid rather than Normal until
        // touch is enabled.
        f_touchEnabled = false;
    }
    public override void OnLateUpdate()
    {
        base.OnLateUpdate();

        if (f_hideTouched || IsVisible())
        {
            ButtonStatus beforeStatus = f_buttonStatus;

            // タッチ
            if (f_touchNo < 0)
            {
                // Takes the lowest slot whose status is Began this frame.
                for(int touchNo = 0; touchNo < f_touchDetectionMax; touchNo++)
                {
                    if (GetTouchStatus(touchNo) == Sprite.TouchStatus.Began)
                    {
                        f_touchNo = touchNo; // タッチステータスを格納
                        break;
                    }
                }
            }

            // NOTE: 複数のボタンを連打デキないように、f_touchNo == -1 。つまり全てタッチしていない状態になってからボタンのステータスがクリアされる
            if (f_touchNo >= 0)
            {
                switch (GetTouchStatus(f_touchNo))
				{
                case Sprite.TouchStatus.Began:
					f_buttonStatus = ButtonStatus.Touched;
					break;
				case Sprite.TouchStatus.Moved:
				case Sprite.TouchStatus.Stationary:
					f_buttonStatus = ButtonStatus.Touched;
					break;

				case Sprite.TouchStatus.Ended:
					// Decided needs the previous status to be Touched; a touch that had moved Out,
					// leaving Normal, ends as Canceled.
					if (f_buttonStatus == ButtonStatus.Touched)
					{
                        f_buttonStatus = ButtonStatus.Decided;
                    }
					else
                    {
                        f_buttonStatus = ButtonStatus.Canceled;
					}
					break;

				case Sprite.TouchStatus.Canceled:
                    f_buttonStatus = ButtonStatus.Canceled;
					break;

				case Sprite.TouchStatus.Out:
					f_buttonStatus = ButtonStatus.Normal;
					break;

				case Sprite.TouchStatus.None:	// リセット
                    f_touchNo = -1;
					// Becomes Invalid instead of Normal while touch is disabled.
					if (f_touchEnabled)
					{
                        f_buttonStatus = ButtonStatus.Normal;
					}
					else
					{
                        f_buttonStatus = ButtonStatus.Invalid;
					}
					break;
				}
            }

            // ボタンが押されているかどうか
            if (f_buttonStatus == ButtonStatus.Touched)
            {
                f_repeatCounter++;
                // With a limit of N, a counter of 1 sets the flag, 2 to N-1 clear it, and from N
                // on it is set every frame; with N = 20 that is frame 1, then frames 20, 21 and so
                // on.
                if (f_repeatCounter < SystemWork.BUTTON_REPEAT_FRAME)
                {
                    f_repeated = false;
                    if (f_repeatCounter == 1)
                    {
                        f_repeated = true;
                    }
                }
                else
                {
                    f_repeated = true;
                }
            }
            else
            {
                f_repeated = false;
                f_repeatCounter = 0;
            }


            // タッチ状態に変化があれば
            if (beforeStatus != f_buttonStatus)
            {
                // The image is switched before the hook runs, so sounds and subclass handling see
                // the new look. Invalid has no hook.
                UpdateStatusImage();
                switch (f_buttonStatus)
                {
                case ButtonStatus.Normal:
                    OnButtonNormal();
                    break;
                case ButtonStatus.Touched:
                    OnButtonTouched();
	    			break;
                case ButtonStatus.Decided:
                    OnButtonDecided();
	    			break;
                case ButtonStatus.Canceled:
                    OnButtonCanceled();
	    			break;
                }
    		}
    	}
        else
        {
            // 非表示中は初期状態へ戻す（キャンセルを経由する）
            if (f_buttonStatus != ButtonStatus.Normal)
            {
                // Hiding resets over two frames: any other status first goes to Canceled with its
                // hook, then to Normal on the next frame.
                if (f_buttonStatus == ButtonStatus.Canceled)
                {
                    f_buttonStatus = ButtonStatus.Normal;
                    OnButtonNormal();
                }
                else
                {
                    f_buttonStatus = ButtonStatus.Canceled;
                    OnButtonCanceled();
                }
            }
        }
    }
    /**
     * ボタンのステータス画像をセットする
     * 
     * @param	buttonStatus	ボタンのステータス
     * @param	imageName	表示する画像名
     * @param   soundName ステータス切り替え時の音
     * @param   centerPoint 画像の基準点
	 * @param	positionOffset  画像の原点オフセット値
     * @param	color 画像に乗算する色
     * @return	なし
     **************************************************************************/
	public void SetStatusImage(ButtonStatus buttonStatus, string imageName, string soundName = null, CenterPoint centerPoint = CenterPoint.Center, Vector3 positionOffset = new Vector3(), Color color = new Color())
	{
		// An omitted color is all zeros, which equals Color.clear, so it becomes white.
		if (color == Color.clear)
		{
			color = Color.white;
		}
        f_imageInfos[(int)buttonStatus].imageName = imageName;
        f_imageInfos[(int)buttonStatus].soundName = soundName;
        f_imageInfos[(int)buttonStatus].centerPoint = centerPoint;
        f_imageInfos[(int)buttonStatus].positionOffset = positionOffset;
        f_imageInfos[(int)buttonStatus].color = color;

		// Setting Normal also fills every status that has no image yet, so a button with one image
		// shows it in all statuses; statuses set later keep their own.
		if (buttonStatus == ButtonStatus.Normal)
		{
			for (int i = 0; i < f_imageInfos.Length; i++)
			{
                if (f_imageInfos[i].imageName == null)
                {
                    f_imageInfos[i].imageName = imageName;
                    f_imageInfos[i].soundName = soundName;
                    f_imageInfos[i].centerPoint = centerPoint;
                    f_imageInfos[i].positionOffset = positionOffset;
                    f_imageInfos[i].color = color;
                }
			}
		}
        // Redraws only when the changed status is the one on screen.
        if (f_buttonStatus == buttonStatus)
        {
            UpdateStatusImage();
        }
	}
	/// <summary>
	/// Leaves the sound, offset and color of each status unchanged.
	/// </summary>
	public void SetStatusImageAll(string imageName, CenterPoint centerPoint = CenterPoint.Center)
	{
		for (int i = 0; i < f_imageInfos.Length; i++)
		{
            f_imageInfos[i].imageName = imageName;
            f_imageInfos[i].centerPoint = centerPoint;
		}
        UpdateStatusImage();
	}
    /**
     * ボタンのステータスを取得する
     * 
	 * @return	ボタンのステータス
     **************************************************************************/
	public ButtonStatus  GetButtonStatus()
	{
		return(f_buttonStatus);
	}
    /**
     * ボタンがリピートされているかどうか
     * 
	 * @return	リピートされていたらtrueが返る
     **************************************************************************/
	public bool IsRepeated()
	{
		return(f_repeated);
	}
    private void  UpdateStatusImage()
    {
		// A null image name keeps the current image but still applies the status offset and color.
		if (f_imageInfos[(int)f_buttonStatus].imageName != null)
		{
            SetImage(f_imageInfos[(int)f_buttonStatus].imageName, f_imageInfos[(int)f_buttonStatus].centerPoint, true);
		}

        SetPositionOffset(f_imageInfos[(int)f_buttonStatus].positionOffset);
        // The touch area is shifted by the opposite of the image offset.
        SetTouchAreaCenterPointOffset(-f_imageInfos[(int)f_buttonStatus].positionOffset.x, -f_imageInfos[(int)f_buttonStatus].positionOffset.y);

        // UpdateStatusImage()が多発していると指定した色がどんどん暗く(アルファ値が)なっていってしまう為
        Color color = f_imageInfos[(int)f_buttonStatus].color;
        color.a = f_tempAlpha;
        SetColor(color);
    }
    /// <summary>  ボタンの Alpha値設定   </summary>
    /// <param name="alpha">0～255</param>
    public void SetAlpha(float alpha)
    {
        // For example, 128 gives about 0.502; this value then replaces the alpha of every status
        // color.
        f_tempAlpha = alpha * 0.00392156862745f; //  0 ～ 255  --> 0 ～ 1.0f
        UpdateStatusImage();
    }
    /// <summary>
    /// Status sounds play on entering a status and only while touch is enabled.
    /// </summary>
    protected virtual void OnButtonNormal()
    {
        if (f_imageInfos[(int)ButtonStatus.Normal].soundName != null && IsTouchEnabled())
        {
            soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Normal].soundName);
        }
    }
    protected virtual void OnButtonTouched()
    {
        if (f_imageInfos[(int)ButtonStatus.Touched].soundName != null && IsTouchEnabled())
        {
            soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Touched].soundName);
        }
    }
    protected virtual void OnButtonDecided()
    {
        if (f_imageInfos[(int)ButtonStatus.Decided].soundName != null && IsTouchEnabled())
        {
            soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Decided].soundName);
        }
    }
    protected virtual void OnButtonCanceled()
    {
        if (f_imageInfos[(int)ButtonStatus.Canceled].soundName != null && IsTouchEnabled())
        {
            soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Canceled].soundName);
        }
    }

	/// <summary>    Status の  顔色変化   </summary>
	/// <param name="status">ボタンステータス</param>
	/// <param name="color">設定色</param>
	public void SetStatusColor( ButtonStatus status, Color color )
	{
        // Only stored; it shows at the next status change or UpdateStatusImage call, such as one
        // from SetAlpha.
        f_imageInfos[(int)status].color = color;
	}

	/// <summary>    Status の  顔色変化   取得   </summary>
	/// <param name="status">ボタンステータス</param>
	/// <returns>ボタンステータスの顔色</returns>
	public Color GetStatusColor( ButtonStatus status  )
	{
        return (f_imageInfos[(int)status].color);
	}
	/**
	 * ボタンの原点オフセット値の設定
	 * 
	 * @param	status      ボタンのステータス
	 * @param	positionOffset  ボタンの原点オフセット
	 * @return	なし
	 ****************************************************************************/
	public void SetStatusPositionOffset( ButtonStatus status, Vector3 positionOffset )
	{
		// Only stored, like SetStatusColor; it takes effect at the next UpdateStatusImage.
		f_imageInfos[(int)status].positionOffset = positionOffset;
	}
	/**
	 * ボタンの原点オフセットを取得
	 * 
	 * @param	status	ボタンのステータス
	 * @return	ボタンの原点オフセット値が返る
	 ***************************************************************************/
	public Vector3 GetStatusPositionOffset(ButtonStatus status)
	{
		return(f_imageInfos[(int)status].positionOffset);
	}
}
