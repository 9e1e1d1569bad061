/*
 * A search result with a total count and scored items, each holding string fields by name; a read
 * of Items or Fields never returns null.
 */
#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    public class SearchResult {
        
        private System.Collections.Generic.IEnumerable<SearchResult.Item> _items;
        
        public int Total {
            get;
            set;
        }
        
        public System.Collections.Generic.IEnumerable<SearchResult.Item> Items {
            get {
                // Items may be set to null; the next read stores and returns an empty sequence.
                // Total is set on its own and is not derived from Items.
                if ((_items == null)) {
                    this.Items = System.Linq.Enumerable.Empty<SearchResult.Item>();
                }
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        public class Item {
            
            private System.Collections.Generic.Dictionary<string, string> _fields;
            
            public float Score {
                get;
                set;
            }
            
            public System.Collections.Generic.Dictionary<string, string> Fields {
                get {
                    // The first read, or a read after null was set, creates an empty dictionary
                    // and keeps it, so fields can be added to it straight away.
                    if ((_fields == null)) {
                        this.Fields = new System.Collections.Generic.Dictionary<string, string>();
                    }
                    return this._fields;
                }
                set {
                    this._fields = value;
                }
            }
        }
    }
}
