/*
 * Runs the new-game form: the player types a name and picks a gender, and confirming creates the
 * game and starts the intro tutorial. The highlight objects are the only record of the choice;
 * each gender button hides itself and shows its highlight, and the other button is restored.
 * UpdateCanConfirm reruns after every change and swaps the confirm button with a blocker. Update
 * spins the background of the selected option.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views
{
	public class InitGamePanelView : BasePanelView
	{
		public InputField PlayerNameText;
		public Button MaleButton;
		public Button FemaleButton;
		public GameObject MaleHighlight;
		public GameObject FemaleHighlight;
		public Button ConfirmButton;
		public GameObject ConfirmBlock;
		public GameObject MaleRotateBg;
		public GameObject FemaleRotateBg;
		/// <summary>
		/// Starts with neither gender highlighted, so confirming is impossible until a choice is
		/// made, and focus goes to the name field.
		/// </summary>
		public void Init()
		{
			MaleButton.gameObject.SetActive(true);
			MaleHighlight.SetActive(false);
			FemaleButton.gameObject.SetActive(true);
			FemaleHighlight.SetActive(false);
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(PlayerNameText.gameObject);

			UpdateTranslateText();
		}

		public void OnPlayerNameChanged()
		{
			UpdateCanConfirm();
			this.TapjoyManager.TrackEvent("tutorial_step_003_name");
		}

		public void OnMaleButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			MaleButton.gameObject.SetActive(false);
			MaleHighlight.SetActive(true);
			FemaleButton.gameObject.SetActive(true);
			FemaleHighlight.SetActive(false);
			UpdateCanConfirm();
			this.TapjoyManager.TrackEvent("tutorial_step_004_male");
		}

		public void OnFemaleButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			MaleButton.gameObject.SetActive(true);
			MaleHighlight.SetActive(false);
			FemaleButton.gameObject.SetActive(false);
			FemaleHighlight.SetActive(true);
			UpdateCanConfirm();
			this.TapjoyManager.TrackEvent("tutorial_step_004_female");
		}

		/// <summary>
		/// Confirm needs a non-empty name and one active highlight; otherwise ConfirmBlock is shown
		/// in its place.
		/// </summary>
		public void UpdateCanConfirm()
		{
			var canConfirm = true;
			if (string.IsNullOrEmpty(PlayerNameText.text))
			{
				canConfirm = false;
			}
			if (!MaleHighlight.activeSelf && !FemaleHighlight.activeSelf)
			{
				canConfirm = false;
			}

			ConfirmButton.gameObject.SetActive(canConfirm);
			ConfirmBlock.SetActive(!canConfirm);
		}

		public void OnConfirmButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			// The id passed depends only on whether the male highlight is active.
			UserService.InitGame(PlayerNameText.text, MaleHighlight.activeSelf ? 101 : 201);
			UserService.CheckStartTutorial("IntroDialog");
			Close();
			this.TapjoyManager.TrackEvent("tutorial_step_005_tapstarttrading");
		}

		/// <summary>
		/// Turns the selected background by one degree each frame, so its speed follows the frame
		/// rate: 60 fps gives 60° per second.
		/// </summary>
		public void Update()
		{
			if (MaleHighlight.gameObject.activeSelf)
			{
				MaleRotateBg.transform.localEulerAngles = new Vector3(0, 0, MaleRotateBg.transform.localEulerAngles.z - 1);
			}
			if (FemaleHighlight.gameObject.activeSelf)
			{
				FemaleRotateBg.transform.localEulerAngles = new Vector3(0, 0, FemaleRotateBg.transform.localEulerAngles.z - 1);
			}
		}
	}
}
