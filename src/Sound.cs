using UnityEngine;

/// <summary>
/// オーディオ　拡張クラス.
/// </summary>
public class Sound : Task {
//────────────────────────────────────────
// 型/列挙型
//────────────────────────────────────────
	public enum FadeMode {
		None,	/// 処理は実行されない
		In,		/// フェードIN
		Out,	/// フェードOUT
	}

//────────────────────────────────────────
// メンバ変数
//────────────────────────────────────────
	/// フェードの状態
	private FadeMode f_fadeMode;
	/// フェードの開始ボリューム
	private float f_fadeStartVolume;
	/// フェードの終了ボリューム
	private float f_fadeEndVolume;
	/// 指定したフェードにかかる時間
	private float f_fadeTime;
	/// 経過時間
	private float f_lapsedTime;
	/// タスクの名前
	private string f_originalName;
	/// <summary>
	/// ポーズ中に強制終了を防ぐ為のフラグ
	/// Task.IsActive == HasFlag(TaskFlags.ACTIVE) をfalseにしない為
	/// </summary>
	private bool f_forcePaused;

//────────────────────────────────────────
// オーバーライド
//────────────────────────────────────────

	/// <summary>
	/// 起動された時に呼ばれます.
	/// (ポーズ中でもコールされます)
	/// </summary>
	public override void OnAwake() {
		base.OnAwake();
		SetPauseGroup(Base.PauseGroup.System);
		// AudioSource 追加
		gameObject.AddComponent("AudioSource");
		Reset();
	}

	/// <summary>
	/// 全タスクの更新後に呼ばれます.
	/// (ポーズ中でもコールされます)
	/// </summary>
	public override void OnLateUpdate() {
		base.OnLateUpdate();
		
		// フェードの制御
		switch (f_fadeMode) {
		case FadeMode.In:
			// Fade-in runs even while paused, because this hook is still called then. It ramps
			// linearly from the start volume to the end volume. For example, start 0, end 0.8,
			// time 2 s and 0.5 s elapsed give 0.2.
			if ((f_lapsedTime += Time.deltaTime) >= f_fadeTime) {
				// フェード完了
				SetVolume(f_fadeEndVolume);
				f_fadeMode = FadeMode.None;
			} else {
				// フェード中
				SetVolume(f_fadeStartVolume
						  + (f_fadeEndVolume - f_fadeStartVolume) / f_fadeTime * f_lapsedTime);
			}
			break;
		case FadeMode.Out:
			// Fade-out ends with Stop() and then restores the starting volume. This lets the next
			// Play on this channel begin at the level set before the fade instead of at 0.
			if ((f_lapsedTime += Time.deltaTime) >= f_fadeTime) {
				// フェード完了
				Stop();
				SetVolume(f_fadeStartVolume);
				f_fadeMode = FadeMode.None;
			} else {
				// フェード中
				SetVolume(f_fadeStartVolume
						  - (f_fadeStartVolume - f_fadeEndVolume) / f_fadeTime * f_lapsedTime);
			}
			break;
		}
	}

	/// <summary>
	/// タスクのポーズ/解除され、状態が変更した時に呼ばれます.
	/// </summary>
	public override void OnPause(bool paused) {
	}

//────────────────────────────────────────
// メンバ関数
//────────────────────────────────────────
	/// ボリュームを設定.
	public void SetVolume(float volume) {
		audio.volume = volume;
	}

	/// ボリュームを取得.
	public float GetVolume() {
		return audio.volume;
	}

	/// 音程を設定.
	public void SetPitch(float pitch) {
		audio.pitch = pitch;
	}

	/// 音程を取得.
	public float GetPitch() {
		return audio.pitch;
	}

	/// ワンショット再生.
	public void PlayOneShot(AudioClip audioClip) {
		// The clip is cleared and looping turned off so that a clip left from an earlier Play does
		// not keep playing or looping under the one-shot.
		audio.clip = null;
		audio.loop = false;
		audio.PlayOneShot(audioClip);
		// The clip name is read here, so a null clip throws after PlayOneShot has already been
		// called.
		ChangeName(audioClip.name);
	}

	/// 再生.
	public void Play(AudioClip audioClip, float fadeTime = 0, bool loop = true) {
		// With a fade, the current volume becomes the target and playback starts at 0. A fadeTime
		// of 0 or less starts at once at the current volume, or at the pre-fade volume if a fade-out
		// is running.
		if (fadeTime > 0) {
			f_fadeMode = FadeMode.In;
			f_fadeStartVolume = 0;
			f_fadeEndVolume = GetVolume();
			f_lapsedTime = 0;
			f_fadeTime = fadeTime;
			SetVolume(0);
		} else if (f_fadeMode == FadeMode.Out) {
			SetVolume(f_fadeStartVolume);
			f_fadeMode = FadeMode.None;
		}
		
		audio.clip = audioClip;
		audio.loop = loop;
		audio.Play();
		ChangeName(audioClip.name);
	}
	
	/// 名前を変更します
	private void ChangeName(string name) {
		// The first task name is captured only once. Later calls replace the suffix instead of
		// piling up names.
		if(f_originalName == null) {
			f_originalName = GetName();
		}
		SetName(f_originalName + " " + name);
	}

	/// 停止.
	public void Stop(float fadeTime = 0) {
		// A positive fadeTime only arms the fade-out, and OnLateUpdate stops the source once the
		// fade ends. Otherwise the source stops at once.
		if (fadeTime > 0) {
			f_fadeMode = FadeMode.Out;
			f_fadeStartVolume = GetVolume();
			f_fadeEndVolume = 0.0f;
			f_lapsedTime = 0;
			f_fadeTime = fadeTime;
		} else {
			audio.Stop();
		}
	}

	/// 再生中か.
	public bool IsPlaying() {
		return audio.isPlaying;
	}

	/// 優先度を設定.
	public void SetPriority(int priority) {
		audio.priority = priority;
	}

	/// 優先度を取得.
	public int GetPriority() {
		return audio.priority;
	}

	/// <summary>
	/// 全ての設定をリセット.
	/// </summary>
	public void Reset() {
		// Priority 0 is the highest priority in Unity, and panLevel 0 makes the source play as 2D.
		audio.clip = null;
		audio.volume = 1.0f;
		audio.pitch = 1.0f;
		audio.loop = false;
		audio.panLevel = 0.0f;
		audio.priority = 0;
		audio.pan = 0;
		var camera = Utility.GetMainCamera();
		// The distance range is taken from the main camera only when one exists. Otherwise the
		// AudioSource keeps its current values.
		if (camera != null) {
			audio.minDistance = camera.nearClipPlane;
			audio.maxDistance = camera.farClipPlane;
		} 
	}

}
