// Stand-in for the devices (recorders, cameras, encoders) that FirmVerUp updates. It is not a
// device: it serves several made-up devices over HTTP, each on its own loopback address and port,
// so that the version check and the firmware update can be tried on this machine.
//
// Usage: mono DeviceStandIn.exe IP:PORT,MODEL,VERSION,SERIAL,MAC,USER,PASSWORD [...]
// GET /getinfo answers name=, ver=, serial= and mac= lines. POST /update?type=system|os|ex&name=FILE
// takes a firmware file: a SYSTEM file whose model suits the device becomes its new version, and a
// file that does not suit it is refused with 415. A wrong user or password gets 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;

namespace Lorvolin.Bus.AdminConsole.Stubs
{
    class DeviceStandIn
    {
        private string m_strPrefix, m_strModel, m_strVersion, m_strSerial, m_strMac, m_strUser, m_strPassword;

        static void Main(string[] args)
        {
            SADeviceProperty.CreateStaticVariableData(null);
            List<Thread> threads = new List<Thread>();
            foreach (string arg in args)
            {
                string[] f = arg.Split(',');
                DeviceStandIn dev = new DeviceStandIn();
                dev.m_strPrefix = "http://" + f[0] + "/";
                dev.m_strModel = f[1];
                dev.m_strVersion = f[2];
                dev.m_strSerial = f[3];
                dev.m_strMac = f[4];
                dev.m_strUser = f[5];
                dev.m_strPassword = f[6];
                Thread thread = new Thread(dev.Serve);
                thread.Start();
                threads.Add(thread);
                Console.WriteLine("device " + dev.m_strModel + " " + dev.m_strVersion + " on " + dev.m_strPrefix);
            }
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
        }

        private void Serve()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(m_strPrefix);
            listener.Start();
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                int status = 200;
                string body = string.Empty;
                try
                {
                    string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(m_strUser + ":" + m_strPassword));
                    if (expected != ctx.Request.Headers["Authorization"])
                    {
                        status = 401;
                    }
                    else if ("/getinfo" == ctx.Request.Url.AbsolutePath)
                    {
                        lock (this) body = "name=" + m_strModel + "\nver=" + m_strVersion + "\nserial=" + m_strSerial + "\nmac=" + m_strMac + "\n";
                    }
                    else if ("/update" == ctx.Request.Url.AbsolutePath)
                    {
                        status = Update(ctx.Request);
                    }
                    else
                    {
                        status = 404;
                    }
                }
                catch (Exception ex)
                {
                    status = 500;
                    body = ex.Message;
                }
                byte[] data = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// Reads the uploaded file as FirmVerUp reads firmware files and takes it when it suits.
        /// </summary>
        private int Update(HttpListenerRequest req)
        {
            string type = req.QueryString["type"];
            string dir = Path.Combine(Path.GetTempPath(), "DeviceStandIn_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, Path.GetFileName(req.QueryString["name"]));
            using (FileStream fs = File.Create(path))
            {
                req.InputStream.CopyTo(fs);
            }
            try
            {
                VersionUpFile file = new VersionUpFile(path);
                int nKind = -1, nModel = -1;
                DeviceInfoBasic.ChangeModelNo(m_strModel, ref nKind, ref nModel);
                if ("ex" == type)
                {
                    return file.IsSuccess(file.CanVersionUpExtendUnit((SystemAdmin.eSaDeviceKinds)nKind, nModel, m_strVersion)) ? 200 : 415;
                }
                ResultCheckFirmwareFileName rslt = null;
                if (!file.IsSuccess(file.CheckValidFormatVersionUpFile(VersionUpFile.VersionUpFileType.System, ref rslt))
                    || nKind != (int)rslt.DeviceType
                    || (nModel != rslt.ModelNo && !DeviceCtrl.IsFriendFirmwareType(rslt.DeviceType, rslt.ModelNo, nModel)))
                {
                    return 415;
                }
                if ("system" == type)
                {
                    // A file without a version of its own is named MODEL_VERSION.img.
                    string name = Path.GetFileNameWithoutExtension(path);
                    lock (this) m_strVersion = (0 < rslt.Version.Length) ? rslt.Version : name.Substring(name.IndexOf('_') + 1);
                }
                return 200;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
