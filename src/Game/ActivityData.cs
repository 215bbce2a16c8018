namespace Game
{
	/// <summary>
	/// The events, bulletins and activities the server reported.
	/// </summary>
	public class ActivityData
	{
		/// <summary>Set when the bulletins are to be shown again.</summary>
		public bool BulletinsDirty;
	}
}
