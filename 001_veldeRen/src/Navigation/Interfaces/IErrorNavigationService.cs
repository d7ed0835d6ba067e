/*
 * Declares a contract for showing an error screen with a title, description, button text, error
 * type, optional icons and an optional button callback.
 */
using veldeRen.Domain.Enums;
using System;
using System.Threading.Tasks;

namespace veldeRen.Navigation.Interfaces
{
	public interface IErrorNavigationService
	{
		Task PerformErrorNavigationAsync(
			string title,
			string description,
			string buttonText,
			ErrorType errorType = ErrorType.GENERAL_ERROR,
			Func<Task> buttonFunc = null,
			bool backButtonVisible = true,
			string icon = null,
			string darkThemeIcon = null,
			bool buttonVisible = true);
	}
}
