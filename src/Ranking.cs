/*
 * A task whose lifecycle overrides each call only the matching base Task method, so the shown
 * hooks add no behavior of their own.
 */
using UnityEngine;

public class Ranking : Task
{
    public Ranking()
    {
    }

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnSuspend()
    {
        base.OnSuspend();
    }

    public override void OnResume()
    {
        base.OnResume();
    }
}
