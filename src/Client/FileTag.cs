/*
 * Attaches one string tag to a file, holding the FileId key and the File object separately; a file
 * with several tags needs several FileTag rows.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class FileTag
	{
		private Guid _fileTagId;
		public virtual Guid FileTagId { 
			get { return _fileTagId; }
			set { _fileTagId = value; }
		}

		private Guid _fileId;
		public virtual Guid FileId { 
			get { return _fileId; }
			set { _fileId = value; }
		}

		private string _tag;
		public virtual string Tag { 
			get { return _tag; }
			set { _tag = value; }
		}

		private File _file;
		public virtual File File { 
			get { return _file; }
			set { _file = value; }
		}
	}
}
