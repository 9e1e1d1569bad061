namespace Melreza.WebStore.Client
{
	/// <summary>
	/// The kind of a catalog file.
	/// </summary>
	public enum FileType
	{
		Picture
	}
}
