/*
 * Renders one day tile of the daily bonus calendar. Init compares the tile's day with the current
 * bonus day to choose the background, the label, the tick, the spinning highlight and the "not
 * owned" overlay. It then picks a reward icon by reward type and fits that icon to a fixed box. In
 * claim mode, the current day's tick pops in on a timed sequence, after which the callback given
 * to Init receives this tile's bonus. Update keeps the highlight spinning while it is visible.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DG.Tweening;
using Melsatra;
using IXNETEC.Business;
using IXNETEC.Common;
using IXNETEC.Common.LangResources;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace IXNETEC.Views
{
    public class DailyBonusElementView : BaseElementView
    {
        public Sprite SpriteRareBg;
        public Sprite SpriteNormalBg;
        public Image ImageBg;
        public Image ImageImageTick;
        public Image ImageItem;
        public Image ImageTraderHead;
        public Image ImageTraderBody;
        public Image ImageNotOwned;
        public Image RotateBg;
        public Text TextDay;
        public Text TextClaim;

        private DailyBonus _dailyBonus;
        private Action<DailyBonus> _cb;
        private bool _isCurrent;

        /// <summary>
        /// Tile states by day: earlier days get a tick; the current day gets the rare background, a
        /// claim label and the spinning highlight; later days get a day label and the not-owned
        /// overlay. isClaim decides whether the current day is animated and reported through cb.
        /// </summary>
        public void Init(DailyBonus dailyBonus, DailyBonus currentDailyBonus, Action<DailyBonus> cb, bool isClaim)
        {
            _dailyBonus = dailyBonus;
            _cb = cb;
            ImageTraderHead.gameObject.SetActive(false);
            ImageTraderBody.gameObject.SetActive(false);
            ImageItem.gameObject.SetActive(true);

            ImageImageTick.gameObject.SetActive(dailyBonus.Day < currentDailyBonus.Day);
            if (dailyBonus.Day == currentDailyBonus.Day)
            {
                ImageBg.sprite = SpriteRareBg;
                TextDay.gameObject.SetActive(false);
                TextClaim.gameObject.SetActive(true);
                // The claim label's own text from the prefab is used as the translation key.
                TextClaim.text = UserService.GetTranslatedMessage(TextClaim.text);
            }
            else
            {
                ImageBg.sprite = SpriteNormalBg;
                TextDay.text = string.Format(UserService.GetTranslatedMessage("DAY {0}"), dailyBonus.Day);
                TextDay.gameObject.SetActive(true);
                TextClaim.gameObject.SetActive(false);

            }


            // Reward types not matched below leave whatever sprite ImageItem already holds.
            if (dailyBonus.RewardType == "MaxCoin")
            {
                ImageItem.sprite = ViewManager.UIAtlas.GetSprite("icon_coin");
            }
            else if (dailyBonus.RewardType == "Gem")
            {
                ImageItem.sprite = ViewManager.UIAtlas.GetSprite("icon_gem");
            }
            else if (dailyBonus.RewardType == "Learning")
            {
                ImageItem.sprite = ViewManager.UIAtlas.GetSprite("icon_learning");
            }
            else if (dailyBonus.RewardType == "Skill")
            {
                ImageItem.sprite = ViewManager.IconAtlas.GetSprite(string.Format("skill_{0}", dailyBonus.RewardId));
            }
            else if (dailyBonus.RewardType == "Trader")
            {
                // A Trader reward is drawn as separate head and body images instead of ImageItem.
                // If the trader can't be found, no reward image is shown.
                Trader rewardTrader = UserService.GetTrader(dailyBonus.RewardId);
                if (rewardTrader != null)
                {
                    ImageTraderHead.gameObject.SetActive(true);
                    ImageTraderBody.gameObject.SetActive(true);
                    ImageItem.gameObject.SetActive(false);

                    ImageTraderHead.sprite = ViewManager.GetHeadSprite(rewardTrader);
                    ImageTraderBody.sprite = ViewManager.GetBodySprite(rewardTrader);

                    CommonUIFunction.AdjustTraderHeadImage(ImageTraderHead, 0f);
                    CommonUIFunction.AdjustTraderBodyImage(ImageTraderBody, 0f);

                }
                else
                {
                    ImageItem.gameObject.SetActive(false);
                }

            }
            else if (dailyBonus.RewardType == "PlayCustom")
            {
                // The custom item id depends on the player's gender: RewardId for male players,
                // RewardIdFemale otherwise.
                PlayerCustom rewardPlayerCustom = UserService.GetPlayerCustom(UserService.UserPlayer.IsMale()? dailyBonus.RewardId : dailyBonus.RewardIdFemale);
                if (rewardPlayerCustom != null)
                {
                    ImageItem.sprite = ViewManager.MapAtlas.GetSprite(rewardPlayerCustom.GetDisplaySpriteName());
                }
                else
                {
                    ImageItem.gameObject.SetActive(false);
                }
            }

            else if (dailyBonus.RewardType == "Token")
            {
                ImageItem.sprite = ViewManager.UIAtlas.GetSprite("icon_token");
            }
            // Runs after the sprite is chosen, because the resize starts from the sprite's native
            // size and reads the stored _dailyBonus.
            UpdateImageItemSize();

            RotateBg.gameObject.SetActive(dailyBonus.Day == currentDailyBonus.Day);
            ImageNotOwned.gameObject.SetActive(dailyBonus.Day > currentDailyBonus.Day);
            // This final assignment decides the tick: shown for past days and the current day,
            // hidden for later days.
            ImageImageTick.gameObject.SetActive(dailyBonus.Day <= currentDailyBonus.Day);

            if (isClaim)
            {
                if (dailyBonus.Day == currentDailyBonus.Day)
                {
                    // Claim animation: the tick starts at zero scale, waits 2 s, grows to full
                    // size over 0.5 s and holds 1.5 s, so the callback fires about 4 s after Init.
                    ImageImageTick.transform.localScale = Vector3.zero;
                    Sequence seq = DOTween.Sequence();
                    seq.AppendInterval(2);
                    seq.Append(ImageImageTick.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutExpo));
                    seq.AppendInterval(1.5f);
                    seq.OnComplete(() =>
                    {
                        _cb(_dailyBonus);
                    }).Play();

                }
            }
            else
            {
                if (dailyBonus.Day == currentDailyBonus.Day)
                {
                    // Outside claim mode the current day is not yet claimed, so its tick and claim
                    // label are hidden.
                    ImageImageTick.gameObject.SetActive(false);
                }
                TextClaim.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Resizes ImageItem so its longer side equals the target size while keeping the aspect
        /// ratio. For example, a 40x20 native sprite with target 20 gives multiple 0.5 and ends at
        /// 20x10. Square sprites take the height branch, with the same result.
        /// </summary>
        private void UpdateImageItemSize()
        {
            ImageItem.SetNativeSize();
            float targetSize = 0;
            if (_dailyBonus.RewardType == "Trader")
            {
                targetSize = 30f;
            }
            else
            {
                targetSize = 20f;
            }
            float multiple = ImageItem.rectTransform.GetWidth() > ImageItem.rectTransform.GetHeight() ?
                targetSize / ImageItem.rectTransform.GetWidth() : targetSize / ImageItem.rectTransform.GetHeight();
            ImageItem.rectTransform.SetWidth(ImageItem.rectTransform.GetWidth() * multiple);
            ImageItem.rectTransform.SetHeight(ImageItem.rectTransform.GetHeight() * multiple);
        }


        public void OnButtonClicked()
        {
        }

        public void Update()
        {
            // Spins the highlight half a degree per frame, so its speed follows the frame rate.
            if (RotateBg.IsActive())
            {
                RotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
            }
        }

    }
}
