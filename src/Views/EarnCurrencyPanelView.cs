/*
 * Reward popup for currency. One Init overload shows a single currency, with a title chosen by how
 * it was earned. The other shows a purchased consumable bundle as up to four rows, for coin,
 * learning, gem and token. Both overloads first hide the other mode's widgets, since the same
 * panel instance is reused between modes. Update keeps every rotating background spinning, whether
 * or not it is visible.
 */
using System;
using DG.Tweening;
using Melsatra;
using IXNETEC.Business;
using IXNETEC.Common.LangResources;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace IXNETEC.Views
{
    public class EarnCurrencyPanelView : BasePanelView
    {
        public Text TitleText;
        public GameObject RotateBg;
        public Image CurrencyIcon;
        public Text AmountText;
        //Consumable Bundle
        public Image BundleCoinCurrencyIcon;
        public Image BundleLearningCurrencyIcon;
        public Text BundleCoinAmountText;
        public Text BundleLearningAmountText;
        public Text BundleGemAmountText;
        public Text BundleTokenAmountText;
        public GameObject BundleCoin;
        public GameObject BundleLearning;
        public GameObject BundleGem;
        public GameObject BundleToken;
        public GameObject BundleCoinRotateBg;
        public GameObject BundleLearningRotateBg;
        public GameObject BundleGemRotateBg;
        public GameObject BundleTokenRotateBg;

        public void Init(string currencyType, long amount, EarnType earnType)
        {
            // The currency type is mapped to an English display word and then translated; for
            // example, "Learning" becomes "Books" before translation. Unknown types give an empty
            // string.
            string text = UserService.GetTranslatedMessage(GetCurrencyText(currencyType));
            switch (earnType)
            {
                case EarnType.DuplicatedTrader:
                    {
                        // Titles are translated first and [NEW_LINE] is replaced afterwards, so
                        // translations keep the marker and still get a real line break. An
                        // EarnType not listed here leaves the title from the previous use.
                        TitleText.text = string.Format(UserService.GetTranslatedMessage("Your Trader gains[NEW_LINE]New {0}"), text).Replace("[NEW_LINE]", "\n");
                        break;
                    }
                case EarnType.IAP:
                    {
                        TitleText.text = string.Format(UserService.GetTranslatedMessage("Purchase Successful![NEW_LINE]Acquired {0}"), text).Replace("[NEW_LINE]", "\n");
                        break;
                    }
                case EarnType.OfflineVault:
                    {
                        TitleText.text = string.Format(UserService.GetTranslatedMessage("Your traders earned {0} while you were away."), text);
                        break;
                    }
                case EarnType.Others:
                    {
                        TitleText.text = string.Format(UserService.GetTranslatedMessage("You Acquired {0}"), text);
                        break;
                    }
                case EarnType.DuplicatedEventItem:
                    {
                        TitleText.text = string.Format(UserService.GetTranslatedMessage("You already own this item. Gains {0}"), text);
                        break;
                    }
            }

            CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(currencyType));
            // The amount is shortened through Converters.ShortenNumberText and given a leading
            // plus sign.
            AmountText.text = "+" + Converters.ShortenNumberText(amount);
            UpdateTranslateText();

            if (earnType == EarnType.DuplicatedTrader)
            {
                // Only duplicate-trader rewards are reported through TapjoyManager.
                this.TapjoyManager.TrackEvent("get_trader_duplicate");
            }
            BundleCoin.SetActive(false);
            BundleGem.SetActive(false);
            BundleToken.SetActive(false);
            BundleLearning.SetActive(false);

            CurrencyIcon.gameObject.SetActive(true);
            RotateBg.gameObject.SetActive(true);
        }

        public void Init(int consumableBundleStoreProductId)
        {
            BundleCoin.SetActive(false);
            BundleGem.SetActive(false);
            BundleToken.SetActive(false);
            BundleLearning.SetActive(false);

            CurrencyIcon.gameObject.SetActive(false);
            RotateBg.gameObject.SetActive(false);

            // The bundle title reuses the purchase template with an empty item name.
            TitleText.text = string.Format(UserService.GetTranslatedMessage("Purchase Successful![NEW_LINE]Acquired {0}"), string.Empty).Replace("[NEW_LINE]", "\n");

            //Bundle Part
            var bundleList = UserService.GetStoreProductBundleList(consumableBundleStoreProductId);
            // Each bundle entry turns on the row for its currency; two entries of the same
            // currency would leave the row showing the later amount. Coin and learning rows get
            // icons from UserService with index 0, while gem and token rows keep their prefab
            // icons. Unlisted currency types show nothing.
            foreach (StoreProductBundle bundle in bundleList)
            {
                if (bundle.CurrencyType == "Coin")
                {
                        BundleCoin.gameObject.SetActive(true);
                        BundleCoinAmountText.text = "+" + Converters.ShortenNumberText(bundle.Amount);
                        BundleCoinCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCoinIconName(0));
                }
                else if (bundle.CurrencyType == "Learning")
                {
                    BundleLearning.gameObject.SetActive(true);
                    BundleLearningAmountText.text = "+" + Converters.ShortenNumberText(bundle.Amount);
                    BundleLearningCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetLearningIconName(0));

                }
                else if (bundle.CurrencyType == "Gem")
                {
                    BundleGem.gameObject.SetActive(true);
                    BundleGemAmountText.text = "+" + Converters.ShortenNumberText(bundle.Amount);

                }
                else if (bundle.CurrencyType == "Token")
                {
                    BundleToken.gameObject.SetActive(true);
                    BundleTokenAmountText.text = "+" + Converters.ShortenNumberText(bundle.Amount);

                }
            }
        }

        private string GetCurrencyText(string currencyType)
        {
            switch (currencyType)
            {
                case "Coin":
                    {
                        return "Coins";
                    }
                case "Gem":
                    {
                        return "Gems";
                    }
                case "Learning":
                    {
                        return "Books";
                    }
                case "Token":
                    {
                        return "Stars";
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }

        /// <summary>
        /// RotateBg turns half a degree per frame. Each bundle background is then set to RotateBg's
        /// new angle minus half a degree, so all of them spin together, one step behind it.
        /// </summary>
        public void Update()
        {
            RotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
            BundleCoinRotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
            BundleLearningRotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
            BundleGemRotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
            BundleTokenRotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
        }
    }
}
