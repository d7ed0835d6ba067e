/*
 * Declares operations for managing back-button actions: inserting, adding with an optional popup
 * hash, reading the current one, removing, resetting, clearing popup actions, and blocking or
 * unblocking.
 */
using System;

namespace veldeRen.Services.Interfaces
{
	public interface IPageBehaviorService
	{
		void InsertPageCustomBackButtonAction(Action action);

		void AddSystemBackButtonAction(Action action, int popupHash = 0);

		Action GetCurrentBackButtonAction();

		void RemovePageCustomBackButtonAction();

		void ResetToPreviousBackButtonAction();

		void ResetToPreviousBackButtonAction(int indexOfPopup);

		void RemoveAllPopupsActions();

		void BlockPageBackButtonAction();

		void UnblockPageBackButtonAction();
	}
}
