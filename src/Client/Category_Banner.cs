/*
 * Stores a banner content item: link Url and tab flag, content text, an image referenced by both
 * ImageId and an ExtendedFile, a code and status, and audit fields for creation and last change.
 * Each property only reads or writes its field, and no audit value is stamped automatically.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class Category_Banner
	{
		private Guid _contentItemId;
		public virtual Guid ContentItemId { 
			get { return _contentItemId; }
			set { _contentItemId = value; }
		}

		private string _url;
		public virtual string Url { 
			get { return _url; }
			set { _url = value; }
		}

		/// <summary>
		/// Nullable, so there are three states: true, false and unset.
		/// </summary>
		private bool? _new_Tab;
		public virtual bool? New_Tab { 
			get { return _new_Tab; }
			set { _new_Tab = value; }
		}

		private string _content;
		public virtual string Content { 
			get { return _content; }
			set { _content = value; }
		}

		/// <summary>
		/// ImageId is non-nullable, unlike StandardContent.MainImageId; it always holds some Guid,
		/// whereas Image may be null.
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

		private byte _status;
		public virtual byte Status { 
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// Plain DateTime, with no offset or kind enforced, unlike the DateTimeOffset dates on
		/// Catalog.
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
