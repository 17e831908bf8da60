/*
 * Chart pattern kind strings, each equal to its constant's name.
 */
namespace IXNETEC.Business {
	public class IndexChartPatternType {
		public const string Bull = "Bull";
		public const string Bear = "Bear";
		public const string Stable = "Stable";
	}
}
