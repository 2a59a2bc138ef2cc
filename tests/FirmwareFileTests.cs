/*
 * Checks the firmware-file layer without the main form: VersionUpFile reading model and version
 * from .img and .tgz files and from folder names, the extension-unit checks, and the model table
 * in DeviceInfoBasic, SharedInstance and DeviceCtrl. WriteImg and WriteTgz build the sample files
 * and are also called by the form tests. SetUp gives each test a fresh temporary folder, which
 * TearDown deletes with everything in it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;
using NUnit.Framework;

namespace FirmVerUp.Tests
{
    /// <summary>
    /// Firmware files, folder names and the model table (issue 6).
    /// </summary>
    [TestFixture]
    public class FirmwareFileTests
    {
        /// <summary>
        /// Temporary folder of the current test.
        /// </summary>
        private string m_dir;

        [SetUp]
        public void MakeDir()
        {
            m_dir = TestSupport.TempDir();
        }

        [TearDown]
        public void RemoveDir()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// The first line carries the header words the caller passes, such as model and version,
        /// and for an extension unit a third version. A fixed body line follows it.
        /// </summary>
        public static string WriteImg(string dir, string name, string header)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, header + "\nIMAGE DATA\n");
            return path;
        }

        /// <summary>
        /// A gzip tar archive with the text entries model and version.
        /// </summary>
        public static string WriteTgz(string dir, string name, string model, string version)
        {
            string path = Path.Combine(dir, name);
            using (GZipStream gz = new GZipStream(File.Create(path), CompressionMode.Compress))
            {
                // Each entry is a 512-byte tar header, then its data padded out to 512 bytes.
                foreach (string[] entry in new string[][] { new string[] { "./model", model }, new string[] { "./version", version } })
                {
                    byte[] data = Encoding.UTF8.GetBytes(entry[1] + "\n");
                    byte[] header = new byte[512];
                    Encoding.ASCII.GetBytes(entry[0]).CopyTo(header, 0);
                    // The size is written as 11 octal digits at offset 124. For example,
                    // "MAX400M\n" is 8 bytes, so the field is 00000000010.
                    Encoding.ASCII.GetBytes(Convert.ToString(data.Length, 8).PadLeft(11, '0')).CopyTo(header, 124);
                    // Type flag '0' at offset 156 marks a regular file.
                    header[156] = (byte)'0';
                    gz.Write(header, 0, 512);
                    gz.Write(data, 0, data.Length);
                    // The padding needs the data to be under 512 bytes, which holds for these
                    // short texts.
                    gz.Write(new byte[512 - data.Length], 0, 512 - data.Length);
                }
                // Two zero blocks end the archive.
                gz.Write(new byte[1024], 0, 1024);
            }
            return path;
        }

        /// <summary>
        /// Runs the format check and maps a failing code through GetDllErrDetail, or gives None on
        /// success. rslt is passed through so callers can read the parsed model and version.
        /// </summary>
        private static eErrDetails Check(string path, VersionUpFile.VersionUpFileType type, ref ResultCheckFirmwareFileName rslt)
        {
            VersionUpFile file = new VersionUpFile(path);
            int nRet = file.CheckValidFormatVersionUpFile(type, ref rslt);
            return file.IsSuccess(nRet) ? eErrDetails.None : (eErrDetails)file.GetDllErrDetail(nRet);
        }

        [Test]
        public void ImgAndTgzGiveTheirModelAndVersion()
        {
            ResultCheckFirmwareFileName rslt = null;
            Assert.AreEqual(eErrDetails.None, Check(WriteImg(m_dir, "cam.img", "CM100 2.10"), VersionUpFile.VersionUpFileType.System, ref rslt));
            Assert.AreEqual(SystemAdmin.eSaDeviceKinds.Camera, rslt.DeviceType);
            Assert.AreEqual((int)SystemAdmin.ModelCamera.CM100, rslt.ModelNo);
            Assert.AreEqual("2.10", rslt.Version);

            string tgz = WriteTgz(m_dir, "rec.tgz", "MAX400M", "1.30");
            Assert.AreEqual(eErrDetails.None, Check(tgz, VersionUpFile.VersionUpFileType.System, ref rslt));
            Assert.AreEqual(SystemAdmin.eSaDeviceKinds.Recorder, rslt.DeviceType);
            string version = null;
            // GetVersion is asked for the version as read for a given recorder model.
            new VersionUpFile(tgz).GetVersion(VersionUpFile.VersionUpFileType.System, SystemAdmin.ModelRecorder.MAX400M, ref version);
            Assert.AreEqual("1.30", version);
        }

        [Test]
        public void BadFilesGiveTheirOwnErrors()
        {
            ResultCheckFirmwareFileName rslt = null;
            // One bad file per error: a wrong extension, a name with non-ASCII characters, a
            // missing file, and an empty file.
            Assert.AreEqual(eErrDetails.ErrPopupMsgInvalidFileExt, Check(WriteImg(m_dir, "notes.txt", "CM100 2.10"), VersionUpFile.VersionUpFileType.System, ref rslt));
            Assert.AreEqual(eErrDetails.ErrFirmFileContainKanji, Check(WriteImg(m_dir, "\u6f22\u5b57.img", "CM100 2.10"), VersionUpFile.VersionUpFileType.System, ref rslt));
            Assert.AreEqual(eErrDetails.ErrFileCouldNotOpen, Check(Path.Combine(m_dir, "missing.img"), VersionUpFile.VersionUpFileType.System, ref rslt));
            Assert.AreEqual(eErrDetails.ErrInvalidFileFormat, Check(WriteImg(m_dir, "empty.img", ""), VersionUpFile.VersionUpFileType.System, ref rslt));

            // rslt is reset so the assertion after this call shows that this call filled it.
            rslt = null;
            Assert.AreEqual(eErrDetails.ErrNotSupportModel, Check(WriteImg(m_dir, "unit.img", "XU9 1.05 2.00"), VersionUpFile.VersionUpFileType.EX, ref rslt));
            Assert.AreEqual("1.05", rslt.Version, "an unknown model still gives the version");
        }

        [Test]
        public void ExtensionUnitNeedsAModelThatTakesItAndAnOldEnoughSystem()
        {
            // The unit needs SYSTEM 2.10: QT317 at 2.10 passes, 2.09 fails on the version, and
            // MAX400 is refused whatever its version.
            VersionUpFile unit = new VersionUpFile(WriteImg(m_dir, "unit.img", "XU9 1.05 2.10"));
            Assert.IsTrue(unit.IsSuccess(unit.CanVersionUpExtendUnit(SystemAdmin.eSaDeviceKinds.Recorder, (int)SystemAdmin.ModelRecorder.QT317, "2.10")));
            Assert.AreEqual((int)eErrDetails.ErrNotSupportVersionUpExtendUnitNotEnoughSystemVersion,
                            unit.GetDllErrDetail(unit.CanVersionUpExtendUnit(SystemAdmin.eSaDeviceKinds.Recorder, (int)SystemAdmin.ModelRecorder.QT317, "2.09")));
            Assert.AreEqual((int)eErrDetails.ErrNotSupportVersionUpExtendUnit,
                            unit.GetDllErrDetail(unit.CanVersionUpExtendUnit(SystemAdmin.eSaDeviceKinds.Recorder, (int)SystemAdmin.ModelRecorder.MAX400, "9.99")));
        }

        [Test]
        public void FolderNamesGiveTheirVersionInTwoPatterns()
        {
            ResultCheckFirmwareFolderName rslt = null;
            VersionUpFile single = new VersionUpFile("Ver1.20");
            Assert.IsTrue(single.IsSuccess(single.CheckValidFormatVersionUpFolder(ref rslt)));
            Assert.AreEqual("1.20", rslt.Version);

            rslt = null;
            // A name of models followed by a version fails the single-folder check and leaves rslt
            // null, but passes the multi check.
            VersionUpFile multi = new VersionUpFile("MAX400M_EX950TA_2.05");
            Assert.IsFalse(multi.IsSuccess(multi.CheckValidFormatVersionUpFolder(ref rslt)));
            Assert.IsNull(rslt);
            Assert.IsTrue(multi.IsSuccess(multi.CheckValidFormatVersionUpFolder_Multi(ref rslt)));
            Assert.AreEqual("2.05", rslt.Version);
        }

        [Test]
        public void ModelTableReadsNamesBackAndKnowsFriendsAndBBCameras()
        {
            // Each recorder model's name must map back to the same model number.
            foreach (SystemAdmin.ModelRecorder model in Enum.GetValues(typeof(SystemAdmin.ModelRecorder)))
            {
                int nType = -1, nModel = -1;
                Assert.IsTrue(DeviceInfoBasic.ChangeModelNo(SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Recorder, (int)model), ref nType, ref nModel));
                Assert.AreEqual((int)model, nModel);
            }
            // Starting at 7 shows that a failed lookup leaves the model reference unchanged.
            int t = 7, m = 7;
            Assert.IsFalse(DeviceInfoBasic.ChangeModelNo("NOSUCH", ref t, ref m));
            Assert.AreEqual(7, m);

            // The order of the two models matters: the call is true one way and false the other.
            Assert.IsTrue(DeviceCtrl.IsFriendFirmwareType(SystemAdmin.eSaDeviceKinds.Recorder, (int)SystemAdmin.ModelRecorder.MAX400M, (int)SystemAdmin.ModelRecorder.EX950TA));
            Assert.IsFalse(DeviceCtrl.IsFriendFirmwareType(SystemAdmin.eSaDeviceKinds.Recorder, (int)SystemAdmin.ModelRecorder.EX950TA, (int)SystemAdmin.ModelRecorder.MAX400M));

            Assert.IsTrue(DeviceInfoBasic.IsModelCameraBB(SystemAdmin.ModelCamera.BB10));
            foreach (SystemAdmin.ModelRecorder model in Enum.GetValues(typeof(SystemAdmin.ModelRecorder)))
            {
                // Each recorder value, cast to the camera enum, must not count as a BB camera.
                Assert.IsFalse(DeviceInfoBasic.IsModelCameraBB((SystemAdmin.ModelCamera)(int)model), "a recorder is never a BB camera");
            }

            int major = 0, minor = 0;
            // "1.20" splits into 1 and 20, so the minor part is the whole number after the point,
            // not 2.
            DeviceCtrl.SplitVersion("1.20", ref major, ref minor);
            Assert.AreEqual(new int[] { 1, 20 }, new int[] { major, minor });
        }
    }
}
