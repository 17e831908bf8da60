using UnityEngine.UI;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// The borrowing variant of a recommendation (offices with a margin rate): the trader lends
	/// BorrowAmount of the price, so the player pays only the rest.
	/// </summary>
	public class TraderInvestmentMarginalPanelView : TraderInvestmentPanelView {
		public Text BorrowText;

		public override void Init(UserTraderInvestment investment) {
			ShowInvestment(investment);
		}

		public override void UpdateTranslateText() {
			base.UpdateTranslateText();
			BorrowText.text = Converters.ShortenNumberText(UserTraderInvestment.BorrowAmount);
		}

		/// <summary>Accepting is what the "JapanMargineTradeAcceptButton" tutorial step waits for.</summary>
		public override void OnAcceptButtonClick() {
			if (Accept()) {
				UserService.CheckFinishTutorial("JapanMargineTradeAcceptButton");
			}
		}
	}
}
