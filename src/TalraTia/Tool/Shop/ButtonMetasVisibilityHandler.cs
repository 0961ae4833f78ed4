/*
 * Keeps the shop, WOF and free-chest buttons hidden until ABTestHandler.isInit is true, then shows
 * them once and disables itself.
 */
using TalroDor.DrawClimber;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
	public class ButtonMetasVisibilityHandler : MonoBehaviour
	{

		public ShopButton shopButton;

		public ButtonWOF buttonWOF;

		public FreeChestButton freeChestButton;

		private bool isInit = false;

		private void Awake()
		{
			shopButton.gameObject.SetActive(false);
			buttonWOF.gameObject.SetActive(false);
			freeChestButton.gameObject.SetActive(false);
			OnABTestInitialized();
		}

		IEnumerator Start()
		{
			// Polls once per frame, covering the case where the check in Awake ran too early.
			while (!ABTestHandler.isInit)
			{
				yield return null;
			}
			OnABTestInitialized();
		}

		public void OnABTestInitialized()
		{
			if (!ABTestHandler.isInit)
				return;

			// isInit makes the reveal run only once, even though both Awake and Start call it.
			if (isInit)
				return;
			isInit = true;

			shopButton.gameObject.SetActive(false);
			buttonWOF.gameObject.SetActive(false);
			freeChestButton.gameObject.SetActive(false);

			shopButton.gameObject.SetActive(true);
			buttonWOF.gameObject.SetActive(true);
			freeChestButton.gameObject.SetActive(true);
			enabled = false;
		}
	}
}
