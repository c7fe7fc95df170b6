using UnityEngine;

// Skeleton: members only; the menus/run/shop issue writes the behaviour.
/// <summary>
/// One effect at a world position, created with AddTask("Effect", ...) and often parented to a
/// character or gimmick with SetParent.
/// </summary>
public class Effect : Task
{
	private EffectType f_effectType;

	/// <summary>
	/// Starts the effect. What option and option2 mean depends on the type (see EffectType).
	/// </summary>
	public void PlayEffect(EffectType effectType, Vector3 position, int option = 0, int option2 = 0)
	{
		f_effectType = effectType;
	}

	/// <summary>
	/// Stops an effect that runs until told to end.
	/// </summary>
	public void EndEffect()
	{
	}

	public EffectType GetEffectType()
	{
		return f_effectType;
	}
}
