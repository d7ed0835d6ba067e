/*
 * Declares one operation, HideKeyboard, taking no arguments and returning nothing.
 */
namespace veldeRen.Services.Interfaces
{
	public interface IKeyboardBehaviorService
	{
		void HideKeyboard();
	}
}
