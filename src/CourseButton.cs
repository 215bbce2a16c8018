using UnityEngine;

/// <summary>Names a button for the tutorial course: its group (the screen) and its id.</summary>
public class CourseButton : MonoBehaviour
{
	public string group = string.Empty;
	public string id = string.Empty;
}
