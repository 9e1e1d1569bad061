/*
 * Extends File with four sequences of items that use the file. Category banners, home banners and
 * reinsurance blocks use it as their image, and standard contents use it as their main image. Each
 * is a plain virtual property that stores the assigned reference.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ExtendedFile : File
	{
		/// <summary>
		/// Each collection is null until assigned, so callers must check for null before
		/// enumerating it.
		/// </summary>
		private IEnumerable<Category_Banner> _imageCategory_Banners; 
		private IEnumerable<Home_Banner> _imageHome_Banners; 
		private IEnumerable<Reinsurance_Block> _imageReinsurance_Blocks; 
		private IEnumerable<StandardContent> _mainImageStandardContents; 
		
		public virtual IEnumerable<Category_Banner> ImageCategory_Banners
		{
			get
			{
				return _imageCategory_Banners; 
			}

			set {
			_imageCategory_Banners = value;
			}
		} 

		public virtual IEnumerable<Home_Banner> ImageHome_Banners
		{
			get
			{
				return _imageHome_Banners; 
			}

			set {
			_imageHome_Banners = value;
			}
		} 

		public virtual IEnumerable<Reinsurance_Block> ImageReinsurance_Blocks
		{
			get
			{
				return _imageReinsurance_Blocks; 
			}

			set {
			_imageReinsurance_Blocks = value;
			}
		} 

		public virtual IEnumerable<StandardContent> MainImageStandardContents
		{
			get
			{
				return _mainImageStandardContents; 
			}

			set {
			_mainImageStandardContents = value;
			}
		} 		
	}
}
