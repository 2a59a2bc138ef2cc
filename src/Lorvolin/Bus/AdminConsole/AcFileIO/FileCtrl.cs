using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcFileIO
{
    /// <summary>
    /// Result codes of the file classes, of class ModuleTypes.AcFileIO.
    /// </summary>
    public static class FileCtrl
    {
        public static int Success()
        {
            return ReturnValue.Success(ModuleTypes.AcFileIO, eErrDetails.None);
        }

        public static int Error(eErrDetails detail)
        {
            return ReturnValue.Error(ModuleTypes.AcFileIO, detail);
        }

        public static bool IsSuccess(int code)
        {
            return ReturnValue.IsSuccess(code);
        }

        public static int GetDllErrClass(int code)
        {
            return ReturnValue.GetErrClass(code);
        }

        public static int GetDllErrDetail(int code)
        {
            return ReturnValue.GetErrDetail(code);
        }
    }

    /// <summary>
    /// A line of a device file that could not be taken.
    /// </summary>
    public class FileErrorInformation
    {
        public int LineNo;
        public eErrDetails ErrorCode;

        public FileErrorInformation(int lineNo, eErrDetails errorCode)
        {
            LineNo = lineNo;
            ErrorCode = errorCode;
        }
    }
}
