using UnityEngine;

/// <summary>
/// 액터에서 이벤트 받기용 인터페이스
/// </summary>
public interface IHUDControllerActor
{
	// 좌측상단 버튼
    void OnHCButton1();

	// 공격버튼
    void OnHCButton2();

	// 무소버튼
    void OnHCButton3();

    void OnHCButton4();
    void OnHCButton5();
    void OnHCButton6();
}
