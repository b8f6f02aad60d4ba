using System.Collections.Generic;
using setup.Support;

namespace setup
{
    /// <summary>
    /// The screens of the setup, under their XmlName().
    /// </summary>
    static class DialogRegistry
    {
        private static Dictionary<string, FormsBase> dialogs = new Dictionary<string, FormsBase>();

        public static void Register(FormsBase dialog)
        {
            dialogs[dialog.XmlName()] = dialog;
        }

        /// <summary>
        /// Returns the screen registered under name, or null for an unknown or null name.
        /// </summary>
        public static FormsBase getNextDialog(string name)
        {
            FormsBase dialog = null;
            if (name != null)
            {
                dialogs.TryGetValue(name, out dialog);
            }
            return dialog;
        }
    }
}
