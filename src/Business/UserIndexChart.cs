using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The index chart of one office: the last four points, the points still to come and the pattern
	/// that draws them.
	/// </summary>
	public class UserIndexChart {
		[PrimaryKey]
		public int WorldMapId {
			get;
			set;
		}

		public int RemainRefreshTime {
			get;
			set;
		}

		public long ChartIndex7 {
			get;
			set;
		}

		public long ChartIndex8 {
			get;
			set;
		}

		public long ChartIndex9 {
			get;
			set;
		}

		public long ChartIndexCurrent {
			get;
			set;
		}

		/// <summary>
		/// A key of UserService.IndexChartPatternToTypeDict (IndexChartPattern.PatternId).
		/// </summary>
		public int CurrentPattern {
			get;
			set;
		}

		public int RemainPatternCount {
			get;
			set;
		}

		[Ignore]
		public List<long> NextChartIndexPoints {
			get;
			set;
		} = new List<long> ();

		/// <summary>
		/// NextChartIndexPoints as stored in the save ("1000,1010,...").
		/// </summary>
		public string NextChartIndexPointsText {
			get { return string.Join (",", NextChartIndexPoints); }
			set { NextChartIndexPoints = value.Split (',').Select (long.Parse).ToList (); }
		}
	}
}
