/*
 * Switches the localization language to _Language when clicked or called, ignoring names
 * LocalizationManager does not have.
 */
namespace I2.Loc
{
	using UnityEngine;

	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour
	{
		public string			_Language;
		
		void OnClick()
		{
			ApplyLanguage();
		}
		
		public void  ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(_Language))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
