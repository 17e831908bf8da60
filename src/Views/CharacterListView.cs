using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// Draws the character that a dialog or panel shows (an investor or a trader) with map atlas
	/// sprites turned to the given angles; it stands in for the 3D render behind those views.
	/// </summary>
	public class CharacterListView : BaseView {
		public Image HeadImage;
		public Image BodyImage;

		// What is shown now (0: not an investor / not a trader).
		public int InvestorId {
			get;
			private set;
		}
		public int TraderId {
			get;
			private set;
		}
		public string Animation {
			get;
			private set;
		}

		public void ShowRenderInvestor(string animation, Vector3 euler, int investorId) {
			Investor investor = UserService.Data.Investors.First(x => x.InvestorId == investorId);
			Render(investorId, 0, animation, euler, null, ViewManager.MapAtlas.GetSprite(investor.ImageName));
		}

		/// <summary>
		/// body is the outfit's image name: "suit01" shows "suit01_stand_body_front_3".
		/// </summary>
		public void ShowRenderTrader(int traderId, string body, string animation, Vector3 euler) {
			Sprite head = ViewManager.GetHeadSprite(UserService.GetTrader(traderId));
			Render(0, traderId, animation, euler, head, ViewManager.MapAtlas.GetSprite(body + "_stand_body_front_3"));
		}

		private void Render(int investorId, int traderId, string animation, Vector3 euler, Sprite head, Sprite body) {
			InvestorId = investorId;
			TraderId = traderId;
			Animation = animation;
			HeadImage.gameObject.SetActive(head != null);
			HeadImage.sprite = head;
			BodyImage.sprite = body;
			transform.localEulerAngles = euler;
		}
	}
}
