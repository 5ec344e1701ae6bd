namespace LFS_External_Client.Tests {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Drives the real Form1, shown in a temporary working folder, with OutGauge packets sent to
    /// UDP port 35555 as the simulator sends them.
    /// </summary>
    public class OdometerTests : IDisposable {
        readonly string startFolder = Environment.CurrentDirectory;
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "odometer.odo"));
        Form1 form;
        // Closes any message box the form shows, such as the load's error when there is no file.
        readonly Timer dismiss = new Timer { Interval = 100 };

        public void Dispose() {
            if (!form.IsDisposed)
                form.Close();
            dismiss.Dispose();
            Environment.CurrentDirectory = startFolder;
            Directory.Delete(folder, true);
        }

        // Shows the form over the given odometer.odo, or over none when it is null.
        private void Show(string odometer) {
            Directory.CreateDirectory(folder);
            if (odometer != null)
                File.WriteAllText(Path.Combine(folder, "odometer.odo"), odometer);
            Environment.CurrentDirectory = folder;
            dismiss.Tick += delegate {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToArray())
                    box.Close();
            };
            dismiss.Start();
            form = new Form1();
            form.Show();
        }

        private static void Send(string car, float speed, int count) {
            byte[] data = new byte[92];
            Encoding.ASCII.GetBytes(car, 0, car.Length, data, 4);
            BitConverter.GetBytes(speed).CopyTo(data, 12);
            using (UdpClient udp = new UdpClient()) {
                for (int i = 0; i < count; i++)
                    udp.Send(data, data.Length, "127.0.0.1", 35555);
            }
        }

        private string Label(string name) {
            return form.Controls[name].Text;
        }

        // Pumps the form's messages until the label shows the text, or five seconds have passed.
        private void WaitFor(string name, string text) {
            Stopwatch watch = Stopwatch.StartNew();
            while (Label(name) != text && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
        }

        // Checks the four labels, in miles: current car, today, overall and the car's total.
        private void AssertMiles(string current, string today, string overall, string carTotal) {
            Assert.Equal("Distance in Current Car: " + current, Label("label1"));
            Assert.Equal("Total Distance Today: " + today, Label("label2"));
            Assert.Equal("Overall Distance: " + overall, Label("label3"));
            Assert.Equal("Total Distance in Current Car: " + carTotal, Label("label4"));
        }

        [Fact]
        public void PacketsAddSpeedOverTenMetresAndShowMiles() {
            Show(shipped);

            // 100 m a packet; the reversing packet adds nothing.
            Send("XFG", 1000, 1);
            Send("XFG", -1000, 1);
            Send("XFG", 1000, 2);
            WaitFor("label2", "Total Distance Today: 0.18");
            AssertMiles("0.18", "0.18", "0.18", "0.18");

            // A car outside the twenty counts today and for the current car, not overall.
            Send("ABC", 2000, 1);
            WaitFor("label2", "Total Distance Today: 0.31");
            AssertMiles("0.12", "0.31", "0.18", "0.18");
        }

        [Fact]
        public void TotalsAreLoadedAndRewrittenOnClose() {
            // The blank line is skipped and the load goes on past it.
            Show("XFG 1000\n\nXRT 2000\nZZZ 5000\n");

            Send("XRT", 1000, 1);
            WaitFor("label3", "Overall Distance: 1.92");
            AssertMiles("0.06", "0.06", "1.92", "1.30");

            form.Close();
            string[] lines = File.ReadAllLines(Path.Combine(folder, "odometer.odo"));
            Assert.Equal(20, lines.Length);
            Assert.Contains("XFG 1000", lines);
            Assert.Contains("XRT 2100", lines);
            Assert.Contains("UF1 0", lines);
        }

        [Fact]
        public void TotalsAreSavedOnFirstRun() {
            Show(null);

            Send("XFG", 1000, 1);
            WaitFor("label4", "Total Distance in Current Car: 0.06");
            form.Close();
            Assert.Contains("XFG 100", File.ReadAllLines(Path.Combine(folder, "odometer.odo")));
        }

        [Fact]
        public void TotalsAreSavedWhenThePortIsTaken() {
            // Mono shares a port between sockets unless one of them asks for it alone.
            using (UdpClient taken = new UdpClient { ExclusiveAddressUse = true }) {
                taken.Client.Bind(new IPEndPoint(IPAddress.Any, 35555));
                Show("XFG 1000\n");
                form.Close();
            }
            string[] lines = File.ReadAllLines(Path.Combine(folder, "odometer.odo"));
            Assert.Contains("XFG 1000", lines);
            Assert.Contains("UF1 0", lines);
        }

        [Fact]
        public void NewCarCountsOnlyItsOwnDistance() {
            Show(shipped);

            Send("XFG", 2500, 4);
            Send("XRT", 10, 1);
            WaitFor("label4", "Total Distance in Current Car: 0.00");
            AssertMiles("0.00", "0.62", "0.62", "0.00");
        }
    }
}
