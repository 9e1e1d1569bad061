/*
 * Describes a country with an int key, a byte continent key, an optional currency key, a name, two
 * ISO code strings, and the linked Continent, Currency and Regions. Each accessor is a bare field
 * read or write.
 */
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class Country
	{
		private int _countryId;
		public virtual int CountryId { 
			get { return _countryId; }
			set { _countryId = value; }
		}

		private byte _continentId;
		public virtual byte ContinentId { 
			get { return _continentId; }
			set { _continentId = value; }
		}

		/// <summary>
		/// Nullable, so a country may have no currency; Currency can then be null too, though
		/// nothing ties the two together.
		/// </summary>
		private int? _currencyId;
		public virtual int? CurrencyId { 
			get { return _currencyId; }
			set { _currencyId = value; }
		}

		private string _name;
		public virtual string Name { 
			get { return _name; }
			set { _name = value; }
		}

		private string _iSO2Code;
		public virtual string ISO2Code { 
			get { return _iSO2Code; }
			set { _iSO2Code = value; }
		}

		private string _iSO3Code;
		public virtual string ISO3Code { 
			get { return _iSO3Code; }
			set { _iSO3Code = value; }
		}

		private Continent _continent;
		public virtual Continent Continent { 
			get { return _continent; }
			set { _continent = value; }
		}

		private Currency _currency;
		public virtual Currency Currency { 
			get { return _currency; }
			set { _currency = value; }
		}

		private IEnumerable<Region> _regions;
		public virtual IEnumerable<Region> Regions { 
			get { return _regions; }
			set { _regions = value; }
		}
	}
}
