/*
 * Decoration type strings, plus an array of all thirteen in declaration order. Several values
 * contain spaces, such as "Boss Spot", so stored data must match the exact text rather than the
 * identifier.
 */
namespace IXNETEC.Business {
	public class DecorationType {
		public const string Desk = "Desk";
		public const string Computer = "Computer";
		public const string Entertainment = "Entertainment";
		public const string DecorationPiece = "Decoration Piece"; // 배경에 깔리는 가구
		public const string WallPiece = "Wall Piece";
		public const string OfficePiece = "Office Piece";
		public const string OfficeCompanion = "Office Companion";
		public const string Chair = "Chair";
		public const string FortuneSpot = "Fortune Spot";
		public const string Mat = "Mat";
		public const string BossSpot = "Boss Spot";
		public const string BossFailSpot = "Boss Fail Spot";
		public const string Background = "Background";
		
		/// <summary>
		/// This array has to be extended by hand whenever a constant is added above.
		/// </summary>
		public static string[] DecorationTypeArr = new string[]{
			Desk,
			Computer,
			Entertainment,
			DecorationPiece,
			WallPiece,
			OfficePiece,
			OfficeCompanion,
			Chair,
			FortuneSpot,
			Mat,
			BossSpot,
			BossFailSpot,
			Background,
		};
	}
}
