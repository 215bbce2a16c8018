using UnityEngine;

/// <summary>
/// 페이지가 열리고 닫힐 때 연결되어 있는 UI객체도 연결해서 보여준다.
/// DlgLeaderSelect.Activate() --> [DlgCardAlbum.LinkedShow()] DlgCardAlbum.Activate()
/// DlgLeaderSelect.Clear() ---> [DlgCardAlbum.LinkedHide()] DlgCardAlbum.Clear()
/// </summary>
public interface ILinkedPage
{
	void LinkedShow();
	void LinkedHide();
}
