/*
 * Floating board whose two pillar children are switched along with the base colliders. _Idle finds
 * them once, and OnLateUpdate activates or deactivates both whole objects whenever the base z
 * window and state check changes.
 */
using UnityEngine;

public class GimmickBoardFloat : Gimmick {
    
    public GimmickBoardFloat() {
    }

    // 後更新処理
    public override void OnLateUpdate() {
        base.OnLateUpdate();

        // 柱のオブジェクトが取得できてる場合
        if(f_pillarRight != null && f_pillerLeft != null) {
            // 有効でなければ非表示
            gameObject.active = CheckEnable();

            // 表示の場合
            if(gameObject.active) {
                // コライダーの有効状態変更
                if(CheckColliderEnabled()) {
                    // Starts true, so the first check outside the window deactivates both pillars;
                    // after that they change only on a transition.
                    if(!f_pillerEnabled) {
                        f_pillerEnabled = true;
                        // Whole GameObjects are switched rather than a collider component, so the
                        // pillars also disappear from view.
                        f_pillarRight.active = true;
                        f_pillerLeft.active = true;
                    }
                } else {
                    if(f_pillerEnabled) {
                        f_pillerEnabled = false;
                        f_pillarRight.active = false;
                        f_pillerLeft.active = false;
                    }
                }
            }
        }
    }

    // 待機
    override protected void _Idle() {
        // 初期化
        if(phaseTime == 0) {
            // パーツの取得
            foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
                switch(t.gameObject.name) {
                // Names must match exactly, including "pillar_rigt". If either pillar is missing,
                // OnLateUpdate skips pillar switching because it needs both.
                case "pillar_rigt":    // 右の柱
                    f_pillarRight = t.gameObject;
                    break;
                case "pillar_left": // 左の柱
                    f_pillerLeft = t.gameObject;
                    break;
                }
            }
        }
    }

    // プレイ
    override protected void _Play() {
    }

    // 死亡
    override protected void _Kill() {
    }

    // パラメータ
    private GameObject f_pillarRight;
    private GameObject f_pillerLeft;
    private bool f_pillerEnabled = true;
}
