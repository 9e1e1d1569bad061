namespace Melreza.WebStore.Client
{
	/// <summary>
	/// Values of the Status byte of metadata.
	/// </summary>
	public static class MetadataStatus
	{
		/// <summary>
		/// Metadata whose title and description are to be used.
		/// </summary>
		public const byte IsActive = 0;
	}
}
