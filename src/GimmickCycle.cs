/*
 * Bicycle that rides across the course. _Idle finds the "gimmick_1060" or "gimmick_1061" child and
 * makes sure it has a BoxCollider. When z reaches -10 it picks the direction from that name and
 * starts play, where x moves by game setting 8 on each update. OnLateUpdate switches that collider
 * with the base window rule.
 */
using UnityEngine;

public class GimmickCycle : Gimmick {
    
    public GimmickCycle() {
    }

    // 後更新処理
    public override void OnLateUpdate() {
        base.OnLateUpdate();

        if(f_boxCollider != null) {
            // 有効でなければ非表示
            gameObject.active = CheckEnable();

            // 表示の場合
            if(gameObject.active) {
                // コライダーの有効状態変更
                if(CheckColliderEnabled()) {
                    // The flag starts true, so the first check outside the window disables the
                    // collider.
                    if(!f_boxColliderEnabled) {
                        f_boxColliderEnabled = true;
                        f_boxCollider.enabled = true;
                    }
                } else {
                    if(f_boxColliderEnabled) {
                        f_boxColliderEnabled = false;
                        f_boxCollider.enabled = false;
                    }
                }
            }
        }
    }

    // 待機
    override protected void _Idle() {
        // 初期化
        if(phaseTime == 0) {
            // 子オブジェクトの取得
            foreach(Transform t in f_models[MODEL_GIMMICK].transform) {
                // One of these two children must exist under the model, because f_object is
                // dereferenced right after the loop.
                if(t.gameObject.name == "gimmick_1060" || t.gameObject.name == "gimmick_1061") {
                    f_object = t.gameObject;
                    break;
                }
            }

            // An existing BoxCollider is reused untouched. Only a newly added one gets center
            // (0,200,50), size (140,260,200) and the shared material.
            f_boxCollider = f_object.GetComponent("BoxCollider") as BoxCollider;
            if(f_boxCollider == null) {
                f_boxCollider = f_object.AddComponent("BoxCollider") as BoxCollider;
                    f_boxCollider.center = new Vector3(0, 200, 50);
                    f_boxCollider.size = new Vector3(140, 260, 200);
                f_boxCollider.material = Work.objectPhysicMaterial;
            }
        }

        // 出現位置に入ったらプレイ状態に移行
        if(f_models[MODEL_GIMMICK].GetGlobalPosition().z >= GIMMICK_COLLISION_ENTRY_START) {
            // 自転車の向きを決定
            switch(f_object.gameObject.name) {
            // Name 1060 gives Left and 1061 gives Right, decided on the update the z threshold is
            // crossed.
            case "gimmick_1060":
                SetDirection(Direction.Left);
                break;
            case "gimmick_1061":
                SetDirection(Direction.Right);
                break;
            }
            SetPhase(PHASE_PLAY);
        }
    }

    // プレイ
    override protected void _Play() {

        // 移動
        Vector3 position = f_models[MODEL_GIMMICK].GetPosition();

        // (int)Left is 0, so Left moves +x and Right moves -x. For example, with setting 3 and
        // Left, x 0 becomes 3.
        float moveX = position.x + Work.gameSettingParamList[8] * (((int) GetDirection() == 0) ? 1F : -1F);

        f_models[MODEL_GIMMICK].SetPosition(moveX, position.y, position.z);
    }

    // 死亡
    override protected void _Kill() {
    }

    // パラメータ
    GameObject f_object;
    BoxCollider f_boxCollider;
    bool f_boxColliderEnabled = true;
}
