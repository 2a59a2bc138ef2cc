using System.Drawing;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
    /// <summary>
    /// Base of the AdminConsole forms: the standard font and the wording.
    /// </summary>
    public class CmnForm : Form
    {
        public CmnForm()
        {
            this.Font = new Font(SharedInstance.StdFontFaceName, SharedInstance.StdFontSize);
        }

        public static string GetWord(int id)
        {
            return CmnApp.WordCtrl.GetWord(id);
        }
    }

    /// <summary>
    /// Styles and parts of the common forms.
    /// </summary>
    public static class CmnDefine
    {
        public enum ProgressFormStyle
        {
            /// <summary>A grid of devices with a state icon each, a bar, a message and a log line.</summary>
            SeparateActionNum,
            /// <summary>A bar and a message.</summary>
            ProgressBar,
            /// <summary>A message and a moving indicator.</summary>
            Animation,
        }

        public enum eControls
        {
            Grid,
            Message,
            Log,
            /// <summary>The device area of the main window.</summary>
            LocSetupDevGrid,
        }

        public enum ErrorInformationFormStyle
        {
            NetworkInformationTransfer,
        }
    }
}
