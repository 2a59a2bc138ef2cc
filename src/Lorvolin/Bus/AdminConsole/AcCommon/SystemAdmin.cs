namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// Device kinds, models and states shared by the AdminConsole tools.
    /// </summary>
    public static class SystemAdmin
    {
        public enum eSaDeviceKinds
        {
            Recorder = 0,
            Camera = 1,
            BackCamera = 2,
            Encoder = 3,
        }

        /// <summary>
        /// Recorder models; FirmVerUp keeps 15 recorder slots.
        /// </summary>
        public enum ModelRecorder
        {
            MAX400 = 0,
            MAX400M = 1,
            EX904M = 2,
            EX950TA = 3,
            QT317 = 4,
            EX104 = 5,
        }

        /// <summary>
        /// Camera models; FirmVerUp keeps 143 camera slots. The BB cameras take numbers that no
        /// recorder or encoder uses.
        /// </summary>
        public enum ModelCamera
        {
            CM100 = 0,
            CM200 = 1,
            CM300 = 2,
            BB10 = 10,
            BB20 = 11,
        }

        public enum ModelEncoder
        {
            EN100 = 0,
        }

        public enum eProgressDeviceStates
        {
            Waiting,
            Progress,
            Done,
        }

        public delegate bool DelegateIsSuccess(int code);
    }
}
