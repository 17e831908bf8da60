/*
 * Data record for one chart pattern row. Prices and price units are longs, while the flat and rise
 * chances are floats with no range check here.
 */
namespace IXNETEC.Business {
	public class IndexChartPattern {
		public int IndexChartPatternId {
			get;
			set;
		}
		
		public int PatternId {
			get;
			set;
		}
		
		public string PatternType {
			get;
			set;
		}
		
		public long IndexPrice {
			get;
			set;
		}
		
		public float PriceFlatChance {
			get;
			set;
		}
		
		public long ChangePriceUnit {
			get;
			set;
		}
		
		public int MaxUnitChange {
			get;
			set;
		}
		
		public float PriceRiseChance {
			get;
			set;
		}
		
		public int PatternCount {
			get;
			set;
		}
	}
}
