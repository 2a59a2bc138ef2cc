/*
 * An error dialog built on the shared error form. It supplies GetErrorText, which turns a device
 * error code into a message from the loaded word table.
 */
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;

namespace Lorvolin.Bus.AdminConsole.FirmVerUp
{
    public class ErrInfoForm : Lorvolin.Bus.AdminConsole.AcForms.CmnErrInfoForm
    {
        public ErrInfoForm(ErrorInfoCtrl errInfo,
                           Lorvolin.Bus.AdminConsole.AcForms.CmnDefine.ErrorInformationFormStyle style,
                           Form ownerForm)
            : base(errInfo, style, ownerForm)
        {
            this.Owner = ownerForm;
        }

        public ErrInfoForm(ErrorInfoCtrl errInfo,
                           Lorvolin.Bus.AdminConsole.AcForms.CmnDefine.ErrorInformationFormStyle style)
            : base(errInfo, style)
        {
            this.Icon = global::FirmVerUp.Properties.Resources.Main;
        }

        public ErrInfoForm()
        {
            this.Icon = global::FirmVerUp.Properties.Resources.Main;
        }

        /// <summary>
        /// DeviceCtrl.IsSuccess decides the empty case, so success codes show no text. Any other
        /// code is passed as the format argument to the ErrUpdateFirm word. Format uses the current
        /// culture because the provider is null.
        /// </summary>
        public override string GetErrorText(int taskCode, int errorCode)
        {
            if (DeviceCtrl.IsSuccess(errorCode)) return string.Empty;
            return string.Format(null, SharedInstance.WordingCtrl.GetWord((int)WordId.ErrUpdateFirm), errorCode);
        }

        protected enum WordId
        {
            Dummy = 0,
            ErrUpdateFirm = 40000106
        }
    }
}
