/*
 * Declares a factory that builds a LanguageConfirmationPopup for a given Language.
 */
using veldeRen.Domain.Models.Common;
using veldeRen.Popups.Common;

namespace veldeRen.Popups.Interfaces
{
	public interface ILanguageConfirmationPopupCreator
	{
		LanguageConfirmationPopup Create(Language language);
	}
}
