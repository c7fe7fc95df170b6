/*
 * Falling signboard. Idle does nothing. After Play(), _Play finds the "board" and
 * "gimmick_shadow_01" children, tips the board back 20 degrees and moves the shadow 20 units per
 * phase step, then sets the final pose at step 5 and requests kill. It also holds a durability
 * counter seeded from game setting 9.
 */
using UnityEngine;

public class GimmickBoard : Gimmick {
    
    public GimmickBoard() {
    }

    // 待機
    override protected void _Idle() {
    }

    // プレイ
    override protected void _Play() {

        // 初期化
        if(phaseTime == 0) {
            // 親コライダーの取得
            foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
                switch(t.gameObject.name) {
                case "board":
                    f_board = t.gameObject;
                    break;

                case "gimmick_shadow_01":
                    f_shadow = t.gameObject;
                    break;
                }
            }
        }

        // 看板が落ちていく動き
        if(phaseTime == 5) {
            // Below step 5 the pose is linear; for example, phaseTime 2 gives -40 degrees and
            // shadow z -40. Step 5 uses the final angle -106.127 instead of -100 and then ends
            // play.
            f_board.transform.localRotation = Quaternion.Euler(-106.127F, 0F, 0F);
            f_shadow.transform.localPosition = new Vector3(0, 1F, -100F);
            SetPhase(PHASE_KILL);
        } else {
            f_board.transform.localRotation = Quaternion.Euler(-20F * phaseTime, 0F, 0F);
            f_shadow.transform.localPosition = new Vector3(0, 1F, -20F * phaseTime);
        }
    }

    // 死亡
    override protected void _Kill() {
    }

    // 最大耐久力の追加
    public void AddDurability(int durability) {
        // Adds to the running total that GetDurability reports.
        f_durability += durability;
    }

    // 最大耐久力の取得
    public int GetDurability() {
        return f_durability;
    }

    // パラメータ
    private GameObject f_board;
    private GameObject f_shadow;
    /// <summary>
    /// The initializer reads Work.gameSettingParamList when the object is constructed, so the list
    /// must be filled first; the int cast truncates.
    /// </summary>
    private int f_durability = (int) Work.gameSettingParamList[9];
}
