/*
 * Skill categories, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum SkillType
{
    Passive,
    Capton,
    Active,
    SkillBook,
}
