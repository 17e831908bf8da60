using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// Index trading: one row per index company, rebuilt on every Init; the row last used is marked.
	/// </summary>
	public class IndexChartPanelView : BasePanelView {
		public VerticalLayoutGroup Grid;
		public IndexChartElementView ElementPrefab;

		public List<IndexChartElementView> List = new List<IndexChartElementView>();

		public void Init() {
			ElementPrefab.gameObject.SetActive(false);
			foreach (IndexChartElementView element in List) {
				// Detached at once because Destroy waits for the end of the frame.
				element.transform.SetParent(null);
				Destroy(element.gameObject);
			}
			List.Clear();
			foreach (UserIndexCompany company in UserService.UserIndexCompanyList) {
				IndexChartElementView element = Instantiate(ElementPrefab, Grid.transform);
				element.transform.localScale = Vector3.one;
				element.gameObject.SetActive(true);
				element.Init(company);
				element.OnElementSelected = OnElementSelected;
				element.SetSelected(false);
				List.Add(element);
			}
		}

		/// <summary>
		/// Marks the row of the company; null (a result opened) clears the mark.
		/// </summary>
		public void OnElementSelected(UserIndexCompany company) {
			foreach (IndexChartElementView element in List) {
				element.SetSelected(element.UserIndexCompany == company);
			}
		}

		private void Update() {
			// The rows follow the trading clock: states, countdowns, what the player can afford.
			foreach (IndexChartElementView element in List) {
				element.UpdateElement();
			}
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}
	}
}
