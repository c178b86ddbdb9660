/*
 * Component holding a language name that ApplyLanguage makes LocalizationManager's current
 * language.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		void OnClick ()
		{
			ApplyLanguage();
		}

		public void ApplyLanguage ()
		{
			// A name LocalizationManager does not have is ignored, leaving the current language
			// unchanged.
			if (LocalizationManager.HasLanguage(_Language))
                LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
