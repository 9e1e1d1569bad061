/*
 * Holds a content item with title, subtitle, body text, meta title and description, a code, a byte
 * status, audit fields and an optional main image. All members are field-backed accessors with no
 * logic, so any check on them has to come from the caller.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class StandardContent
	{
		private Guid _contentItemId;
		public virtual Guid ContentItemId { 
			get { return _contentItemId; }
			set { _contentItemId = value; }
		}

		private string _title;
		public virtual string Title { 
			get { return _title; }
			set { _title = value; }
		}

		/// <summary>
		/// Unlike ImageId on the banner and block classes, MainImageId is nullable, so an item
		/// without an image stores null here; MainImage is a separate field and is not cleared
		/// along with it.
		/// </summary>
		private Guid? _mainImageId;
		public virtual Guid? MainImageId { 
			get { return _mainImageId; }
			set { _mainImageId = value; }
		}

		private string _content;
		public virtual string Content { 
			get { return _content; }
			set { _content = value; }
		}

		private string _subtitle;
		public virtual string Subtitle { 
			get { return _subtitle; }
			set { _subtitle = value; }
		}

		private string _metaTitle;
		public virtual string MetaTitle { 
			get { return _metaTitle; }
			set { _metaTitle = value; }
		}

		private string _metaDescription;
		public virtual string MetaDescription { 
			get { return _metaDescription; }
			set { _metaDescription = value; }
		}

		private string _code;
		public virtual string Code { 
			get { return _code; }
			set { _code = value; }
		}

		/// <summary>
		/// Status is a raw byte; no range or meaning is checked here.
		/// </summary>
		private byte _status;
		public virtual byte Status { 
			get { return _status; }
			set { _status = value; }
		}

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

		private ExtendedFile _mainImage;
		public virtual ExtendedFile MainImage { 
			get { return _mainImage; }
			set { _mainImage = value; }
		}
	}
}
