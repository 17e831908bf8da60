using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// Reveals a trader the player earned. The caller turns input off before; it comes back when the
	/// reveal ends. A trader already owned shows the books paid instead.
	/// </summary>
	public class EarnTraderOverlayView : BasePanelView {
		public const float RevealSeconds = 1f;

		public Text TraderNameText;
		public GameObject TraderContainer;
		public Image TraderHeadImage;
		public Image TraderBodyImage;
		public GameObject DuplicateContainer;
		public Image DuplicateRewardIcon;
		public Text DuplicateRewardText;

		public Trader Trader {
			get;
			private set;
		}

		/// <summary>
		/// eventId, eventGachaId and isEventGacha belong to event prizes, which this game doesn't have;
		/// the daily bonus passes 0, 0, false.
		/// </summary>
		public void Init(Trader trader, int eventId, int eventGachaId, int duplicateReward, bool isEventGacha) {
			Trader = trader;
			TraderNameText.text = UserService.GetTranslatedMessage(trader.Name);
			TraderHeadImage.sprite = ViewManager.GetHeadSprite(trader);
			TraderBodyImage.sprite = ViewManager.GetBodySprite(trader);
			DuplicateContainer.SetActive(duplicateReward > 0);
			if (duplicateReward > 0) {
				DuplicateRewardIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(CurrencyType.Learning));
				DuplicateRewardText.text = "+" + Converters.ShortenNumberText(duplicateReward);
			} else {
				TapjoyManager.TrackPremiumUniqueTraderEvent();
			}

			// The trader grows in over the first half, then input comes back.
			TraderContainer.transform.localScale = Vector3.zero;
			Sequence seq = DOTween.Sequence();
			seq.Append(TraderContainer.transform.DOScale(Vector3.one, RevealSeconds / 2).SetEase(Ease.OutExpo));
			seq.AppendInterval(RevealSeconds / 2);
			seq.OnComplete(() => {
				ViewManager.EnableGraphicRaycaster(true);
			}).Play();
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}
	}
}
