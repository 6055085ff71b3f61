using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using RemoteTranceObject;
using Xunit;

namespace Tests
{
    // Drives UseLib32.exe (mono, on the display of the test run) over IPC the way UserControl11 does.
    [Collection("UseLib32")]
    public class UseLib32Tests
    {
        private readonly BlockingCollection<string> viewerLines = new BlockingCollection<string>();

        private string NextViewerLine()
        {
            Assert.True(viewerLines.TryTake(out string line, 20000), "no viewer output");
            return line;
        }

        private static void Send(ClassFileInfo msg, int mode, string file)
        {
            // the server may still be starting
            for (int ii = 0; ; ii++)
            {
                // Up to 100 retries, 200 ms apart, which is about 20 s. After that the
                // RemotingException is no longer caught and fails the test.
                try
                {
                    msg.DataTrance(mode, file, string.Empty);
                    return;
                }
                catch (RemotingException) when (ii < 100)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        [Fact]
        public void OpenShowsTheFileAndTermEndsTheProcess()
        {
            string dir = Path.Combine(Path.GetTempPath(), "UseLib32Tests");
            Directory.CreateDirectory(dir);
            string book = Path.Combine(dir, "売上.xlsx");
            File.WriteAllText(book, "book");

            ProcessStartInfo psi = new ProcessStartInfo("mono", string.Format("UseLib32.exe {0} False False", Process.GetCurrentProcess().ProcessName));
            psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Under this setting mono maps Windows-style paths, including backslashes and letter
            // case.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            try
            {
                // Attached before BeginOutputReadLine so no early line is lost. Only the viewer
                // lines are queued.
                p.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("AxFramerControl")) viewerLines.Add(e.Data); };
                p.BeginOutputReadLine();
                // A second IPC client channel in the same process would throw on registration, so
                // it is registered only once.
                if (ChannelServices.RegisteredChannels.Length < 1)
                {
                    ChannelServices.RegisterChannel(new IpcClientChannel(), false);
                }
                // GetObject only builds a proxy. Nothing connects until the first call, which Send
                // retries.
                ClassFileInfo msg = (ClassFileInfo)Activator.GetObject(typeof(ClassFileInfo), ClassFileInfo.ipcUrlName);

                Send(msg, 1, book);
                Assert.Equal("AxFramerControl Open: " + book + " ReadOnly=True Toolbars=True", NextViewerLine());
                Assert.Equal("AxFramerControl Toolbars: " + book + " ReadOnly=True Toolbars=False", NextViewerLine());

                // a file that does not exist is ignored: the next thing the viewer does is the close
                Send(msg, 3, Path.Combine(dir, "nothing.docx"));
                Send(msg, 2, string.Empty);
                // Two spaces because the file name between them is empty.
                Assert.Equal("AxFramerControl Close:  ReadOnly=False Toolbars=False", NextViewerLine());

                Send(msg, 9, string.Empty);
                Assert.True(p.WaitForExit(20000), "UseLib32 did not end on TERM");
            }
            finally
            {
                // Ends the process that is still running when an assert fails before TERM.
                if (!p.HasExited)
                {
                    p.Kill();
                }
            }
        }
    }
}
