/*
 * Rolling cat ball. Idle finds the "gimmick_2030_00" child, and once the model's global z reaches
 * -10 it plays se_catlump and enters play. Play fixes the direction from the gimmick id, then on
 * each update shifts x by game setting 8 and spins the child 2 degrees. A roll count is held for
 * callers.
 */
using UnityEngine;

public class GimmickCatBall : Gimmick {

    public GimmickCatBall() {
    }

    // 待機
    override protected void _Idle() {
        // 初期化
        if(phaseTime == 0) {
            // 輪っかの取得
            foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
                if(t.gameObject.name == "gimmick_2030_00") {
                    f_object = t.gameObject;
                    break;
                }
            }
        }

        // 出現位置に入ったらプレイ状態に移行
        if(f_models[MODEL_GIMMICK].GetGlobalPosition().z >= GIMMICK_COLLISION_ENTRY_START) {
            // The phase changes on the same update, so the sound plays once as the threshold is
            // crossed.
            soundPlayer.PlaySeOneShot("se_catlump");
            SetPhase(PHASE_PLAY);
        }
    }

    // プレイ
    override protected void _Play() {
        // 初期化
        if(phaseTime == 0) {
            // "2032" is 50/50 because Random.Range's int upper bound is exclusive (0–49 gives
            // Left). Any other id keeps the field's default Left, the enum's zero value.
            switch(f_gimmickId) {
            case "2030":    //右から来るキャットボール
                SetDirection(Direction.Left);
                break;

            case "2031":    // 左から来るキャットボール
                SetDirection(Direction.Right);
                break;

            case "2032":    // 左右ランダムのキャットボール
                SetDirection(Random.Range(0, 100) < 50 ? Direction.Left : Direction.Right);
                break;
            }
        }

        // 移動
        Vector3 position = f_models[MODEL_GIMMICK].GetPosition();

        // For example, with setting 4 and Right, x 10 becomes 14; with Left it becomes 6.
        float rollX = position.x + Work.gameSettingParamList[8] * ((GetDirection() == Direction.Right) ? 1F : -1F);

        f_models[MODEL_GIMMICK].SetPosition(rollX, position.y, position.z);

        // Roll
        f_object.transform.Rotate(0f, 0f, (GetDirection() == Direction.Right) ? -2f : 2f);
    }

    // 死亡
    override protected void _Kill() {
    }

    // キャットボールオブジェクトの取得
    public GameObject GetCatBallObject() {
        return f_object;
    }

    // 回転数の取得
    public int GetRollCount() {
        return f_rollCount;
    }

    // 回転数の追加
    public void AddRollCount(int count) {
        // Adds to the total returned by GetRollCount; nothing here resets it.
        f_rollCount += count;
    }

    // パラメータ
    private GameObject f_object;
    private int f_rollCount;
}
