/*
 * Declares a factory that builds a GenericPopup from accept, cancel and optional additional
 * actions with their texts, plus title, description, optional icons and description list items.
 */
using System;
using System.Collections.Generic;
using veldeRen.Popups.Common;
using System.Threading.Tasks;

namespace veldeRen.Popups.Interfaces
{
	public interface IGenericPopupCreator
	{
		GenericPopup Create(
			Func<Task> acceptAction,
			string acceptText,
			string cancelText,
			string title,
			string description,
			string icon = null,
			string additionalActionText = null,
			Func<Task> additionalAction = null,
			Func<Task> cancelAction = null,
			string darkThemeIcon = null,
			IList<string> descriptionNumericListItems = null
		);
	}
}
