/*
 * Shows and hides a banner ad through a phase machine that OnUpdate advances each frame: idle,
 * open, active, then close back to idle. Open() and Close() only set the phase. On the next update
 * the matching _Open or _Close step calls OpenAdBanner or CloseAdBanner, then changes phase once
 * IsMovingAdBanner reports false. The banner is created only on the first open and recorded in
 * f_createdAdBanner; later opens re-show it, and hides do nothing until it exists. Callers poll
 * IsIdled, IsOpened, IsActived or IsClosed to see where the cycle stands.
 */
using UnityEngine;

public class AdBanner : Task {

    private const int PHASE_IDLE      = 0;
    private const int PHASE_OPEN      = 1;
    private const int PHASE_ACTIVE    = 2;
    private const int PHASE_CLOSE     = 3;

    private const int MENU_AD_BANNER      = 0;
    private const int MENU_MAX            = 1;
 
    private static string[] CommonMenuImages = { "common/menu_ad_sample"};
    
    private MenuSprite[] f_menuSprites      = null;
    /// <summary>
    /// Set once the banner exists and never cleared, so later opens only call Show and hides before
    /// the first open are skipped.
    /// </summary>
    private bool         f_createdAdBanner  = false;

    public override void OnAwake() {

		// 親クラスの呼び出し
        base.OnAwake();

		// ポーズグループにシステムを設定
        SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
    }

	// 開始処理
    public override void OnStart() {

		// 親クラスの呼び出し
        base.OnStart();
    }
	
	// 終了処理
	public override void OnDestroy() {
		
		// 親クラスの呼び出し
		base.OnDestroy();
	}

    // 処理
    public override void OnUpdate() {

		// 親クラスの呼び出し
        base.OnUpdate();
        
        // Idle has no case, so an idle banner gets no per-frame work; active reaches _Active,
        // which does nothing, so the banner stays as the open step left it until Close is called.
        switch (GetPhase()) {
            case PHASE_OPEN:
                _Open();
                break;
            case PHASE_ACTIVE:
                _Active();
                break;
            case PHASE_CLOSE:
                _Close();
                break;
        }
    }
    
    //--------------------------------------------------------------------------
    // オープン状態
    //--------------------------------------------------------------------------
    private void _Open() {
        // The update at phase time 0 issues the show request once; later updates in the same phase
        // wait for IsMovingAdBanner to report false, then move to active.
        if (GetPhaseTime() == 0) {  
            OpenAdBanner();
        } else {   
            if(IsMovingAdBanner() == false){
                SetPhase(PHASE_ACTIVE);
            }   
        }
    }

    //--------------------------------------------------------------------------
    // アクティブ状態
    //--------------------------------------------------------------------------
    private void _Active() {
    }

    //--------------------------------------------------------------------------
    // クローズ状態
    //--------------------------------------------------------------------------
    private void _Close() {
        // Mirrors _Open: hide once at phase time 0, then return to idle when IsMovingAdBanner
        // reports false.
        if (GetPhaseTime() == 0) {  
            CloseAdBanner();
        } else {   
            if(IsMovingAdBanner() == false){
                SetPhase(PHASE_IDLE);
            }   
        }
    }

    //--------------------------------------------------------------------------
    // 表示
    //--------------------------------------------------------------------------
    public void Open() {
        // Only records the phase; calling it again while active re-enters the open phase, whose
        // first update calls Show on the existing banner.
        SetPhase(PHASE_OPEN);
    }

    //--------------------------------------------------------------------------
    // 非表示
    //--------------------------------------------------------------------------
    public void Close() {
        SetPhase(PHASE_CLOSE);
    }

    //--------------------------------------------------------------------------
    // 広告バナーを表示
    //--------------------------------------------------------------------------
    private void OpenAdBanner(int time = 5) {

        // The banner is created bottom-anchored on the first open only; the flag is set straight
        // after, so every later open takes the Show branch.
        if(f_createdAdBanner == false){

            string admobPublisherId     = "";

            admobPublisherId = Work.admobDataInfo.androidPublisherId;
            AdBannerObserver.CreateAdMob(admobPublisherId, AdMobPosition.Bottom, 30f, string.Empty);
            f_createdAdBanner = true;
        }else{
            AdBannerObserver.Show();
        }
    }

    //--------------------------------------------------------------------------
    // 広告バナーを非表示
    //--------------------------------------------------------------------------
    private void CloseAdBanner(int time = 5) {
        if(f_createdAdBanner){
            AdBannerObserver.Hide();
        }
    }

    //--------------------------------------------------------------------------
    // 移動中か調べる
    //--------------------------------------------------------------------------
    private bool IsMovingAdBanner() {
        if(f_createdAdBanner == false) return false;

        return false;
    }


    //--------------------------------------------------------------------------
    // 待機状態か
    //--------------------------------------------------------------------------
    public bool IsIdled() {
        return (GetPhase() == PHASE_IDLE ? true : false);
    }

    //--------------------------------------------------------------------------
    // オープン状態か
    //--------------------------------------------------------------------------
    public bool IsOpened() {
        return (GetPhase() == PHASE_OPEN ? true : false);
    }

    //--------------------------------------------------------------------------
    // アクティブ状態か
    //--------------------------------------------------------------------------
    public bool IsActived() {
        return (GetPhase() == PHASE_ACTIVE ? true : false);
    }

    //--------------------------------------------------------------------------
    // クローズ状態か
    //--------------------------------------------------------------------------
    public bool IsClosed() {
        return (GetPhase() == PHASE_CLOSE ? true : false);
    }

    // 表示
    public void Show() {
        // Unlike Open and Close, Show and Hide act at once without touching the phase, and do
        // nothing before the first open has created the banner.
        if(f_createdAdBanner){
            AdBannerObserver.Show();
        }
    }

    // 非表示
    public void Hide() {
        if(f_createdAdBanner){
            AdBannerObserver.Hide();
        }
    }
    
}
