/*
 * Holds a content block with a title, text, an image kept as both ImageId and an ExtendedFile, a
 * code, a byte status and audit fields, all as plain field-backed properties. Unlike the banner
 * classes, it has no Url or New_Tab.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class Reinsurance_Block
	{
		private Guid _contentItemId;
		public virtual Guid ContentItemId { 
			get { return _contentItemId; }
			set { _contentItemId = value; }
		}

		private string _content;
		public virtual string Content { 
			get { return _content; }
			set { _content = value; }
		}

		/// <summary>
		/// ImageId is non-nullable, so some Guid is always present even when Image is null.
		/// </summary>
		private Guid _imageId;
		public virtual Guid ImageId { 
			get { return _imageId; }
			set { _imageId = value; }
		}

		private string _title;
		public virtual string Title { 
			get { return _title; }
			set { _title = value; }
		}

		private string _code;
		public virtual string Code { 
			get { return _code; }
			set { _code = value; }
		}

		private byte _status;
		public virtual byte Status { 
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// Dates and user names are stored as assigned; the class does not stamp them on creation
		/// or change.
		/// </summary>
		private DateTime _creationDate;
		public virtual DateTime CreationDate { 
			get { return _creationDate; }
			set { _creationDate = value; }
		}

		private DateTime _lastModificationDate;
		public virtual DateTime LastModificationDate { 
			get { return _lastModificationDate; }
			set { _lastModificationDate = value; }
		}

		private string _creatorUserName;
		public virtual string CreatorUserName { 
			get { return _creatorUserName; }
			set { _creatorUserName = value; }
		}

		private string _lastModificatorUserName;
		public virtual string LastModificatorUserName { 
			get { return _lastModificatorUserName; }
			set { _lastModificatorUserName = value; }
		}

		private ExtendedFile _image;
		public virtual ExtendedFile Image { 
			get { return _image; }
			set { _image = value; }
		}
	}
}
