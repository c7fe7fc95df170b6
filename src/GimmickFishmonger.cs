/// <summary>
/// Fish monger with no phase behaviour; its collider check keeps only the -10 to 35 z window, so
/// super silvervine and invincible time do not switch its colliders off.
/// </summary>
public class GimmickFishmonger : Gimmick {

    public GimmickFishmonger() {
    }

    // 待機
    override protected void _Idle() {
    }

    // プレイ
    override protected void _Play() {
    }

    // 死亡
    override protected void _Kill() {
    }

    // コライダーの有効状態チェック
    override protected bool CheckColliderEnabled() {
        bool enabled = false;
        if(f_models[MODEL_GIMMICK] != null) {
            if(f_models[MODEL_GIMMICK].GetGlobalPosition().z >= GIMMICK_COLLISION_ENTRY_START) {
                if(f_models[MODEL_GIMMICK].GetGlobalPosition().z <= GIMMICK_COLLISION_ENTRY_END) {
                    enabled = true;
                }
            }
        }
        return enabled;
    }
}
