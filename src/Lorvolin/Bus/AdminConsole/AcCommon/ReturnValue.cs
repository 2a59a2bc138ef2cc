namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// The module that made a result code. The value is the class part of the code.
    /// </summary>
    public enum ModuleTypes
    {
        AcRecCamCtrl = 5000,
        AcFileIO = 6000,
        AcDeviceManager = 7000,
    }

    /// <summary>
    /// Details carried in the upper 16 bits of a result code.
    /// </summary>
    public enum eErrDetails
    {
        /// <summary>The device refused the user name or password (HTTP 401).</summary>
        Unauthorized = 401,
        /// <summary>Success with nothing to tell.</summary>
        None = 5000,
        /// <summary>The device did not answer.</summary>
        ErrCommunication = 5019,
        /// <summary>The version did not change after the update.</summary>
        SameVersionAfterUpdate = 5020,
        /// <summary>The device refused the software for its hardware.</summary>
        UnsupportHardware = 5064,
        ErrPopupMsgInvalidFileExt = 6001,
        ErrFirmFileContainKanji = 6002,
        ErrFileCouldNotOpen = 6003,
        ErrInvalidFileFormat = 6004,
        ErrNotSupportModel = 6005,
        ErrNotSupportVersionUpExtendUnit = 6006,
        ErrNotSupportVersionUpExtendUnitNotEnoughSystemVersion = 6007,
        ErrPing = 7001,
    }

    /// <summary>
    /// Result codes of the AdminConsole libraries: (detail &lt;&lt; 16) | (module + level).
    /// Level 0 is success and level 2 is an error, so 327685000 is a success of AcRecCamCtrl
    /// with detail 5000 and 328930186 an error of AcRecCamCtrl with detail 5019.
    /// </summary>
    public static class ReturnValue
    {
        #region Const
        private const int LEVEL_SUCCESS = 0;
        private const int LEVEL_ERROR = 2;
        #endregion

        #region Method
        public static int Success(ModuleTypes module, eErrDetails detail)
        {
            return ((int)detail << 16) | ((int)module + LEVEL_SUCCESS);
        }

        public static int Error(ModuleTypes module, int detail)
        {
            return (detail << 16) | ((int)module + LEVEL_ERROR);
        }

        public static int Error(ModuleTypes module, eErrDetails detail)
        {
            return Error(module, (int)detail);
        }

        public static bool IsSuccess(int code)
        {
            int nLow = code & 0xFFFF;
            return 0 != nLow && LEVEL_SUCCESS == nLow % 10;
        }

        public static int GetErrClass(int code)
        {
            return (code & 0xFFFF) / 10 * 10;
        }

        public static int GetErrDetail(int code)
        {
            return (code >> 16) & 0xFFFF;
        }

        public static bool IsErrorClass(ModuleTypes module, int errClass)
        {
            return (int)module == errClass;
        }
        #endregion
    }
}
