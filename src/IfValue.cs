using UnityEngine;

/// <summary>
/// 값을 포함한 인터페이스
///   - 현재는 Progress 슬라이더 같은 곳에서 사용한다.
/// </summary>
public interface IfValue
{
    int fValue { get; set; }
}
