/*
 * Plain data class that holds a link type's Guid identifier and code together with a sequence of
 * ProductLink objects; every member is virtual and reads or writes its backing field with no
 * checks.
 */
using System;
using System.Collections.Generic;

namespace Melreza.WebStore.Client
{
    public class LinkType
    {
        private Guid _linkTypeId;
        private string _code;
        private IEnumerable<ProductLink> _productLinks;

        public virtual Guid LinkTypeId
        {
            get { return _linkTypeId; }
            set { _linkTypeId = value; }
        }

        public virtual string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public virtual IEnumerable<ProductLink> ProductLinks
        {
            get { return _productLinks; }
            set { _productLinks = value; }
        }
    }
}
