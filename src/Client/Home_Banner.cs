/*
 * Holds a banner content item with the same members as Category_Banner, declared separately rather
 * than inherited, so a change to one class is not reflected in the other. Every property is a
 * plain field-backed accessor.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class Home_Banner
	{
		private Guid _contentItemId;
		public virtual Guid ContentItemId { 
			get { return _contentItemId; }
			set { _contentItemId = value; }
		}

		/// <summary>
		/// Nullable flag with three states: true, false or unset.
		/// </summary>
		private bool? _new_Tab;
		public virtual bool? New_Tab { 
			get { return _new_Tab; }
			set { _new_Tab = value; }
		}

		private string _url;
		public virtual string Url { 
			get { return _url; }
			set { _url = value; }
		}

		private string _content;
		public virtual string Content { 
			get { return _content; }
			set { _content = value; }
		}

		/// <summary>
		/// ImageId and Image are separate fields; setting Image does not update ImageId.
		/// </summary>
		private Guid _imageId;
		public virtual Guid ImageId { 
			get { return _imageId; }
			set { _imageId = value; }
		}

		private string _code;
		public virtual string Code { 
			get { return _code; }
			set { _code = value; }
		}

		/// <summary>
		/// Status is a raw byte with no range check, so any value from 0 to 255 is accepted.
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

		/// <summary>
		/// Audit fields are plain settable values; this class never fills them itself.
		/// </summary>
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
