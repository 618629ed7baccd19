using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace EvviRa.Tests
{
    /// <summary>
    /// Runs the form as Program.Main does, in a new folder standing for the PC, against stubs/update_server.py.
    /// </summary>
    [TestFixture]
    public class DtsOkuGuncelleTests
    {
        private const string Entry = "C:\\Sekonic_SR55\\";
        private static readonly string Stubs = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "../../stubs");
        private string root;
        private Process server;

        [TestFixtureSetUp]
        public void StartServer()
        {
            root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string served = Directory.CreateDirectory(Path.Combine(root, "served/download/update/Diger")).FullName;
            File.WriteAllText(Path.Combine(served, "DtsOku.zip"), "new DtsOku.exe");
            // Binding to port 0 lets the OS pick a free port; the listener is stopped so the
            // Python stub can take that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = Process.Start("python3", Stubs + "/update_server.py " + root + "/served " + port);
            // Every HTTP request goes through the stub as proxy, so the form's download URL
            // reaches it whatever host it names.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            // WaitFor gives up after 50 × 100 ms = 5 s without failing, so a slow start shows up
            // later as a failed download.
            WaitFor(() =>
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        [TestFixtureTearDown]
        public void StopServer()
        {
            server.Kill();
            Directory.Delete(root, true);
        }

        [SetUp]
        public void EnterNewFolder()
        {
            // Each test gets its own folder named after it, so files written under Entry never
            // carry over between tests.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(root, TestContext.CurrentContext.Test.Name)).FullName;
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(Environment.CurrentDirectory, "Desktop"));
        }

        [Test, RequiresSTA, Timeout(30000)]
        public void FoundFolderGetsNewVersion()
        {
            // Backslashes are part of the name here, so Entry and the paths built from it are
            // single entries in the test folder.
            Directory.CreateDirectory(Entry);
            File.WriteAllText(Entry + "DtsOku.exe", "old");

            string text = RunForm();

            Assert.IsFalse(File.Exists(Entry + "DtsOku.exe"));
            Assert.AreEqual("new DtsOku.exe", File.ReadAllText(Entry + "\\DtsOku.exe"));
            StringAssert.EndsWith("\r\nProgramınız güncellendi...", text);
        }

        [Test, RequiresSTA, Timeout(30000)]
        public void FolderThatCannotBeWrittenGetsNewVersionOnDesktop()
        {
            Directory.CreateDirectory(Entry);
            // A directory under the exe's name makes writing the file fail, which should send the
            // new version to the Desktop.
            Directory.CreateDirectory(Entry + "DtsOku.exe");

            RunForm();

            Assert.AreEqual("new DtsOku.exe", File.ReadAllText("Desktop\\DtsOku.exe"));
            CollectionAssert.AreEquivalent(new[] { Entry, Entry + "DtsOku.exe", "Desktop\\DtsOku.exe" }, Directory.GetFileSystemEntries(".").Select(Path.GetFileName));
        }

        [Test, RequiresSTA, Timeout(30000)]
        public void NetworkDownKeepsOldVersion()
        {
            Directory.CreateDirectory(Entry);
            File.WriteAllText(Entry + "DtsOku.exe", "old");
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Nothing listens on port 1, so the download fails.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 1);
            try
            {
                StringAssert.EndsWith("Lütfen bekleyiniz...", RunForm());
            }
            finally
            {
                // Restored so later tests reach the stub again.
                WebRequest.DefaultWebProxy = proxy;
            }

            Assert.AreEqual("old", File.ReadAllText(Entry + "DtsOku.exe"));
            CollectionAssert.AreEquivalent(new[] { Entry, Entry + "DtsOku.exe" }, Directory.GetFileSystemEntries(".").Select(Path.GetFileName));
        }

        [Test, RequiresSTA, Timeout(30000)]
        public void NoFolderOpensDownloadLink()
        {
            Directory.CreateDirectory("http:/www.updates.example/download");
            // The link sits where the download URL resolves as a relative path, so opening it runs
            // the browser stub, which writes browser.log.
            Process.Start("ln", "-s " + Stubs + "/browser http:/www.updates.example/download/DtsOku.zip").WaitForExit();

            Assert.AreEqual("Sekonic Okuma programı aranıyor...", RunForm());

            // The browser stub runs apart from the form, so its log may still be empty when the
            // form exits.
            WaitFor(() => File.Exists("browser.log") && new FileInfo("browser.log").Length > 0);
            Assert.AreEqual("http://www.updates.example/download/DtsOku.zip\n", File.ReadAllText("browser.log"));
            Assert.IsEmpty(Directory.GetFiles(".", "*DtsOku.exe"));
        }

        /// <summary>
        /// Runs the form until it exits, closing each message box as it opens; returns lblDoWork's text at the last one.
        /// </summary>
        private static string RunForm()
        {
            string text = null;
            using (DtsOkuGuncelle form = new DtsOkuGuncelle())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // A second open form is a message box over DtsOkuGuncelle; the label is read
                    // before the box is closed.
                    if (Application.OpenForms.Count > 1)
                    {
                        text = form.Controls["lblDoWork"].Text;
                        Application.OpenForms[1].Close();
                    }
                };
                timer.Start();
                Application.Run(form);
            }
            return text;
        }

        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 50 && !done(); i++)
            {
                Thread.Sleep(100);
            }
        }
    }
}
