/*
 * Lists store products as StoreElementView rows and shows the user's token balance. On the first
 * Init it creates one row per product except "Bundle" types. On later calls it only resubscribes
 * the existing rows, while Close clears the rows' subscriptions, so rows react to buff changes
 * only while the panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Services;
using Melsatra;
using UnityEngine.UI;

namespace IXNETEC.Views
{
	/// <summary>
	/// Store panel view.
	/// </summary>
	public class StorePanelView : BaseBottomPanelView
	{
		public Text UserTokenText;
		public LayoutGroup StoreElementGrid;
		public GameObject StoreElementPrefab;
		
		/// <summary>
		/// Rows in creation order; replaced on the first Init and reused after that.
		/// </summary>
		public List<StoreElementView> List = new List<StoreElementView>();
	    private bool _inited;
        /// <summary>
        /// Set when an in-app purchase starts, by store rows and the bundle panel, and checked by
        /// both so that only one purchase runs at a time.
        /// </summary>
        public bool IsPurchasing;

		public void Init()
		{
		    if (!_inited)
		    {
		        _inited = true;
                // Load from user service
                var productList = UserService.StoreProductList.Where(x => x.ProductType != "Bundle");
                List =
                    productList.Select(x => CreateElementView(x))
                        .ToList();
            }
		    else
		    {
		        foreach (var itemView in List)
		        {
		            itemView.Resubscribe();
		        }
		    }

		    // The token subscription is added on every Init, and the label is filled at once so it
		    // is correct before any change arrives.
		    AddDisposable(
				PropertyWeakSubscription.Subscribe(UserService.UserData, () => UserService.UserData.UserToken, _onUserTokenChanged));
			_onUserTokenChanged();
			var rectTransform = StoreElementGrid.GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
			// Resets the scroll content to y 0 so the list opens at the top each time.
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 0);
		    UpdateTranslateText();
		}

		public override void UpdateTranslateText()
		{
			base.UpdateTranslateText();
			var len = List.Count;
			for (var i=0;i<len; i++)
			{
				List[i].UpdateTranslateText();
			}
		}
		
		public StoreElementView CreateElementView(StoreProduct storeProduct)
		{
			var go = GameObject.Instantiate(StoreElementPrefab);
			// The row is parented under the grid and its scale reset to 1 so the layout group
			// positions it at normal size.
			go.transform.SetParent(StoreElementGrid.transform);
			go.transform.localScale = Vector3.one;
			var uiView = go.GetComponent<StoreElementView>();
			uiView.Init(storeProduct);
			return uiView;
		}
		
		private void _onUserTokenChanged()
		{
			UserTokenText.text = Converters.ShortenNumberText(UserService.UserData.UserToken);
		}
		
		public void OnCloseButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			ViewManager.ToggleClose(this);

			ViewManager.MenuButtonView.ToggleHighlight();
		}

		public override void Close(bool transition = true)
		{
			// Clearing each row's subscriptions stops them from updating while hidden; Init's
			// Resubscribe restores them.
			foreach(var storeElement in List)
			{
				storeElement.ClearDisposables();
			}
			base.Close(transition);
		}
	}

}
