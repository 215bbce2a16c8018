using UnityEngine;

/// <summary>
/// Animation queries that describe the last played clip.
/// </summary>
public interface ICharAnimation
{
    /// <summary>
    /// 피격 모션 상태를 반환한다.
    /// </summary>
    /// <returns></returns>
    CharAnimation.HitAnimeState GetHitAnimeState();

    /// <summary>
    /// 마지막에 플레이한 애니메이션이 공격 스킬인지 검사한다.
    /// </summary>
    /// <returns>마지막에 플레이한 애니메이션이 공격 스킬이면 true, 아니면 false</returns>
    bool IsAttackSkill();

    /// <summary>
    /// 마지막에 플레이한 애니메이션이 무소 스킬인지 검사한다.
    /// </summary>
    /// <returns>마지막에 플레이한 애니메이션이 무소 스킬이면 true, 아니면 false</returns>
    bool IsMusoSkill();
}
