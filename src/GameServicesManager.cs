/*
 * Wraps PlayGameServices calls for sign-in, leaderboard scores and achievements. Each request sets
 * one shared status to Connecting. The GPGManager success and failure events, subscribed in
 * OnAwake and removed in OnDestroy, then move it to Success or Failed, and callers poll IsSuccess
 * and IsError. Because all operations share that status, it reflects only the most recent request
 * or event. Achievement reports compare against cached metadata so that only new steps are sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameServicesManager : Task
{
	public const string LEADER_BOARD_ID_IOS = "YOUR_IOS_LEADERBOARD_ID";			//!< リーダーボードのID (iOS)
	public const string LEADER_BOARD_ID_ANDROID = "YOUR_ANDROID_LEADERBOARD_ID";	//!< リーダーボードのID (Android)
	private enum ConnectStatus
	{
		None = 0,
		Connecting,
		Success,
		Failed
	}
	/// <summary>
	/// Starts at None. Only the event handlers and ReportAchievement's nothing-to-send path set
	/// Success, and only the handlers set Failed.
	/// </summary>
	private ConnectStatus f_status;
	/// <summary>
	/// Fetched on the first ReportAchievement and then updated locally as reports are sent.
	/// </summary>
	private List<GPGAchievementMetadata> f_achievements;

	public override void OnAwake()
	{
		base.OnAwake();

		GPGManager.authenticationSucceededEvent		+= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent		+= authenticationFailedEvent;

		GPGManager.submitScoreSucceededEvent		+= submitScoreSucceededEvent;
		GPGManager.submitScoreFailedEvent			+= submitScoreFailedEvent;

		GPGManager.unlockAchievementFailedEvent		+= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent	+= unlockAchievementSucceededEvent;

		GPGManager.incrementAchievementFailedEvent	+= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		GPGManager.authenticationSucceededEvent		-= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent		-= authenticationFailedEvent;

		GPGManager.submitScoreSucceededEvent		-= submitScoreSucceededEvent;
		GPGManager.submitScoreFailedEvent			-= submitScoreFailedEvent;

		GPGManager.unlockAchievementFailedEvent		-= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent	-= unlockAchievementSucceededEvent;

		GPGManager.incrementAchievementFailedEvent	-= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
	}

	//! @brief ログイン手続き開始
	public void Connection()
	{
		f_status = ConnectStatus.Connecting;

		PlayGameServices.enableDebugLog (true);
		// Sign-in finishes later. The result arrives through the authentication events, so
		// IsSuccess and IsError change only after that.
		PlayGameServices.authenticate ();
	}

	//! @brief ユーザーが認証済みか確認する
	public bool IsPlayerActive()
	{
		return PlayGameServices.isSignedIn ();
	}

	// リーダーボードの読み込み
	public void LoadLeaderboard()
	{
	}

	// ハイスコア送信
	public void ReportScore( int score, string leaderboardID )
	{
		// Widens the score to long and forwards it, so both overloads set the status and submit
		// the same way.
		ReportScore ( (long)score, leaderboardID );
	}

	// ハイスコア送信
	public void ReportScore( long score, string leaderboardID )
	{
		f_status = ConnectStatus.Connecting;

		PlayGameServices.submitScore (leaderboardID, (long)score);
	}

	// リーダーボードを表示
	public void ShowLeaderboard ( LeaderboardTimeScope timeScore = LeaderboardTimeScope.AllTime, string leaderboardID = LEADER_BOARD_ID_ANDROID )
	{
		// The scope is converted by adding one to the LeaderboardTimeScope integer value before
		// casting. The default board is the Android constant.
		PlayGameServices.showLeaderboard (leaderboardID, (GPGLeaderboardTimeScope)((int)timeScore+1));
	}

	// 実績報告
	public void ReportAchievement(string achievementId, int maxValue, int currentValue, bool completionNotification = true)
	{
		f_status = ConnectStatus.Connecting;

		// どうやら、GPGの方では達成率100%までは行っても、Googleが用意している
		// 実績一覧のステップ数は成果の状態で表示するようにデータが持っていてくれないので、
		// 成果の状態と同じ現状のステップ数をGPGに教える必要があります。

		// 実績の確認がとれていないとき
		if (f_achievements == null)
		{
			// If this still returns null, nothing is reported, the status stays Connecting, and
			// the next call fetches again.
			f_achievements = PlayGameServices.getAllAchievementMetadata();
		}

		// 実績があるかをチェック
		if(f_achievements != null)
		{
			// 達成条件が1以下の場合は進捗状況(%)で報告する必要がないため(1/1など)
			if(maxValue <= 1)
			{
				// 実績を解除(1回きりのため要求＋報告が行われると100%の致します)
				PlayGameServices.unlockAchievement (achievementId, completionNotification);
			}else{
				// Only a matching achievement is processed. If the ID is not in the list, nothing
				// is sent and the status stays Connecting.
				foreach ( var achievement in f_achievements )
				{
					// 引数に渡された実績情報があるかをチェック
					if (achievement.achievementId == achievementId)
					{
						// もし送信された実績報告が自分が持っている実績のステップ数以下の場合は処理を行わない
						if (achievement.completedSteps < currentValue)
						{
							// 送る前にAchievementのステップを現状態に合わせる
							currentValue -= (int)achievement.completedSteps;
							// Turns the absolute progress into a delta and records it in the
							// cache. Example: maxValue 10, currentValue 7, completedSteps 3 gives
							// an increment of 4 and a cache value of 7, so a second report of 7
							// sends nothing. With currentValue 15, the cache is capped at 10 and
							// the sent increment of 12 is clamped to 10.
							achievement.completedSteps += currentValue;

							// もし最大ステップ数以上でしたら最大値を格納
							if (achievement.completedSteps > maxValue) {
								achievement.completedSteps = maxValue;
							}

							// 実績更新処理を行ったことをデバッグメッセージに表示
							Debug.Log ("Report Achievement ==> [ " + achievementId + " ]");

							// 実績の達成状況を進めて報告
							PlayGameServices.incrementAchievement (achievementId, (int)Mathf.Clamp(currentValue, 0, maxValue));
						}
						else
						{
							// Progress that is not ahead of the cache counts as success at once,
							// with no request and no event.
							f_status = ConnectStatus.Success;
						}
					}
				}
			}
		}
	}

	// 実績項目を表示
	public void ShowAchievement()
	{
		PlayGameServices.showAchievements ();
	}

	// 実績データを取ってくる
	public void SendGetAchievement()
	{
	}
	public bool IsGetAchievementSending()
	{
		return false;
	}
	public bool IsGetAchievementFailed()
	{
		return false;
	}

	public List<GPGAchievementMetadata> GetAchievement()
	{
		// Fetches fresh metadata on each call and leaves the cache used by ReportAchievement
		// untouched.
		return PlayGameServices.getAllAchievementMetadata ();
	}

	// ハイスコアを取ってくる
	public void RetrieveScore()
	{
	}

	//! @brief エラー中かを返す
	public bool IsError()
	{
		return ( f_status == ConnectStatus.Failed ) ? true : false;
	}

	//! @brief 成功したかを返す
	public bool IsSuccess()
	{
		return ( f_status == ConnectStatus.Success ) ? true : false;
	}

	/// @brief ログイン通信成功イベントハンドラー
	private void authenticationSucceededEvent( string param )
	{
		// Each handler only records the outcome in the shared status and logs it.
		f_status = ConnectStatus.Success;

		Debug.Log( "authenticationSucceededEvent: " + param );
	}
	
	/// @brief ログイン通信失敗イベントハンドラー
	private void authenticationFailedEvent( string error )
	{
		f_status = ConnectStatus.Failed;

		Debug.Log( "authenticationFailedEvent: " + error );
	}

	/// @brief ハイスコアの送信失敗イベントハンドラー
	private void submitScoreFailedEvent( string leaderboardId, string error )
	{
		f_status = ConnectStatus.Failed;

		Debug.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}

	/// @brief ハイスコアの送信完了イベントハンドラー
	private void submitScoreSucceededEvent( string leaderboardId, Dictionary<string, object> param )
	{
		f_status = ConnectStatus.Success;

		Debug.Log( "submitScoreSucceededEvent. leaderboardId: " + leaderboardId );
	}

	/// @brief 実績解除失敗イベントハンドラー
	private void unlockAchievementFailedEvent( string achievementId, string error )
	{
		f_status = ConnectStatus.Failed;

		Debug.Log( "unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}

	/// @brief 実績解除完了イベントハンドラー
	private void unlockAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		f_status = ConnectStatus.Success;

		Debug.Log( "unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}

	/// @brief 達成状況の進行報告失敗イベントハンドラー
	private void incrementAchievementFailedEvent( string achievementId, string error )
	{
		f_status = ConnectStatus.Failed;

		Debug.Log( "incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}

	/// @brief 達成状況の進行報告完了イベントハンドラー
	private void incrementAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		f_status = ConnectStatus.Success;

		Debug.Log( "incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}

}
