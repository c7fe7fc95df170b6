/*
 * Bench gimmick that also switches a child BoxCollider named "backrest". _Idle finds the collider
 * and gives it the shared physic material, and OnLateUpdate applies the base z window and state
 * rule to it.
 */
using UnityEngine;

public class GimmickBench : Gimmick {
    
    public GimmickBench() {
    }

    // 後更新処理
    public override void OnLateUpdate() {
        base.OnLateUpdate();

        // 背もたれがある場合
        if(f_backrest != null) {
            // 有効でなければ非表示
            gameObject.active = CheckEnable();

            // 表示の場合
            if(gameObject.active) {
                // コライダーの有効状態変更
                if(CheckColliderEnabled()) {
                    // f_backrestEnabled starts true, so the first check outside the window turns
                    // the backrest off.
                    if(!f_backrestEnabled) {
                        f_backrestEnabled = true;
                        f_backrest.enabled = true;
                    }
                } else {
                    if(f_backrestEnabled) {
                        f_backrestEnabled = false;
                        f_backrest.enabled = false;
                    }
                }
            }
        }
    }

    // 待機
    override protected void _Idle() {
        // 初期化
        if(phaseTime == 0) {
            // 背もたれコライダーの取得
            foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
                if(t.gameObject.name == "backrest") {
                    // The lookup runs while phaseTime is 0. If no child is named "backrest",
                    // f_backrest stays null and the extra switching in OnLateUpdate is skipped.
                    f_backrest = t.gameObject.GetComponent<BoxCollider>();
                    f_backrest.material = Work.objectPhysicMaterial;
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
    private BoxCollider f_backrest;
    private bool f_backrestEnabled = true;
}
