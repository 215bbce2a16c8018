/// <summary>
/// The tutorial course: the steps a new player goes through.
/// </summary>
public static class CourseManager
{
	/// <summary>The first step: the training level.</summary>
	public static string StartStep {
		get { return "EnterLevel_1"; }
	}
}
