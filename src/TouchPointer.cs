/*
 * TouchPointer turns the device's touches into per-finger status and positions each frame.
 * Statuses live in the inherited f_touchStatus array indexed by finger id. Positions live in two
 * arrays of the same size: one in units centered on the screen and scaled by the main camera, one
 * in raw pixels. Every OnUpdate first resets all statuses to None and then fills in the fingers
 * currently reported, so a finger absent this frame reads None while its last positions stay
 * stored.
 */
using UnityEngine;
public class TouchPointer : Sprite {
	private Vector3[] f_touchPositions = new Vector3[SystemWork.TOUCH_MAX];
	private Vector2[] f_localTouchPositions = new Vector2[SystemWork.TOUCH_MAX];

	public override void OnAwake() {
		base.OnAwake();
		// タッチポインタはシステムグループに所属させます。
		SetPauseGroup(PauseGroup.System);
		for (int i = 0; i < SystemWork.TOUCH_MAX; i++) {
			f_touchPositions[i] = new Vector3(0, 0, 0);
			f_localTouchPositions[i] = new Vector2(0, 0);
		}
	}
	public override void OnStart() {
		base.OnStart();
	}
	public override void OnUpdate() {
		base.OnUpdate();
		Camera camera = Utility.GetMainCamera();
		if (camera != null) {
			// The combined scale is orthographicSize * 2 / Screen.height. With a full-height
			// viewport (rect.height 1), orthographicSize 320 and a 960-pixel screen give 640 *
			// (1/960), about 0.667 per pixel, so a touch at y 960 maps to (960 - 480) * 0.667 =
			// 320.
			float viewFactor = camera.orthographicSize / (camera.rect.height / 2.0f);
			float cameraFactor = camera.rect.height / Screen.height;
			for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
				f_touchStatus[i] = TouchStatus.None;
			}
			if (Input.touchCount > 0) {
				Touch touch;
				// At most TOUCH_MAX touches are read, and any touch whose fingerId is TOUCH_MAX or
				// more is skipped because the id indexes the arrays.
				int touchSize = Utility.Clamp(Input.touchCount, 0, SystemWork.TOUCH_MAX);
				for(int i = 0; i < touchSize; i++) {
					touch = Input.GetTouch(i);
					int fingerId = touch.fingerId;
					if (fingerId < SystemWork.TOUCH_MAX) {
						switch (touch.phase) {
						case TouchPhase.Began:
							f_touchStatus[fingerId] = TouchStatus.Began;
							break;
						case TouchPhase.Moved:
							f_touchStatus[fingerId] = TouchStatus.Moved;
							break;
						case TouchPhase.Stationary:
							f_touchStatus[fingerId] = TouchStatus.Stationary;
							break;
						case TouchPhase.Ended:
							f_touchStatus[fingerId] = TouchStatus.Ended;
							break;
						case TouchPhase.Canceled:
							f_touchStatus[fingerId] = TouchStatus.Canceled;
							break;
						}

						Vector3 vpos = touch.position;
						// Screen.width / 2 is integer division, so on an odd width the center is
						// rounded down.
						vpos.x = (vpos.x - Screen.width / 2) * viewFactor * cameraFactor;
						vpos.y = (vpos.y - Screen.height / 2) * viewFactor * cameraFactor;
						f_touchPositions[fingerId].Set(vpos.x, vpos.y, 0);

						f_localTouchPositions[fingerId] = touch.position;
						UpdateTouchingObject(f_localTouchPositions[fingerId]);
					}
				}
			}
		}
	}
	/**
	 * 中断中の処理
	 */
	public override void OnSuspend() {
		base.OnSuspend();
		Debug.Log("OnSuspend()");
	}
	/**
	 * 再開後の処理
	 */
	public override void OnResume() {
		base.OnResume();
		Debug.Log("OnResume()");
		// 強制で、キャンセル扱いにする.
		for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
			// Fingers still down when the app resumes become Canceled and stay counted by
			// GetTouchCount until the next OnUpdate resets all statuses.
			if (f_touchStatus[i] != TouchStatus.None && f_touchStatus[i] != TouchStatus.Ended) {
				f_touchStatus[i] = TouchStatus.Canceled;
			}
		}
	}
	public Vector3 GetTouchPosition(int no = 0) {
		// There is no range check, so any no outside 0 to TOUCH_MAX - 1 throws
		// IndexOutOfRangeException.
		return f_touchPositions[no];
	}
	// 押してる数をカウントする
	public int GetTouchCount() {
		int n = 0;
		for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
			// Canceled counts as touching here; only None and Ended are left out.
			if (f_touchStatus[i] != TouchStatus.None && f_touchStatus[i] != TouchStatus.Ended) {
				n++;
			}
		}
		return n;
	}
	public void UpdateTouchingObject(Vector2 touchPoint) {
	}
}
