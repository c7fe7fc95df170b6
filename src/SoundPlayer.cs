/*
 * Plays background music, sound effects and voice through fixed channels of Sound child tasks that
 * OnStart creates, using clips registered in a list and found by name. Each play call picks a
 * channel, hands it the clip, then sets that channel's volume to a product of master and category
 * factors. The volume setters clamp their input to 0..1 and push the new product to every channel
 * of the category. OnSuspend sets the master volume to zero for FORCE_MUTE_TIME frames, which
 * OnLateUpdate counts down before restoring the remembered volume. OnUpdate sets f_systemVolume to
 * 0 or 1 from UtilityPlugin.IsMusicPlaying, silencing the BGM channels while that reports true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 音を鳴らすクラス.
/// </summary>
public class SoundPlayer : Task {
//────────────────────────────────────────
// 定数
//────────────────────────────────────────
	public enum BgmChannel {
		/// <summary>
		/// Values double as indices into f_bgm, and Num (2) is the array length.
		/// </summary>
		Play0 = 0,
		Play1,
		Num
	}
	public enum SeChannel {
		/// <summary>
		/// Unset (-1) asks PlaySe to take the first idle channel from Play0 to Play2 (1 to 3);
		/// OneShot (0) is kept for PlaySeOneShot, and Num (4) is the array length.
		/// </summary>
		Unset = -1,
		OneShot = 0,
		Play0,
		Play1,
		Play2,
		Num
	}
	public enum VoiceChannel {
		/// <summary>
		/// Unset makes PlayVoice search for an idle channel, which here can only be Play0 (1);
		/// OneShot (0) is kept for PlayVoiceOneShot.
		/// </summary>
		Unset = -1,
		OneShot = 0,
		Play0,
		Num
	}
	/// <summary>
	/// 音を再生している状態でUnity側の音を使うウィンドウを開くと、
	/// java本体側の音が止まらない状態になる為、
	/// ポーズしてからコレで指定したフレーム数だけ音量0にする
	/// </summary>
	private const int FORCE_MUTE_TIME = 60;

//────────────────────────────────────────
// メンバ変数
//────────────────────────────────────────
	private List<AudioClip> f_audioClips = new List<AudioClip>();
	/// <summary>
	/// Filled in OnStart; before that the entries are null, and only SetMasterVolume checks for
	/// null.
	/// </summary>
	private Sound[] f_bgm = new Sound[(int)BgmChannel.Num];
	private Sound[] f_se = new Sound[(int)SeChannel.Num];
	private Sound[] f_voice = new Sound[(int)VoiceChannel.Num];
	/// 音量パラメータ
	private float f_masterVolume = 1.0f;
	/// <summary>
	/// Each category's channel volume is the product of its factors and f_masterVolume, and every
	/// factor is clamped to 0..1 by its setter.
	/// </summary>
	private float f_bgmVolume = 1.0f;
	private float f_bgmVolumeOffset = 1.0f;
	private float f_seVolume = 1.0f;
	private float f_seVolumeOffset = 1.0f;
	private float f_voiceVolume = 1.0f;
	private float f_voiceVolumeOffset = 1.0f;
	/// <summary>
	/// Only OnUpdate changes this, and only to 0 or 1; it enters the BGM product alone.
	/// </summary>
	private float f_systemVolume = 1.0f;

	/// ポーズ中に強制的に進入音量0にしている経過時間
	private int f_forceMuteTime;
	/// ポーズ以外で音量を設定しておく変数
	private float f_returnVolume = 1.0f;

//────────────────────────────────────────
// オーバーライド
//────────────────────────────────────────

	/// <summary>
	/// タスクの実行が始まる直前に一度だけコールされます.
	/// Update のコール前に一度だけコールされます.
	/// </summary>
	public override void OnStart() {
		base.OnStart();
		for (int i = 0; i < (int)BgmChannel.Num; ++i) {
			// Each channel is a child Sound task, and its name is used as the prefix that Sound
			// adds the clip name to.
			f_bgm[i] = AddTask("Sound", null, true) as Sound;
			f_bgm[i].SetName("bgm_#" + i);
		}

		for (int i = 0; i < (int)SeChannel.Num; ++i) {
			f_se[i] = AddTask("Sound", null, true) as Sound;
			f_se[i].SetName("se_#" + i);
		}
		
		for (int i = 0; i < (int)VoiceChannel.Num; ++i) {
			f_voice[i] = AddTask("Sound", null, true) as Sound;
			f_voice[i].SetName("voice_#" + i);
		}
		
		SetPauseGroup(Base.PauseGroup.System);
	}

	/// <summary>
    /// 毎フレームコールされます.
    /// </summary>
	public override void OnUpdate() {
		// システムの音楽再生をゲームの音楽再生状態と合わせる
		if(f_systemVolume == 1.0f && UtilityPlugin.IsMusicPlaying()) {
			// 停止中から再生されたら
			f_systemVolume = 0.0f;
			// Reapplying the stored BGM volume recomputes the product, e.g. 1 * 0.5 * 1 * 0 = 0
			// while other music plays, and 0.5 again once it stops.
			SetBgmVolume(f_bgmVolume);
		}
		if(f_systemVolume == 0.0f && !UtilityPlugin.IsMusicPlaying()) {
			// 再生中から停止されたら
			f_systemVolume = 1.0f;
			SetBgmVolume(f_bgmVolume);
		}
	
	}

	/// <summary>
	/// 全タスクの更新後に呼ばれます.
	/// (ポーズ中でもコールされます)
	/// </summary>
	public override void OnLateUpdate() {
		base.OnLateUpdate();
		// With FORCE_MUTE_TIME 60, the master volume comes back on the 60th late update after the
		// last suspend.
		if (f_forceMuteTime > 0) {
			if (--f_forceMuteTime <= 0) {
				// 元に戻す
				SetMasterVolume(f_returnVolume);
			}
		}
	}

	/// <summary>
	/// 一時停止状態になった時に呼ばれます.
	/// </summary>
	public override void OnSuspend() {
		base.OnSuspend();
		// ポーズ中に音が止まらないので、一定期間無音にする
		if (f_forceMuteTime == 0) {
			// ポーズ以外で設定された音量を記憶しておく
			f_returnVolume = GetMasterVolume();
		}
		// f_returnVolume is saved only when no mute is already counting, so a second suspend keeps
		// the volume from before the first one instead of saving 0; each suspend restarts the
		// count.
		SetMasterVolume(0.0f);
		f_forceMuteTime = FORCE_MUTE_TIME;
	}
	
	/// <summary>
	/// 一時停止状態から復帰した時に呼ばれます.
	/// </summary>
	public override void OnResume() {
		base.OnResume();
	}

//────────────────────────────────────────
// メンバ関数
//────────────────────────────────────────

	/// 音リソース追加.
	public void AddAudioClip (AudioClip audioClip) {
		if (audioClip != null) {
			// Entries that compare equal to null, such as destroyed Unity objects, are dropped
			// first; duplicates are kept, and GetAudioClip returns the earliest one.
			f_audioClips.RemoveAll(e => e == null);
			f_audioClips.Add(audioClip);
		} else {
			Debug.LogError("AudioPlayer#AddAudioClip() ERROR...");
		}
	}

	/// 音リソース配列一括追加.
	public void AddAudioClip (AudioClip[] audioClips) {
		if (audioClips != null) {
			foreach (AudioClip ac in audioClips) {
				AddAudioClip(ac);
			}
		} else {
			Debug.LogError("AudioPlayer#AddAudioClip() ERROR...");
		}
	}

	/// 音リソースを名前で削除.
	public void RemoveAudioClipByName (string acName) {
		foreach (AudioClip ac in f_audioClips) {
			// This matches when the clip name is contained in acName, so "title(Clone)" removes a
			// clip named "title"; only the first match is removed.
			if(acName.IndexOf(ac.name) >= 0) {
				f_audioClips.Remove(ac);
				Resources.UnloadAsset(ac);
				// Leaving the loop right after Remove keeps the foreach from going on over the
				// changed list.
				break;
			}
		}
		f_audioClips.RemoveAll(e => e == null);
	}
	/// 複数の音リソースを名前で削除.
	public void RemoveAudioClipByName (string[] acNames) {
		foreach (string name in acNames) {
			RemoveAudioClipByName(name);
		}
	}
	/// 音リソースを全て削除.
	protected void RemoveAllAudioClip () {
		// Unlike RemoveAudioClipByName, this does not call Resources.UnloadAsset.
		f_audioClips.Clear();
	}

	/// 登録されているAudioClipを取得
	protected AudioClip GetAudioClip (string name) {
		foreach (AudioClip a in f_audioClips) {
			// A clip named name or name + "(Clone)" matches, and the first in list order wins;
			// null comes back when none matches.
			if(a.name == name + "(Clone)") {
				return a;
			}
			if (a.name == name) {
				return a;
			}
		}
		return null;
	}

	/// 「BGM」再生.　ここは「パブリック」にしておくのが吉.
	/// <summary>
	/// BGMを再生.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='fadeTime'>
	/// フェードイン時間
	/// </param>
	/// <param name='loop'>
	/// Ture......ループ再生する
	/// False.....ループ再生しない
	/// </param>
	/// <param name='channel'>
	/// 使用するチャンネル
	/// </param>
	public BgmChannel PlayBgm (string name, float fadeTime = 0, bool loop = true, BgmChannel channel = BgmChannel.Play0) {
		// The channel indexes the array without a bounds check, so passing Num throws.
		var sound = f_bgm[(int)channel];
		Debug.Log ("PlayBGM!");
		if (sound != null) {
			sound.Play(GetAudioClip(name), fadeTime, loop);
			// With fadeTime > 0, the fade that Sound.Play starts targets the channel's volume from
			// before this call, and its per-frame updates replace the value set here until it
			// ends. Otherwise, for example, master 0.8 * BGM 0.5 * offset 1 * system 1 gives 0.4.
			sound.SetVolume(f_masterVolume * f_bgmVolume  * f_bgmVolumeOffset * f_systemVolume);
		}
		return channel;
	}

	public void StopBgm (BgmChannel channel = BgmChannel.Play0, float fadeTime = 0) {
		f_bgm[(int)channel].Stop(fadeTime);
	}

	public void StopBgmAll (float fadeTime = 0) {
		for (int i = 0; i < (int)BgmChannel.Num; ++i) {
			f_bgm[i].Stop(fadeTime);
		}
	}

	public void SetBgmVolume (float volume) {
		// Out-of-range input is clamped, so 1.5 becomes 1 and -0.2 becomes 0.
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_bgmVolume = volume;
		for (int i = 0; i < (int)BgmChannel.Num; ++i) {
			f_bgm[i].SetVolume(f_bgmVolume * f_masterVolume * f_bgmVolumeOffset * f_systemVolume);
		}
	}

	/// <summary>
	/// BGM専用ボリューム・オフセット.
	/// </summary>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	public void SetBgmVolumeOffset (float volume) {
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_bgmVolumeOffset = volume;
		for (int i = 0; i < (int)BgmChannel.Num; ++i) {
			f_bgm [i].SetVolume (f_bgmVolume * f_masterVolume * f_bgmVolumeOffset * f_systemVolume);
		}
	}

	/// BGMを再生中か.
	public bool IsBgmPlaying (BgmChannel channel = BgmChannel.Play0) {
		return f_bgm[(int)channel].IsPlaying();
	}

	/// BGMの音程を設定.
	public void SetBgmPitch (BgmChannel channel, float pitch) {
		f_bgm[(int)channel].SetPitch(pitch);
	}

	/// 「SE」再生.
	public void PlaySeOneShot (string name) {
		// Slot 0 is used only for one-shot SEs, so it never takes part in the idle-channel search
		// in PlaySe.
		var sound = f_se[(int)SeChannel.OneShot];
		sound.PlayOneShot(GetAudioClip(name));
		sound.SetVolume(f_masterVolume * f_seVolume);
	}

	/// SEを再生.
	public SeChannel PlaySe (string name, float fadeTime = 0, bool loop = false, SeChannel channel = SeChannel.Unset) {
		Sound sound = null;
		if (channel == SeChannel.Unset) {
			// If Play0 to Play2 are all playing, sound stays null, nothing plays and Unset is
			// returned.
			for (int i = (int)SeChannel.Play0; i < (int)SeChannel.Num; ++i) {
				if (!f_se[i].IsPlaying()) {
					sound = f_se[i];
					channel = (SeChannel)i;
					break;
				}
			}
		} else {
			sound = f_se[(int)channel];
		}
		if (sound != null) {
			sound.Play(GetAudioClip(name), fadeTime, loop);
			sound.SetVolume(f_masterVolume * f_seVolume);
		}
		// The returned channel is the one to pass to StopSe or IsSePlaying later.
		return channel;
	}

	public void StopSe (SeChannel channel, float fadeTime = 0) {
		f_se[(int)channel].Stop(fadeTime);
	}

	public void StopSeAll (float fadeTime = 0) {
		for (int i = 0; i < (int)SeChannel.Num; ++i) {
			f_se[i].Stop(fadeTime);
		}
	}

	public void SetSeVolume (float volume) {
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_seVolume = volume;
		for (int i = 0; i < (int)SeChannel.Num; ++i) {
			f_se[i].SetVolume(f_seVolume * f_seVolumeOffset * f_masterVolume);
		}
	}

	public void SetSeVolumeOffset (float volume) {
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_seVolumeOffset = volume;
		for (int i = 0; i < (int)SeChannel.Num; ++i) {
			f_se[i].SetVolume(f_seVolume * f_seVolumeOffset * f_masterVolume);
		}
	}

	/// SEを再生中か.
	public bool IsSePlaying (SeChannel channel) {
		// Unset returns false instead of indexing the array at -1.
		if (channel != SeChannel.Unset) {
			return f_se[(int)channel].IsPlaying();
		}
		return false;
	}

	/// SEの音程を設定.
	public void SetSePitch (SeChannel channel, float pitch) {
		Sound sound = null;
		// With Unset, the pitch goes to the first idle channel, and that choice is not returned to
		// the caller.
		if (channel == SeChannel.Unset) {
			for (int i = (int)SeChannel.Play0; i < (int)SeChannel.Num; ++i) {
				if (!f_se[i].IsPlaying()) {
					sound = f_se[i];
					channel = (SeChannel)i;
					break;
				}
			}
		} else {
			sound = f_se[(int)channel];
		}
		if (sound != null) {
			sound.SetPitch(pitch);
		}
	}

	/// 「Voice」再生.
	public void PlayVoiceOneShot (string name) {
		// Like SEs, voice one-shots share slot 0 and use master * voice volume.
		var sound = f_voice[(int)VoiceChannel.OneShot];
		sound.PlayOneShot(GetAudioClip(name));
		sound.SetVolume(f_masterVolume * f_voiceVolume);
	}

	/// Voiceを再生.
	public VoiceChannel PlayVoice (string name, float fadeTime = 0, bool loop = false,
								   VoiceChannel channel = VoiceChannel.Unset) {
		Sound sound = null;
		if (channel == VoiceChannel.Unset) {
			// Only Play0 is searched, so a second voice request with Unset while it is playing
			// does nothing and returns Unset.
			for (int i = (int)VoiceChannel.Play0; i < (int)VoiceChannel.Num; ++i) {
				if (!f_voice[i].IsPlaying()) {
					sound = f_voice[i];
					channel = (VoiceChannel)i;
					break;
				}
			}
		} else {
			sound = f_voice[(int)channel];
		}
		if (sound != null) {
			sound.Play(GetAudioClip(name), fadeTime, loop);
			sound.SetVolume(f_masterVolume * f_voiceVolume);
		}
		return channel;
	}

	public void StopVoice (VoiceChannel channel, float fadeTime = 0) {
		f_voice[(int)channel].Stop(fadeTime);
	}

	public void StopVoiceAll (float fadeTime = 0) {
		for (int i = 0; i < (int)VoiceChannel.Num; ++i) {
			f_voice[i].Stop(fadeTime);
		}
	}

	public void SetVoiceVolume (float volume) {
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_voiceVolume = volume;
		for (int i = 0; i < (int)VoiceChannel.Num; ++i) {
			f_voice[i].SetVolume(f_voiceVolume * f_voiceVolumeOffset * f_masterVolume);
		}
	}

	public void SetVoiceVolumeOffset (float volume) {
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_voiceVolumeOffset = volume;
		for (int i = 0; i < (int)VoiceChannel.Num; ++i) {
			f_voice[i].SetVolume(f_voiceVolume * f_voiceVolumeOffset * f_masterVolume);
		}
	}

	/// Voiceを再生中か.
	public bool IsVoicePlaying (VoiceChannel channel) {
		return f_voice[(int)channel].IsPlaying();
	}

	/// Voiceの音程を設定.
	public void SetVoicePitch (VoiceChannel channel, float pitch) {
		f_voice[(int)channel].SetPitch(pitch);
	}

	/// <summary>
	/// The null checks let this run before OnStart has created the channels.
	/// </summary>
	public void SetMasterVolume (float volume) {
		if (volume < 0) {
			volume = 0;
		}
		if (volume > 1) {
			volume = 1;
		}
		f_masterVolume = volume;
		for (int i = 0; i < (int)BgmChannel.Num; ++i) {
			if (f_bgm[i] != null) {
				f_bgm[i].SetVolume(f_bgmVolume * f_masterVolume * f_bgmVolumeOffset * f_systemVolume);
			}
		}
		for (int i = 0; i < (int)SeChannel.Num; ++i) {
			if (f_se[i] != null) {
				f_se[i].SetVolume(f_seVolume * f_masterVolume);
			}
		}
		for (int i = 0; i < (int)VoiceChannel.Num; ++i) {
			if (f_voice[i] != null) {
				f_voice[i].SetVolume(f_voiceVolume * f_masterVolume);
			}
		}
	}
	/// <summary>
	/// During the forced mute, this returns the volume saved before the pause, so a caller that
	/// saves and restores it does not store the temporary 0.
	/// </summary>
	public float GetMasterVolume() {
		// 強制ミュート中は効かない音量が返されてしまうので補正
		return f_forceMuteTime > 0 ? f_returnVolume : f_masterVolume;
	}
}
