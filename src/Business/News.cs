/*
 * Data record for one news row, with an int PriceChangeFactor and an investment id.
 */
namespace IXNETEC.Business {
	public class News {
		public int NewsId {
			get;
			set;
		}
		
		public string Name {
			get;
			set;
		}
		
		public string Description {
			get;
			set;
		}
		
		public string NewsType {
			get;
			set;
		}
		
		public int InvestmentId {
			get;
			set;
		}
		
		public int PriceChangeFactor {
			get;
			set;
		}
	}
}
