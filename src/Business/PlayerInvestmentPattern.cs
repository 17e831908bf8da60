/*
 * Pattern row linked to an investment only by InvestmentId; Accuracy is a float and the rest are
 * ints.
 */
namespace IXNETEC.Business {
	public class PlayerInvestmentPattern {

		public int PlayerInvestmentPatternId {
			get;
			set;
		}
		
		public int InvestmentId {
			get;
			set;
		}
		
		public int Pattern {
			get;
			set;
		}
		
		public float Accuracy {
			get;
			set;
		}
		
		public int ChangePriceBound {
			get;
			set;
		}
		
		public int Count {
			get;
			set;
		}
	}
}
