using UnityEngine;


/// <summary>
/// Kinds of battle script events; Count marks the number of kinds, not a kind itself.
/// </summary>
public enum BscDataType
{
	None,
	Hit,
	Sound,
	SFX,
	CameraShake,
	Hold,
	Buff,
	Muso,
	Take,
	Cure,
	FlyItem,
	Count,
}

/// <summary>
/// 관계 타입
/// </summary>
public enum GridDatumPoint
{
	/// <summary>
	/// 페어일 경우 버텍스 0임
	/// </summary>
    Left = 0,

	/// <summary>
	/// 페어 아닌 일반은 버텍스 0임
	/// </summary>
    Center,

	/// <summary>
	/// 페어일 경우 버텍스 1임
	/// </summary>
    Right,
}

/// <summary>
/// PathFind State
/// </summary>
public enum PathFindState
{
	/// <summary>
	/// 박스를 설정하지 않았다.
	/// </summary>
	NoInit,
	
	/// <summary>
	/// 필드 영역 밖임
	/// </summary>
	NotInBound,
	
	/// <summary>
	/// 지나갈수 없는 유닛으로 막혀있다.
	/// </summary>
	HaveObstacle,
	
	/// <summary>
	/// 경로가 없다.
	/// </summary>
	PathNotExist,
	
	/// <summary>
	/// 찾기가 막혀버렸다.
	/// </summary>
	ExpandTooMuch,
	
	/// <summary>
	/// 성공? 
	/// </summary>
	OK
}
