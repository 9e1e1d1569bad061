namespace Melreza.WebStore.Client
{
	/// <summary>
	/// Values of the Status byte of content items (banners, reinsurance blocks, password questions, standard
	/// contents).
	/// </summary>
	public static class StatusType
	{
		/// <summary>
		/// A published content item.
		/// </summary>
		public const byte Ok = 0;
	}
}
