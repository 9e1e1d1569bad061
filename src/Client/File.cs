/*
 * Plain data holder for a catalog file. Every virtual property reads or writes its backing field,
 * with no validation or defaulting. A carrier's File instance is handed to ImageViewModel together
 * with the carrier name when the basket is shown.
 */
namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A file of the catalog, such as a product picture or a brand logo. Path is an application-relative URL.
	/// </summary>
	public class File
	{
		private System.Guid _fileId;
		private string _name;
		private string _title;
		private string _alternateText;
		private string _description;
		private string _path;
		/// <summary>
		/// FileType values are not interpreted here; whatever value is assigned is stored and
		/// returned unchanged.
		/// </summary>
		private FileType _type;
		
		public virtual System.Guid FileId
		{
			get
			{
				return _fileId;
			}

			set {
			_fileId = value;
			}
		}

		public virtual string Name
		{
			get
			{
				return _name;
			}

			set {
			_name = value;
			}
		}

		public virtual string Title
		{
			get
			{
				return _title;
			}

			set {
			_title = value;
			}
		}

		public virtual string AlternateText
		{
			get
			{
				return _alternateText;
			}

			set {
			_alternateText = value;
			}
		}

		public virtual string Description
		{
			get
			{
				return _description;
			}

			set {
			_description = value;
			}
		}

		public virtual string Path
		{
			get
			{
				return _path;
			}

			set {
			_path = value;
			}
		}

		public virtual FileType Type
		{
			get
			{
				return _type;
			}

			set {
			_type = value;
			}
		}
	}
}
