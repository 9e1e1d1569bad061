/*
 * Holds a list of titled content blocks with images, and a separate flag for when there are no
 * content items.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class ReinsuranceBlockViewModel
    {
        private IEnumerable<ReinsuranceBlock> _reinsuranceBlocks;

        public bool NoContentItems { get; set; }

        public IEnumerable<ReinsuranceBlock> ReinsuranceBlocks
        {
            get
            {
                // A null list is replaced by an empty one on read, so the list is never null when
                // read and NoContentItems is the only sign of missing content.
                if (this._reinsuranceBlocks == null)
                {
                    this.ReinsuranceBlocks = Enumerable.Empty<ReinsuranceBlock>();
                }
                return this._reinsuranceBlocks;
            }

            set
            {
                this._reinsuranceBlocks = value;
            }
        }

        public class ReinsuranceBlock
        {
            public string Title { get; set; }

            public string Content { get; set; }

            public ImageViewModel Image { get; set; }
        }
    }
}
