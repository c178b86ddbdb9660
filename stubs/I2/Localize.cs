// Stand-in for the Localize component of the "I2 Localization" Unity plug-in (namespace I2.Loc),
// which no package registry here serves; written from how the start code uses it. It binds the Text
// on its own GameObject to a term: the Text shows the term in the current language when the
// component is enabled and again whenever
// LocalizationManager changes the language. A term the source lacks leaves the Text as it is.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string Term;

        private void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalize;
            LocalizationManager.OnLocalizeEvent += OnLocalize;
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalize;
        }

        private void OnDestroy()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalize;
        }

        private void OnLocalize()
        {
            // A destroyed component compares equal to null: it stops listening.
            if (this == null)
            {
                LocalizationManager.OnLocalizeEvent -= OnLocalize;
                return;
            }
            if (string.IsNullOrEmpty(Term))
            {
                return;
            }
            var text = GetComponent<Text>();
            var translation = LocalizationManager.GetTermTranslation(Term, false, 0);
            if (text != null && translation != null)
            {
                text.text = translation;
            }
        }
    }
}
