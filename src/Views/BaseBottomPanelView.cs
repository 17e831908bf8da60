namespace IXNETEC.Views {
	/// <summary>
	/// A menu opened from the bottom buttons; ViewManager.ToggleShow keeps one open at a time.
	/// </summary>
	public class BaseBottomPanelView : BasePanelView {
	}
}
