using UnityEngine;

/// <summary>
/// Character control hooks used by animation events.
/// </summary>
public interface ICharController
{
	/// <summary>
	/// 이동 속도 
	/// </summary>
	/// <returns>The move speed.</returns>
    float GetMoveSpeed();

    void OnHurtAnimeWithEvent(CHurtInfo hurt_info);
}
